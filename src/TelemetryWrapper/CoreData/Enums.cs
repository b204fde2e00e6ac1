namespace TelemetryWrapper.CoreData
{
    public enum EventTypeEnum
    {
        SERVICING,
        STATUS,
        EventData,
        StatusEvent
    }

    /// <summary>
    /// SUCCESS is not the default value, so an event reports it only when set.
    /// </summary>
    public enum SoftwareEventTypeEnum
    {
        SUCCESS = 1
    }

    public enum AppEnum
    {
        SOS_SERVICE,
        BiosIQ,
        AppRemediation,
        SOS,
        SA,
        AppBundleContentUpdate,
        OSRecoveryTool,
        PostOSRI,
        Sos,
        Agents,
        SOSAgentLog,
        SOSGAAuditLog
    }
}
