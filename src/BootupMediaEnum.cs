namespace SOSDataContract {
    // boot up options
    public enum BootupMediaEnum
    {
        /// <summary>
        /// Member names are lower case, so ToString gives, for example, "usbsos".
        /// </summary>
        usbsos,
        cloudsos,
        localsos
    }
}
