/*
 * Base for the SOS telemetry events: it keeps version, session, partition status and BIOS values
 * in static fields, so every event instance reads and writes the same copy. Before an event goes
 * out through PostEvent or DirectSendEvent, InitCoreFields fills each value that is still blank or
 * "NA" from TelemetryUtils, queries partition statuses again until they read Good, and re-reads
 * the BIOS flags, then hands off to BaseEvent. Subclasses set their own EventName and EventType in
 * their constructors and add their fields as properties marked with TelemetryEvent.
 */
namespace SOSDataContract.BusinessData
{
    using System;
    using System.Text;
    using TelemetryWrapper.CoreData;
    using TelemetryWrapper;

    /// <summary>
    ///  This defines the base class for all SOS events.
    /// </summary>
    public abstract class SOSBaseEvent : BaseEvent {

        /// <summary>
        /// Static, so a value fetched or set for one event is reused by all later events in the
        /// process; String.Empty marks a value not yet fetched.
        /// </summary>
        private static string _sosVersion = String.Empty;
        private static string _agentVersion = String.Empty;
        private static string _pluginVersion = String.Empty;
        private static string _appSessionID = String.Empty;
        private static string _sosStatus = String.Empty;
        private static string _wreStatus = String.Empty;
        private static string _imageStatus = String.Empty;
        private static string _sosInvocationType = String.Empty;
        private static string _sender = String.Empty;

        /// <summary>
        /// Unlike the strings, these two flags are overwritten from the BIOS calls on every
        /// InitCoreFields run, so a value set through the properties lasts only until the next
        /// post.
        /// </summary>
        private static bool _isSOSSupportedByBIOS = false;
        private static bool _isSOSEnabled = false;

        /// <summary>
        /// Both point at singletons, so every event instance queries the same helper and service
        /// objects.
        /// </summary>
        private TelemetryUtils _telemetryUtils = utilities.Singleton<TelemetryUtils>.Instance;
        private TelemetryService _telemetryService = TelemetryService.Instance;

        /// <summary>
        /// Subclass constructors overwrite EventName; SERVICING stays as the type unless a subclass
        /// sets another.
        /// </summary>
        public SOSBaseEvent() {
            EventName = string.Empty;
            EventType = EventTypeEnum.SERVICING;
        }

        /// <summary>
        /// True for null, empty, whitespace or the literal "NA", all of which count as not yet
        /// known and trigger a fetch.
        /// </summary>
        private bool ShouldReset(string val)
        {
            return String.IsNullOrWhiteSpace(val) || "NA".Equals(val);
        }

