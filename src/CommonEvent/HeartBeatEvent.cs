/*
 * STATUS event named HEARTBEAT that reports machine, firmware, Windows, network, disk and SOS
 * build details. Each property carries a TelemetryEvent attribute giving the name it is sent
 * under; the constructor fills none of them, so callers set them before posting, while the shared
 * version and status values come from SOSBaseEvent. GenerateDummyData fills every property with
 * fixed values for testing.
 */
using TelemetryWrapper.CoreData;
using SOSDataContract.BusinessData;
using diskmgmt;
using utilities;

namespace SOSDataContract.CommonEvent
{
    /// <summary>
    /// Numbering: Off is 0 and RAID0 through RAID15 follow as 1 to 5, while Other is 255 and
    /// Unknown is -1.
    /// </summary>
    public enum RAIDMode
    {
        Off = 0,
        RAID0,
        RAID1,
        RAID10,
        RAID5,
        RAID15,
        Other = 255,
        Unknown = -1
    }
	public class HeartBeatEvent : SOSBaseEvent
	{
        const EventTypeEnum EVENT_TYPE = EventTypeEnum.STATUS;
        private const string EVENT_NAME = "HEARTBEAT";

        [TelemetryEvent(Name = "BIOSVer", IsEventData = true)]
        public string BIOSVer { get; set; }
        [TelemetryEvent(Name = "EPSAVer", IsEventData = true)]
        public string EPSAVer { get; set; }
        /// <summary>
        /// DUVer, WinVer and AgentVersion are the only properties here also flagged IsStatusEvent.
        /// </summary>
        [TelemetryEvent(Name = "DUVer", IsEventData = true, IsStatusEvent = true)]
        public string DUVer { get; set; }
        [TelemetryEvent(Name = "WinEdition", IsEventData = true)]
        public string WinEdition { get; set; }
        [TelemetryEvent(Name = "WinVer", IsEventData = true, IsStatusEvent = true)]
        public string WinVer { get; set; }
        [TelemetryEvent(Name = "WinDesc", IsEventData = true)]
        public string WinDesc { get; set; }
        [TelemetryEvent(Name = "WinReEnabled", IsEventData = true)]
        public bool WinReEnabled { get; set; }
        [TelemetryEvent(Name = "ManufactureDate", IsEventData = true)]
        public string ManufactureDate { get; set; }
        [TelemetryEvent(Name = "FirstPowerOnDate", IsEventData = true)]
        public string FirstPowerOnDate { get; set; }
        [TelemetryEvent(Name = "SACVer", IsEventData = true)]
        public string SACVer { get; set; }
        [TelemetryEvent(Name = "HelperVer", IsEventData = true)]
        public string HelperVer { get; set; }
        [TelemetryEvent(Name = "Locale", IsEventData = true)]
        public string Locale { get; set; }

        [TelemetryEvent(Name = "WLAN", IsEventData = true)]
        public string WLAN { get; set; }
        [TelemetryEvent(Name = "DHCPCfg", IsEventData = true)]
        public string DHCPCfg { get; set; }
        /// <summary>
        /// Hides the base property only to attach a TelemetryEvent attribute; reads and writes go
        /// straight to the shared static value in SOSBaseEvent.
        /// </summary>
        [TelemetryEvent(Name = "AgentVersion", IsEventData = true, IsStatusEvent = true)]
        new public string AgentVersion { get => base.AgentVersion; set => base.AgentVersion = value; }
        [TelemetryEvent(Name = "SosPEVersion", IsEventData = true)]
        public string SosPEVersion { get; set; }
        /// <summary>
        /// Sent under the name "values", not under its property name.
        /// </summary>
        [TelemetryEvent(Name = "values", IsEventData = true)]
        public string SOSBuildName { get; set; }
        [TelemetryEvent(Name = "NumDisks", IsEventData = true)]
        public int NumDisks { get; set; }
        /// <summary>
        /// A string that shares its name with the RAIDMode enum; inside this class the name means
        /// this property, and the dummy data stores an enum member name, "Unknown", as text.
        /// </summary>
        [TelemetryEvent(Name = "RAIDMode", IsEventData = true)]
        public string RAIDMode { get; set; }
        [TelemetryEvent(Name = "PrimaryDiskType", IsEventData = true)]
        public DiskType PrimaryDiskType { get; set; }
        /// <summary>
        /// The primary disk and partition figures and the two SOS partition figures are ints with
        /// no unit set here; the dummy data leaves all of them at 0.
        /// </summary>
        [TelemetryEvent(Name = "PrimaryDiskSize", IsEventData = true)]
        public int PrimaryDiskSize { get; set; }
        [TelemetryEvent(Name = "PrimaryPartitionSize", IsEventData = true)]
        public int PrimaryPartitionSize { get; set; }
        [TelemetryEvent(Name = "PrimaryPartitionFreeSpace", IsEventData = true)]
        public int PrimaryPartitionFreeSpace { get; set; }
        [TelemetryEvent(Name = "PrimaryUsersDirectory", IsEventData = true)]
        public int PrimaryUsersDirectory { get; set; }
        [TelemetryEvent(Name = "SosPartitionSize", IsEventData = true)]
        public int SosPartitionSize { get; set; }
        [TelemetryEvent(Name = "SosPartitionFreeSpace", IsEventData = true)]
        public int SosPartitionFreeSpace { get; set; }

        /// <summary>
        /// Sets only name and type; the data properties keep their defaults (null strings, zero
        /// numbers, false) until set.
        /// </summary>
        public HeartBeatEvent()
		{
            EventName = EVENT_NAME;
            EventType = EVENT_TYPE;
		}

        // Generate HeartBeatEvent dummy data
        public override void GenerateDummyData()
        {
            // For testing only.
            BIOSVer = "1.1.6";
            EPSAVer = "4406.12";
            DUVer = "3.0.1";
            WinEdition = "WIN10_PRO";
            WinVer = "10.0.17763.107";
            WinDesc = "Microsoft Windows 10 Enterprise";
            WinReEnabled = true;
            ManufactureDate = "1970/01/01";
            FirstPowerOnDate = "1970/01/01";
            SACVer = "3.1";
            HelperVer = "4.4.0.0";
            Locale = "en-us";
            WLAN = "Intel(R) Dual Band Wireless-AC 8265";
            DHCPCfg = "TRUE_LAN";
            SosPEVersion = "10.0.18362";
            SOSBuildName = "19H1";
            NumDisks = 0;
            RAIDMode = "Unknown";
            // default(DiskType) yields the type's default value without naming a member.
            PrimaryDiskType = default(DiskType);
            PrimaryDiskSize = 0;
            PrimaryPartitionSize = 0;
            PrimaryPartitionFreeSpace = 0;
            PrimaryUsersDirectory = 0;
            SosPartitionSize = 0;
            SosPartitionFreeSpace = 0;
        }
    }
}
