namespace SOSEnums
{
    public enum PartitionStatus
    {
        Good,
        Mountable,
        Missing
    }

    public enum WinEditions
    {
        OTHER,
        WIN10_HOME_CHS,
        WIN10_PRO,
        WIN10_HOME,
        WIN10_ENTERPRISE,
        WIN10_S
    }

    /// <summary>
    /// Member names are lower case, as they are sent.
    /// </summary>
    public enum SenderEnum
    {
        sos,
        agent,
        audit
    }

    public enum AppSessionMnemonicNames
    {
        sossession
    }
}
