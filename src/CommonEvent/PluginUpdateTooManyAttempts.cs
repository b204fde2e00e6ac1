/*
 * SERVICING event ERR_UPDATE_TOO_MANY_ATTEMPTS that reports a plugin build, its download count and
 * an error code, all passed to the constructor as strings.
 */
using System;
using SOSDataContract.BusinessData;
using TelemetryWrapper.CoreData;

namespace SOSDataContract.CommonEvent
{
	public class PluginUpdateTooManyAttempts : SOSBaseEvent
	{
        const string _evtName = "ERR_UPDATE_TOO_MANY_ATTEMPTS";

        /// <summary>
        /// Setters are protected, so after construction only this class and its subclasses, for
        /// instance through GenerateDummyData, change these values.
        /// </summary>
        [TelemetryEvent(Name = "Version", IsEventData = true)]
        public string Version { get; protected set; }

        [TelemetryEvent(Name = "DownloadCount", IsEventData = true)]
        public string DownloadCount { get; protected set; }

        [TelemetryEvent(Name = "ErrCode", IsEventData = true)]
        public string ErrCode { get; protected set; }

        public PluginUpdateTooManyAttempts(string build, string count, string errCode)
        {
            EventName = _evtName;
            EventType = EventTypeEnum.SERVICING;
            Version = build;
            DownloadCount = count;
            ErrCode = errCode;
        }

        public override void GenerateDummyData()
        {
            Version = "4.4.0.1000";
            DownloadCount = "23";
            ErrCode = "Test Code Error";
        }
    }
}