        // Initialize core AND the fields that needed minimum impact(not using the APIs in other assemblies,e.g. helper.exe, agent.exe)
        // result: sosVersion,agentVersion,pluginVersion,appSessionID,sosStatus,wreStatus,imageStatus,sosInvocationType,sender,isSOSSupportedByBIOS,isSOSEnabled
        // possible impact: sosStatus, wreStatus, imageStatus
        private bool InitCoreFields()
        {
            bool result = false;

            // The SOS service reports its own running version, while every other app asks
            // TelemetryUtils for the installed SOS version.
            if (_telemetryService.CurrentApp == AppEnum.SOS_SERVICE)
            {
                if (ShouldReset(_sosVersion)) {
                    _sosVersion = _telemetryUtils.GetRunningVersion();
                }
            }
            else
            {
                if (ShouldReset(_sosVersion))
                {
                    _sosVersion = _telemetryUtils.GetSOSVersion();
                }
            }

            if (ShouldReset(_sosInvocationType)) {
                _sosInvocationType = _telemetryUtils.SosInvocationType;
            }
            if (ShouldReset(_pluginVersion)) {
                _pluginVersion = _telemetryUtils.GetPluginVersion();
            }
            if (ShouldReset(_agentVersion)) {
                _agentVersion = _telemetryUtils.GetAgentVersion();
            }
            if (ShouldReset(_appSessionID)) {
                _appSessionID = _telemetryUtils.GetAppsessionId( _telemetryService.CurrentApp);
            }

            // Not downgrade the already good status while a event on a new partition
            if (ShouldReset(_sosStatus) || ! SOSEnums.PartitionStatus.Good.ToString().Equals(_sosStatus)) {
                // Example: a stored "Good" is kept without any call, while "NA" or any other value
                // is fetched again on every post until it reads Good.
                _sosStatus = _telemetryUtils.GetDellsupportStatus();
            }
            if (ShouldReset(_wreStatus) || ! SOSEnums.PartitionStatus.Good.ToString().Equals(_wreStatus)) {
                _wreStatus = _telemetryUtils.GetWreStatus();
            }
            if (ShouldReset(_imageStatus) || ! SOSEnums.PartitionStatus.Good.ToString().Equals(_imageStatus)) {
                _imageStatus = _telemetryUtils.GetImagePartitionStatus();
            }

            // BIOS APIs
            _isSOSSupportedByBIOS = _telemetryUtils.GetBiosCapablility();
            _isSOSEnabled = _telemetryUtils.IsSOSEnabled();

            if (ShouldReset(_sender)) {
                _sender = _telemetryUtils.GetSenderName(_telemetryService.CurrentApp);
            }

            // result turns true only once every lookup above has run; PostEvent and
            // DirectSendEvent ignore it.
            result = true;

            LogWrapper.Logger.Debug(new StringBuilder().Append("SOSBaseEvent.InitCoreFields(): sos=" + _sosVersion + " plugin=" + _pluginVersion + " agent= " + _agentVersion  )
                             .Append("sos=" + _sosStatus + " wre=" + Wrestatus + " image=" + _imageStatus + " sosInvType=" + _sosInvocationType )
                             .Append(String.Format(" supported={0} sosEnabled={1} sender={2} appSessionId={3}" , _isSOSSupportedByBIOS, _isSOSEnabled, _sender, _appSessionID) )
                             .ToString() );


            return result;
        }
        /// <summary>
        /// Refreshes the shared fields first so the base class sends current values; the base
        /// result is returned unchanged.
        /// </summary>
        public override bool PostEvent()
        {
            InitCoreFields();
            return base.PostEvent();
        }
        public override bool DirectSendEvent()
        {
            InitCoreFields();
            return base.DirectSendEvent();
        }
        /// <summary>
        /// Like the other properties below, the setter writes the static field, so it changes the
        /// value for every event, and a value other than blank or "NA" set here keeps
        /// InitCoreFields from fetching it.
        /// </summary>
        public string SOSVersion {
            get { return _sosVersion; }
            set { _sosVersion = value; }
        }
        public string AgentVersion
        {
            get { return _agentVersion; }
            set { _agentVersion = value; }
        }

        public string PluginVersion
        {
            get { return _pluginVersion; }
            set { _pluginVersion = value; }
        }

        public string AppSessionID
        {
            get { return _appSessionID; }
            set { _appSessionID = value; }
        }

        public bool IsSOSSupportedByBIOS {
            get { return _isSOSSupportedByBIOS; }
            set { _isSOSSupportedByBIOS = value; }
        }

        public bool IsSOSEnabled
        {
            get { return _isSOSEnabled; }
            set { _isSOSEnabled = value; }
        }

        public string Sosstatus {
            get { return _sosStatus; }
            set { _sosStatus = value; }
        }

        public string Wrestatus {
            get { return _wreStatus; }
            set { _wreStatus = value; }
        }

        public string Imagestatus {
            get { return _imageStatus; }
            set { _imageStatus = value; }
        }

        public string SOSInvocationType
        {
            get { return _sosInvocationType; }
            set { _sosInvocationType = value;  }
        }

        public string Sender {
            get { return _sender; }
            set { _sender = value; }
        }

    }
}
