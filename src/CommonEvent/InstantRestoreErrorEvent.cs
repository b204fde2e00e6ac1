/*
 * Describes an instant-restore error as a status event named "CMD_INSTANTRESTORE_ERROR", whose
 * properties carry snapshot counts and disk usage figures. Callers assign the values through
 * public setters. The class itself only sets the name and type in its constructor and fills "NA"
 * and zero placeholders in GenerateDummyData.
 */
using SOSDataContract.BusinessData;
using TelemetryWrapper.CoreData;


namespace SOSDataContract.CommonEvent
{
    /// <summary>
    /// This is a businesss entity to represent the InstantRestore Operational Event.
    /// </summary>
    public class InstantRestoreErrorEvent : SOSBaseEvent
    {
        #region Defines for Key
        private const string INSTANTRESTORE_ERROR_EVENT_NAME = "CMD_INSTANTRESTORE_ERROR";

        private const string DefaultValue = "NA";

        /// <summary>
        /// Public so code outside the class can use them; nothing in this class assigns them.
        /// </summary>
        public const string MainOSFail = "MAIN OS";
        public const string SOSFail = "SOS";

        private const string Def_ClientName = "ClientName";
        private const string Def_FailureSystem = "FailureSystem";
        private const string Def_Method = "Method";
        private const string Def_IsEnable = "IsEnable";
        private const string Def_SnapshotsCount = "SnapshotsCount";
        private const string Def_CurrentUsageMB = "CurrentUsageMB";
        private const string Def_SnapshotQuotaMB = "SnapshotQuotaMB";
        private const string Def_FreeSpaceMB = "FreeSpaceMB";
        private const string Def_CurrentUsagePercent = "CurrentUsagePercent";
        #endregion

        public InstantRestoreErrorEvent()
        {
            base.EventName = INSTANTRESTORE_ERROR_EVENT_NAME;
            base.EventType = EventTypeEnum.StatusEvent;
        }

        /// <summary>
        /// Every property here is flagged as both event data and status event. The integer
        /// properties stay 0 unless a caller sets them.
        /// </summary>
        [TelemetryEvent(Name = Def_ClientName, IsEventData = true, IsStatusEvent = true)]
        public string ClientName { get; set; }

        [TelemetryEvent(Name = Def_FailureSystem, IsEventData = true, IsStatusEvent = true)]
        public string FailureSystem { get; set; }

        [TelemetryEvent(Name = Def_Method, IsEventData = true, IsStatusEvent = true)]
        public string Method { get; set; }

        [TelemetryEvent(Name = Def_IsEnable, IsEventData = true, IsStatusEvent = true)]
        public int IsEnable { get; set; }

        [TelemetryEvent(Name = Def_SnapshotsCount, IsEventData = true, IsStatusEvent = true)]
        public int SnapshotsCount { get; set; }

        [TelemetryEvent(Name = Def_CurrentUsageMB, IsEventData = true, IsStatusEvent = true)]
        public int CurrentUsageMB { get; set; }

        [TelemetryEvent(Name = Def_SnapshotQuotaMB, IsEventData = true, IsStatusEvent = true)]
        public int SnapshotQuotaMB { get; set; }

        [TelemetryEvent(Name = Def_FreeSpaceMB, IsEventData = true, IsStatusEvent = true)]
        public int FreeSpaceMB { get; set; }

        [TelemetryEvent(Name = Def_CurrentUsagePercent, IsEventData = true, IsStatusEvent = true)]
        public int CurrentUsagePercent { get; set; }

        /// <summary>
        /// Unlike the constructor, this replaces the event name with "NA", so a dummy event does
        /// not carry the CMD_INSTANTRESTORE_ERROR name. Strings become "NA" and every count and
        /// size becomes 0.
        /// </summary>
        public override void GenerateDummyData()
        {
            base.EventType = EventTypeEnum.StatusEvent;
            base.EventName = DefaultValue;

            // Hard code for common properties
            ClientName = DefaultValue;

            // Data recoed
            FailureSystem = DefaultValue;
            Method = DefaultValue;
            IsEnable = 0;
            SnapshotsCount = 0;
            CurrentUsageMB = 0;
            SnapshotQuotaMB = 0;
            FreeSpaceMB = 0;
            CurrentUsagePercent = 0;
        }

    }
}
