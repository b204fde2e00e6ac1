namespace TorritixExcaliburShare
{
    /// <summary>
    /// XML contract of the deployer status file.
    /// </summary>
    public class UpdateResultStatus
    {
        public string WinAppStatus { get; set; }

        public string WinreStatus { get; set; }

        public string SosStatus { get; set; }
    }
}
