// Stand-ins for what the library asks Windows, the firmware (BIOS, SMBIOS), BCD and the network
// adapters about this machine: each answers from the machine description file.
using System.Collections.Generic;
using System.Linq;

namespace utilities
{
    public static class SystemInfo
    {
        public static string GetBiosVersion()
        {
            return Machine.Attribute("Bios", "Version");
        }

        public static string GetDUVersion()
        {
            return Machine.Attribute("Sos", "DUVersion");
        }

        public static string GetAppVersion(string appName)
        {
            return Machine.ProgramVersion(p => (string)p.Attribute("Name") == appName);
        }
    }

    public static class Utils
    {
        public static bool IsReleaseBuild()
        {
#if DEBUG
            return false;
#else
            return true;
#endif
        }

        /// <summary>
        /// The installed program's version, or empty when it is not installed.
        /// </summary>
        public static string RetrieveProgVersion(string appName, string publisher)
        {
            return Machine.ProgramVersion(p => (string)p.Attribute("Name") == appName && (string)p.Attribute("Publisher") == publisher) ?? string.Empty;
        }
    }

    public static class OSUtilities
    {
        public static string GetEPSAVersion()
        {
            return Machine.Attribute("Bios", "EPSAVersion");
        }

        public static string GetMainSOSVersion()
        {
            return Machine.Attribute("Sos", "Version");
        }

        public static string GetMainOSPartitionLetter()
        {
            return Machine.Attribute("OS", "MainOSPartition");
        }
    }

    public static class SMbios_utils
    {
        public static void GetManufacturingDate(out string manufactureDate, out string firstPowerOnDate)
        {
            manufactureDate = Machine.Attribute("Bios", "ManufactureDate");
            firstPowerOnDate = Machine.Attribute("Bios", "FirstPowerOnDate");
        }
    }

    public static class HardwareInfo
    {
        public class SystemVersion
        {
            public string CurrentMajorVersionNumber { get; set; }

            public string CurrentMinorVersionNumber { get; set; }

            public string CurrentBuildNumber { get; set; }

            public string UBR { get; set; }

            public string ProductName { get; set; }

            public string EditionID { get; set; }
        }

        public static SystemVersion GetCurrentOSVersion()
        {
            return new SystemVersion
            {
                CurrentMajorVersionNumber = Machine.Attribute("OS", "MajorVersion"),
                CurrentMinorVersionNumber = Machine.Attribute("OS", "MinorVersion"),
                CurrentBuildNumber = Machine.Attribute("OS", "BuildNumber"),
                UBR = Machine.Attribute("OS", "UBR"),
                ProductName = Machine.Attribute("OS", "ProductName"),
                EditionID = Machine.Attribute("OS", "EditionID")
            };
        }

        public static IEnumerable<int> GetSystemRaidModeValues()
        {
            return Machine.Items("RaidModes", "RaidMode").Select(r => (int)r.Attribute("Value")).ToList();
        }
    }

    public static class BCDEdit
    {
        public static bool IsWindowsRecoveryEnabled()
        {
            return Machine.Flag("OS", "WinREEnabled");
        }
    }

    public static class NetworkUtils
    {
        public static string GetWlanDesc()
        {
            return Machine.Attribute("Network", "Wlan");
        }

        public static string GetDHCPCfg()
        {
            return Machine.Attribute("Network", "DHCP");
        }
    }

    public static class UpdateChecker
    {
        public static bool isExcaliburCapableBIOS()
        {
            return Machine.Flag("Bios", "SosSupported");
        }
    }

    public class DiagDriverBridge
    {
        public static DiagDriverBridge Instance { get; } = new DiagDriverBridge();

        public bool IsSosEnabled()
        {
            return Machine.Flag("Bios", "SosEnabled");
        }
    }
}
