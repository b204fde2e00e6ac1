using System;
using System.IO;

namespace TorritixExcaliburShare
{
    /// <summary>
    /// The product's data folder in the main OS and the record files kept in it.
    /// </summary>
    public static class MainOSContents
    {
        public static readonly string ExcaliburDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "SOS");

        /// <summary>
        /// Written when plugin updates were tried too often: plugin, machine info, update count.
        /// </summary>
        public static readonly string LocalMultiUpdateTxt = Path.Combine(ExcaliburDataFolder, "MultiUpdate.txt");

        /// <summary>
        /// Written when the update manifests are missing: DU version, manifest URL.
        /// </summary>
        public static readonly string LocalUpdateFailedTxt = Path.Combine(ExcaliburDataFolder, "UpdateFailed.txt");

        /// <summary>
        /// The deployer's last update result, an UpdateResultStatus.
        /// </summary>
        public static readonly string LocalDeployerStatusXml = Path.Combine(ExcaliburDataFolder, "DeployerStatus.xml");

        public const string Publisher = "Torritix Inc.";
        public const string WinServiceAppName = "Torritix SOS Agent";
        public const string SAUpdatePluginName = "Torritix SOS Update Plugin";
    }

    public static class TelemetryPathInfo
    {
        /// <summary>
        /// Where events queue in the main OS while the support partition is not mounted.
        /// </summary>
        public static readonly string TelemetryFolderInMainOS = Path.Combine(MainOSContents.ExcaliburDataFolder, "telemetry");

        /// <summary>
        /// Local records that are kept, not sent, such as the OS repair history.
        /// </summary>
        public static readonly string LocalTelemetryFolderInMainOS = Path.Combine(MainOSContents.ExcaliburDataFolder, "localtelemetry");
    }

    public static class ProgramsInfo
    {
        public static readonly string AgentRemediationInstallerPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "SARemediation", "agent");
        public static readonly string PluginRemediationInstallerPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Torritix", "SARemediation", "plugin");
    }
}
