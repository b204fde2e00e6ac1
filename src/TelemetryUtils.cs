/*
 * Gathers system, update and partition facts and posts them as telemetry events. RunCommonEvent
 * runs a fixed sequence of posters. Three of them read a record file left by another step
 * (multi-update text, deployer status XML, update-failed text), turn its lines into an event, post
 * it and delete the file, so the same record is not picked up on a later run. The repair check
 * instead compares two session IDs kept by the mailbox, and the heartbeat poster collects
 * firmware, OS, app, network, disk and partition data into one event. _mountDsp is shared state:
 * GetEventPath mounts the support partition there, the heartbeat reads sos.wim from it, and
 * Dispose unmounts it. The remaining helpers return versions, session IDs and partition states as
 * strings, with "NA" or "MISSING" in place of values they cannot get.
 */
using diskmgmt;
using Mailbox;
using Microsoft.Dism;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Text;
using TorritixExcaliburShare;
using LogWrapper;
using SOSDataContract.CommonEvent;
using SOSEnums;
using TelemetryWrapper;
using TelemetryWrapper.CoreData;
using utilities;
using System.Linq;

namespace SOSDataContract
{
    /// <summary>
    /// Used through the Singleton base, so the mount folder and the mailbox persist across calls.
    /// Dispose, which the finalizer also runs, releases the mount.
    /// </summary>
    public class TelemetryUtils : Singleton<TelemetryUtils>,IDisposable
    {
        public string SosInvocationType { get; set; } = string.Empty;

        /// <summary>
        /// Placeholder for a version, or the mac line in ManifestUpdateFailed, that could not be
        /// read, so those event fields are not sent blank.
        /// </summary>
        private const string VERSION_UNDEFINED_VALUE = "MISSING";
        /// <summary>
        /// Placeholder (the Unix epoch date) for a manufacturing or first-power-on date that SMBIOS
        /// reading did not yield.
        /// </summary>
        private const string DATE_UNDEFINED_VALUE = "1970/01/01";
        /// <summary>
        /// Display names passed to GetAppVersion to look up the two installed apps reported in the
        /// heartbeat.
        /// </summary>
        private const string TORRITIX_SUPPORT_ASSIST_NAME = "Torritix SupportAssist";
        private const string TORRITIX_HELP_APP_NAME = "SupportAssist Recovery Assistant";
        /// <summary>
        /// EditionID prefixes, compared against the lower-cased EditionID with StartsWith, so
        /// "Professional" and "ProfessionalN" both count as PRO.
        /// </summary>
        private const string OS_EDITION_ID_HOME = "core";
        private const string OS_EDITION_ID_ENTERPRISE = "enterprise";
        private const string OS_EDITION_ID_PROFESSINAL = "professional";
        /// <summary>
        /// Full ProductName values, matched case-insensitively in GetWinEdition. The China name is
        /// tested before any EditionID prefix, the S name only after all of them.
        /// </summary>
        private const string OS_EDITION_NAME_S = "Windows 10 S";
        private const string OS_EDITION_NAME_HOME_CHINA = "Windows 10 Home China";
        /// <summary>
        /// Joins the four OS version parts; for example, major 10, minor 0, build 19045 and UBR
        /// 3570 become "10.0.19045.3570".
        /// </summary>
        private const string OS_VERSION_SPLIT_CHAR = ".";
        #region notifyLogService

        #region Properties
        /// <summary>
        /// Mount point for the support partition under the data folder. GetEventPath mounts it,
        /// CheckHeartBeatInfo reads sos.wim from it, the partition status probe checks it, and
        /// Dispose unmounts it.
        /// </summary>
        private string _mountDsp = Path.Combine(MainOSContents.ExcaliburDataFolder, "dellsupport");
        #endregion

        #region Common

        /// <summary>
        /// Filled by DoOSRepairCheck from MainMailBox.GetInstance and released by StopFromUtility,
        /// which saves it first.
        /// </summary>
        private MainMailBox _mailbox = null;
        /// <summary>
        /// Last folder chosen by GetEventPath; it stays null until that method runs.
        /// </summary>
        public string EventPath;
        /// <summary>
        /// Each poster catches and logs its own exceptions, so a failure in one does not keep the
        /// later ones from running.
        /// </summary>
        public void RunCommonEvent()
        {
            Logger.Debug("RunCommonEvent for platinum event");
            PostOTP();
            PostTooManyUpdatesEvent();
            PostDeployerStatusEvent();
            DoOSRepairCheck();
            ManifestUpdateFailed();
            CheckHeartBeatInfo();           
        }

        /// <summary>
        /// Picks the folder where telemetry events are kept. If the support partition mounts at
        /// _mountDsp, its telemetry subfolder is used, and MergeEvent is first given the main-OS
        /// folder and that subfolder. Otherwise the main-OS folder is used as is. The result is
        /// also stored in EventPath.
        /// </summary>
        public string GetEventPath()
        {
            // The mount result alone decides which of the two folders is returned.
            bool isInMainOS = PartitionHelper.TryMountPartition(PartitionHelper.CompID.TORRITIX_SUPPORT, _mountDsp);

            string teleFolderInMain = TelemetryPathInfo.TelemetryFolderInMainOS;

            if (isInMainOS)
            {
                EventPath = Path.Combine(_mountDsp, "telemetry");

                // The merge runs only when the main-OS telemetry folder exists, so a system
                // without it skips straight to returning the partition folder.
                if (Directory.Exists(teleFolderInMain))
                {
                    TelemetryWrapper.TelemetryService.MergeEvent(teleFolderInMain, EventPath);
                }
            }
            else
            {
                EventPath = teleFolderInMain;
            }
            return EventPath;
        }

        /// <summary>
        /// The event object is created before the try, so its type and agent version are still
        /// logged after posting throws.
        /// </summary>
        public void PostOTP()
        {
            Logger.Info("TelemetryUtils.PostOTP(): start");
            OTPEvent otp = new OTPEvent();
            try
            {
                otp.PostEvent();
            }
            catch (Exception ex)
            {
                Logger.Error("TelemetryUtils.PostOTP() occur error: " + ex.Message);
            }
            StringBuilder logs = new StringBuilder();
            logs.Append(string.Format("SoftEventType ={0} ", otp.SoftwareEventType));
            logs.Append("AgentVersion =" + otp.AgentVersion + " ");
            Logger.Info("TelemetryUtils.PostOTP(): end " + logs.ToString());
        }
        #endregion

        #region topic 4536
        /// <summary>
        /// Reports a plugin updated too many times, from a three-line record file: plugin name,
        /// machine info, update count.
        /// </summary>
        public void PostTooManyUpdatesEvent()
        {
            // A missing record file means there is nothing to report, and the method returns
            // without posting.
            if (!File.Exists(MainOSContents.LocalMultiUpdateTxt))  //record file missed
            {
                Logger.Error("ManifestMultiUpdated: record file missed");
                return;
            }
            Logger.Info("PostTooManyUpdatesEvent");
            try
            {
                // Defaults used when the file has fewer than three lines or a line is empty.
                string pluginName = "unknown", machineInfo = "NA", updateTimes = "0";

                List<string> lines = Txt_Utils.ReadAllLines(MainOSContents.LocalMultiUpdateTxt);
                // All three lines are needed. With only two lines, every field keeps its default
                // and "0" is sent as the count. An empty third line is passed on as is, since only
                // the name and machine info are refilled below.
                if (lines != null && lines.Count > 2)
                {
                    pluginName = lines[0];
                    machineInfo = lines[1];
                    updateTimes = lines[2];

                }
                if (string.IsNullOrEmpty(pluginName))
                {
                    pluginName = "unknown";
                }
                if (string.IsNullOrEmpty(machineInfo))
                {
                    machineInfo = "NA";
                }
                // The file is deleted before posting, so if posting throws, the record is not read
                // again on a later run.
                Txt_Utils.DeleteTxt(MainOSContents.LocalMultiUpdateTxt);
                var pluginTooManyEvt = new PluginUpdateTooManyAttempts(pluginName, updateTimes, machineInfo);
                pluginTooManyEvt.PostEvent();

            }
            catch (Exception ex)
            {
                Logger.Error("Exception:" + ex);
            }
        }

        /// <summary>
        /// Posts one event with the three component statuses from the deployer XML as strings. The
        /// finally block deletes the file whether or not it parsed or posted.
        /// </summary>
        public void PostDeployerStatusEvent()
        {
            if (!File.Exists(MainOSContents.LocalDeployerStatusXml))
            {
                Logger.Info("No Deployer Status file found, stop");
                return;
            }
            try
            {
                UpdateResultStatus resultStatus = (UpdateResultStatus)ManifestUtil.Deserialize<UpdateResultStatus>(MainOSContents.LocalDeployerStatusXml);

                DeployerUpdateEvent deployerEvt = new DeployerUpdateEvent(resultStatus.WinAppStatus.ToString(), resultStatus.WinreStatus.ToString(), resultStatus.SosStatus.ToString());
                deployerEvt.PostEvent();
            }
            catch (Exception ex)
            {
                Logger.Error("PostDeployerStatusEvent() error: " + ex);
            }
            finally
            {
                FileUtils.DeleteFileQuietly(MainOSContents.LocalDeployerStatusXml);
            }
        }

        
        #endregion
      
        #region OSRepair

        /// <summary>
        /// Posts a repair-complete event once per successful repair session. The mailbox keeps the
        /// last reported session ID, and the event is sent only when the repair status is succeeded
        /// and the current session ID differs from it.
        /// </summary>
        public void DoOSRepairCheck()
        {
            Logger.Info("Enter to OS Repair Check");

            // Kept in the field so StopFromUtility can later save and dispose the same mailbox.
            _mailbox = MainMailBox.GetInstance();
            try
            {
                if(_mailbox == null)
                {
                    Logger.Warn("_mailbox is null exit");
                }
                else
                {
                    uint lastPassedRepairSessionID = _mailbox.GetLastPassedRepairSessionID();

                    uint repairSessionID = _mailbox.GetSOSRepairSessionID();

                    Logger.Info("lastPassedRepairSessionID :" + lastPassedRepairSessionID);

                    Logger.Info("repairSessionID :" + repairSessionID);

                    Logger.Info("SOSRepairStatus :" + _mailbox.GetSOSRepairStatus());

                    // Example: last passed 7, current 8, status succeeded posts the event and
                    // stores 8. The next run sees 8 and 8 and posts nothing.
                    if ((_mailbox.GetSOSRepairStatus() == SosRepairStatus.SOS_REPAIR_STATUS_SUCCEEDED) &&
                        (lastPassedRepairSessionID != repairSessionID))
                    {
                        Logger.Debug("Change lastPassedRepairSessionID as " + repairSessionID);
                        // The ID is stored before the event is posted, so a posting failure still
                        // leaves this session marked in the mailbox.
                        _mailbox.SetLastPassedSOSRepairSessionID(repairSessionID);

                        OSRepairCompleteEvent evt = new OSRepairCompleteEvent();
                        evt.PostEvent();

                        // A copy of the event is also written to a history XML in the local
                        // telemetry folder.
                        string path = Path.Combine(TelemetryPathInfo.LocalTelemetryFolderInMainOS, "OS_repair_history.xml");
                        evt.SerializeEventToHistory(path);
                    }
                }

                Logger.Info("Exit for OS Repair Check");
            }
            catch (Exception ex)
            {
                 Logger.Error("DoOSRepairCheck occur error: " + ex.Message);
            }
        }

        #endregion

        #region Missing Plugin Or on first sight
        /// <summary>
        /// Reports a failed manifest update from a two-line record file: the first line goes to
        /// mac, the second to the plugin version. It is static, unlike the other posters.
        /// </summary>
        public static void ManifestUpdateFailed()
        {

            if (!File.Exists(MainOSContents.LocalUpdateFailedTxt))  //record file missed
            {
                Logger.Error("ManifestUpdateFailed: record file missed");
                return;
            }
            Logger.Info("ManifestUpdateFailed");
            try
            {
                string mac = string.Empty, pluginVersion = "NA";

                List<string> lines = Txt_Utils.ReadAllLines(MainOSContents.LocalUpdateFailedTxt);


                // Both lines are needed. With a single line, mac becomes MISSING and the version
                // stays "NA".
                if (lines != null && lines.Count > 1)
                {
                    mac = lines[0];
                    pluginVersion = lines[1];

                }
                if (string.IsNullOrEmpty(mac))
                {
                    mac = VERSION_UNDEFINED_VALUE;
                }
                if(string.IsNullOrEmpty(pluginVersion))
                {
                    pluginVersion = "NA";
                }
                // Deleted before posting, as in PostTooManyUpdatesEvent, so a failed post is not
                // retried from this file.
                Txt_Utils.DeleteTxt(MainOSContents.LocalUpdateFailedTxt);

                // The constructor takes the version before mac, the reverse of the file's line
                // order.
                var missingEvent = new MissingPlatformManifestEvent(pluginVersion, mac);
                missingEvent.PostEvent();
            }
            catch (Exception ex)
            {
                Logger.Error("Exception:" + ex);
            }
        }
        #endregion

        #region HeartBeatInfo

        /// <summary>
        /// Collects firmware, OS, app, network, image, disk and partition facts into one
        /// HeartBeatEvent and posts it. Any exception in the main try drops the whole event. The
        /// log after the catch then prints the fields of the empty event created up front.
        /// </summary>
        public void CheckHeartBeatInfo()
        {
            Logger.Info("TelemetryUtils.CheckHeartBeatInfo(): start");
            HeartBeatEvent heartbeatInfo = new HeartBeatEvent();
            try
            {
                string BIOSVer = SystemInfo.GetBiosVersion();
                // The ?. keeps a null EPSA version null instead of throwing on Trim.
                string EPSAVer = OSUtilities.GetEPSAVersion()?.Trim();
                string DUVer = SystemInfo.GetDUVersion(); 

                string firstPowerOnDate = string.Empty, manufactureDate = string.Empty;
                // Date reading has its own try, so a failure leaves both dates empty and they are
                // later replaced by DATE_UNDEFINED_VALUE without dropping the event.
                try
                {
                    SMbios_utils.GetManufacturingDate(out manufactureDate, out firstPowerOnDate);
                }
                catch (Exception ex)
                {
                    Logger.Warn("TelemetryUtils.CheckHeartBeatInfo(): Get bios data happen error=" + ex.Message);
                }

                HardwareInfo.SystemVersion systemInfo = HardwareInfo.GetCurrentOSVersion();
                string WinEdition = GetWinEdition(systemInfo);

                string WinVer = (systemInfo.CurrentMajorVersionNumber + OS_VERSION_SPLIT_CHAR + systemInfo.CurrentMinorVersionNumber + OS_VERSION_SPLIT_CHAR + systemInfo.CurrentBuildNumber + OS_VERSION_SPLIT_CHAR + systemInfo.UBR);
                string WinDesc = systemInfo.ProductName;
                bool WinReEnabled = BCDEdit.IsWindowsRecoveryEnabled();
                string SACVer = GetAppVersion(TORRITIX_SUPPORT_ASSIST_NAME); 
                string HelperVer = GetAppVersion(TORRITIX_HELP_APP_NAME);
                string Locale = CultureInfo.InstalledUICulture.Name;
                string WLAN = NetworkUtils.GetWlanDesc(); 
                string DHCPCfg = NetworkUtils.GetDHCPCfg();
                string sosPEVersion = null;
                string sosBuildName = null;
                // sos.wim is read only when the mount folder exists, as after GetEventPath has
                // mounted it. Otherwise both the version and the build name stay null.
                if (Directory.Exists(_mountDsp))
                {
                    string sosWimPath = Path.Combine(_mountDsp, @"sources\sos.wim");
                    var wimInfos = DismUtils.Instance.GetWimImageInfoCollection(sosWimPath);
                    // Only the first image in the WIM supplies the version. The ?. treats a null
                    // collection like an empty one.
                    if (wimInfos?.Count > 0)
                    {
                        var version = wimInfos[0].ProductVersion;
                        if(version != null)
                        {
                            sosPEVersion = version.ToString();
                            // The ?. leaves the build name null when no build name is returned for
                            // that version.
                            sosBuildName = SystemBuildInfo.GetInstace().GetCurrenBuildName(version)?.ToUpper();
                        }
                    }
                }

                #region disk
                List<Disk> allDisks = DiskUtils.GetAllDisks();
                int NumDisks = allDisks.Count();
                // The root of the Windows folder gives the OS drive; for example, C:\Windows
                // yields C:\ and the letter 'C'.
                DirectoryInfo info = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Windows)).Root;
                char osLetter = info.Root.Name[0];
                // The OS drive letter is mapped to a disk number, which then selects the disk from
                // the full list.
                int diskNumber = DiskUtils.GetDiskNumberByDriverLetter(osLetter);
                Disk osDisk = allDisks.FirstOrDefault(o => o.Number == (uint)diskNumber);
                DiskType PrimaryDiskType = osDisk.Type;
                // Size is divided by 1024^3 to report GiB; for example, 549,755,813,888 bytes
                // gives 512.
                int PrimaryDiskSize = Convert.ToInt32(osDisk.Size / (1024 * 1024 * 1024));
                #endregion

                #region Partition Size and Freespace
                List<Partition> partitions = PartitionUtils.GetAllPartitions();
                // The OS partition is matched by drive letter, ignoring case.
                Partition ospar = partitions.FirstOrDefault(o => o.DriveLetter.Equals(osLetter.ToString(), StringComparison.OrdinalIgnoreCase));
                int PrimaryPartitionSize = 0;
                int PrimaryPartitionFreeSpace = 0;
                int PrimaryUsersDirectory = 0;
                // Without a partition carrying the OS letter, all three sizes stay 0.
                if(ospar != null)
                {
                    PrimaryPartitionSize = Convert.ToInt32(ospar.Size / (1024 * 1024 * 1024));
                    PrimaryPartitionFreeSpace = Convert.ToInt32(ospar.Freespace / (1024 * 1024 * 1024));
                    // Sizes the parent of the current profile folder (C:\Users for
                    // C:\Users\someone), reported in GiB like the partition values.
                    PrimaryUsersDirectory = Convert.ToInt32(FileUtils.GetDirectorySize(new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile)).Parent) / (1024*1024*1024));
                }
                // The first partition classed Recovery is taken. Its sizes are in MiB, not GiB
                // like the others; for example, 1,073,741,824 bytes gives 1024.
                Partition SosPartition = partitions.FirstOrDefault(o => o.PartitionClass == PartitionClass.Recovery);
                int SosPartitionSize = 0;
                int SosPartitionFreeSpace = 0;
                if(SosPartition != null)
                {
                    SosPartitionSize = Convert.ToInt32(SosPartition.Size / (1024 * 1024));
                    SosPartitionFreeSpace = Convert.ToInt32(SosPartition.Freespace / (1024 * 1024));
                }
                #endregion

                 string RAIDMode = GetRaidMode();

                // Blank DUVer, SACVer, HelperVer and date strings are swapped for placeholders
                // here. Other strings such as BIOSVer, WLAN or SosPEVersion pass through
                // unchanged, null included.
                heartbeatInfo = new HeartBeatEvent
                {
                    BIOSVer = BIOSVer,
                    EPSAVer = EPSAVer,
                    DUVer = string.IsNullOrWhiteSpace(DUVer) ? VERSION_UNDEFINED_VALUE : DUVer,
                    WinEdition = WinEdition,
                    WinVer = WinVer,
                    WinDesc = WinDesc,
                    WinReEnabled = WinReEnabled,
                    ManufactureDate = string.IsNullOrWhiteSpace(manufactureDate) ? DATE_UNDEFINED_VALUE : manufactureDate,
                    FirstPowerOnDate = string.IsNullOrWhiteSpace(firstPowerOnDate) ? DATE_UNDEFINED_VALUE : firstPowerOnDate,
                    SACVer = string.IsNullOrWhiteSpace(SACVer) ? VERSION_UNDEFINED_VALUE : SACVer,
                    HelperVer = string.IsNullOrWhiteSpace(HelperVer) ? VERSION_UNDEFINED_VALUE : HelperVer,
                    Locale = Locale,
                    WLAN = WLAN,
                    DHCPCfg = DHCPCfg,

                    SosPEVersion = sosPEVersion,
                    SOSBuildName = sosBuildName,
                    NumDisks = NumDisks,
                    RAIDMode = RAIDMode,
                    PrimaryDiskType = PrimaryDiskType,
                    PrimaryDiskSize = PrimaryDiskSize,
                    PrimaryPartitionSize = PrimaryPartitionSize,
                    PrimaryPartitionFreeSpace = PrimaryPartitionFreeSpace,
                    PrimaryUsersDirectory = PrimaryUsersDirectory,
                    SosPartitionSize = SosPartitionSize,
                    SosPartitionFreeSpace = SosPartitionFreeSpace
                };

                heartbeatInfo.PostEvent();
            }
            catch (Exception ex)
            {
                Logger.Error("TelemetryUtils.CheckHeartBeatInfo() occur error: " + ex.Message);
            }
            StringBuilder logs = new StringBuilder();
            logs.Append(string.Format("BIOSVer ={0} ", heartbeatInfo.BIOSVer));
            logs.Append(string.Format("EPSAVer ={0} ", heartbeatInfo.EPSAVer));
            logs.Append(string.Format("DUVer ={0} ", heartbeatInfo.DUVer));
            logs.Append(string.Format("WinEdition ={0} ", heartbeatInfo.WinEdition));
            logs.Append(string.Format("WinVer ={0} ", heartbeatInfo.WinVer));
            logs.Append(string.Format("WinDesc ={0} ", heartbeatInfo.WinDesc));
            logs.Append(string.Format("WinReEnabled ={0} ", heartbeatInfo.WinReEnabled));
            logs.Append(string.Format("ManufactureDate ={0} ", heartbeatInfo.ManufactureDate));
            logs.Append(string.Format("FirstPowerOnDate ={0} ", heartbeatInfo.FirstPowerOnDate));
            logs.Append(string.Format("SACVer ={0} ", heartbeatInfo.SACVer));
            logs.Append(string.Format("HelperVer ={0} ", heartbeatInfo.HelperVer));

            logs.Append(string.Format("Locale ={0} ", heartbeatInfo.Locale));
            logs.Append(string.Format("WLAN ={0} ", heartbeatInfo.WLAN));
            logs.Append(string.Format("DHCPCfg ={0} ", heartbeatInfo.DHCPCfg));
            logs.Append(string.Format("SosPEVersion ={0} ", heartbeatInfo.SosPEVersion));
            logs.Append(string.Format("SOSBuildName ={0} ", heartbeatInfo.SOSBuildName));
            logs.Append(string.Format("NumDisks ={0} ", heartbeatInfo.NumDisks));
            logs.Append(string.Format("RAIDMode ={0} ", heartbeatInfo.RAIDMode));
            logs.Append(string.Format("PrimaryDiskType ={0} ", heartbeatInfo.PrimaryDiskType));
            logs.Append(string.Format("PrimaryDiskSize ={0} ", heartbeatInfo.PrimaryDiskSize));
            logs.Append(string.Format("PrimaryPartitionSize ={0} ", heartbeatInfo.PrimaryPartitionSize));
            logs.Append(string.Format("PrimaryPartitionFreeSpace ={0} ", heartbeatInfo.PrimaryPartitionFreeSpace));
            logs.Append(string.Format("PrimaryUsersDirectory ={0} ", heartbeatInfo.PrimaryUsersDirectory));
            logs.Append(string.Format("SosPartitionSize ={0} ", heartbeatInfo.SosPartitionSize));
            logs.Append(string.Format("SosPartitionFreeSpace ={0} ", heartbeatInfo.SosPartitionFreeSpace));
            Logger.Info("TelemetryUtils.CheckHeartBeatInfo(): end " + logs.ToString());
        }

        /// <summary>
        /// Tests in order: exact China Home product name, then EditionID prefixes professional,
        /// core and enterprise, then exact S product name, otherwise OTHER. Because of this order,
        /// a product named Windows 10 Home China is CHS whatever its EditionID, and the S name is
        /// reached only when no prefix matched.
        /// </summary>
        public string GetWinEdition(HardwareInfo.SystemVersion systemInfo)
        {
            WinEditions winEdition = WinEditions.OTHER;
            if (string.Equals(OS_EDITION_NAME_HOME_CHINA, systemInfo.ProductName, StringComparison.OrdinalIgnoreCase))
            {
                winEdition = WinEditions.WIN10_HOME_CHS;
            }
            else if (systemInfo.EditionID.ToLower().StartsWith(OS_EDITION_ID_PROFESSINAL))
            {
                winEdition = WinEditions.WIN10_PRO;
            }
            else if (systemInfo.EditionID.ToLower().StartsWith(OS_EDITION_ID_HOME))
            {
                winEdition = WinEditions.WIN10_HOME;
            }
            else if (systemInfo.EditionID.ToLower().StartsWith(OS_EDITION_ID_ENTERPRISE))
            {
                winEdition = WinEditions.WIN10_ENTERPRISE;
            }
            else if (string.Equals(OS_EDITION_NAME_S, systemInfo.ProductName, StringComparison.OrdinalIgnoreCase))
            {
                winEdition = WinEditions.WIN10_S;
            }
            return winEdition.ToString();
        }

        /// <summary>
        /// Turns raw RAID mode numbers into a comma-separated list of RAIDMode names, dropping
        /// numbers the enum does not define. With no values, or none defined, it returns Unknown.
        /// For example, values 1, 99 and 2, with only 1 and 2 defined, give the names of 1 and 2
        /// joined by a comma.
        /// </summary>
        public string GetRaidMode()
        {
            string raidMode = RAIDMode.Unknown.ToString();
            IEnumerable<int> raidModeValues = HardwareInfo.GetSystemRaidModeValues();
            if (raidModeValues != null && raidModeValues.Count() > 0)
            {
                List<string> list = new List<string>();
                foreach (var value in raidModeValues)
                {
                    if (Enum.IsDefined(typeof(RAIDMode), value))
                    {
                        list.Add(((RAIDMode)value).ToString());
                    }
                }

                if (list.Count > 0)
                {
                    // Joins in input order. It is reached only with at least one item, which
                    // Aggregate without a seed requires.
                    raidMode = list.Aggregate((current, next) => current + "," + next);
                }
            }

            Logger.Info("TelemetryUtils.GetRaidMode get the raid mode string: " + raidMode);
            return raidMode;
        }

        /// <summary>
        /// Blank main SOS version is reported as "NA".
        /// </summary>
        public string GetSOSVersion()
        {
            string version = OSUtilities.GetMainSOSVersion();
            if (string.IsNullOrWhiteSpace(version))
            {
                version = "NA";
            }
            return version;
        }

        /// <summary>
        /// Reads the version of the assembly that defines TelemetryUtils. If that throws, it falls
        /// back to the executing assembly's version.
        /// </summary>
        public string GetRunningVersion()
        {
            string version = string.Empty;
            try
            {
                version = typeof(TelemetryUtils).Assembly.GetName().Version.ToString();
            }
            catch (Exception)
            {
                version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            return version;
        }

        /// <summary>
        /// Reads buildinfo.txt in the given folder and keeps the text between the first and any
        /// second colon of each line. Every such line overwrites the last, so the final line
        /// containing a colon wins: "Name: X" then "Version: 1.2.3" yields "1.2.3". Returns "NA"
        /// when the file is missing or no line has a colon.
        /// </summary>
        public string ParseBuildInfo(string buildinfoFolder)
        {
            string version = "NA";
            string buildinfoFile = Path.Combine(buildinfoFolder, "buildinfo.txt");

            if (!File.Exists(buildinfoFile))
                return version;

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(buildinfoFile, System.Text.Encoding.Default);
                string line;
                while ((line = sr.ReadLine()) != null)
                {              
                    string[] strTmp = line.Split(new[] { ':' });

                    if (strTmp != null && strTmp.Length > 1)
                    {
                        version = strTmp[1].Trim();
                        Logger.Info("TelemetryUtils.ParseBuildInfo():" + buildinfoFolder + " version extracting from buildinfo.txt is " + version);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error("TelemetryUtils.ParseBuildInfo():when retrieving SOS version from " + buildinfoFile + " exception:" + ex);
            }
            finally
            {
                // Closing in finally releases the file even when reading throws; the version found
                // so far is still returned.
                if (sr != null)
                    sr.Close();
            }
            return version;
        }
        /// <summary>
        /// Looks up the installed version by app name and publisher, then by app name alone.
        /// Returns "NA" when both lookups come back blank, so callers never get an empty string
        /// from here.
        /// </summary>
        public string GetAppVersion(string appName)
        {
            string version = Utils.RetrieveProgVersion(appName, MainOSContents.Publisher);
            if (string.IsNullOrWhiteSpace(version))
            {
                version = SystemInfo.GetAppVersion(appName);
                if (string.IsNullOrWhiteSpace(version))
                {
                    version = "NA";
                }
            }
            return version;
        }

        /// <summary>
        /// When the installed-program lookup gives "NA", the agent version is read from
        /// buildinfo.txt in the agent installer folder, moved onto the main-OS partition.
        /// </summary>
        public string GetAgentVersion()
        {
            string AGENT_APP_NAME = MainOSContents.WinServiceAppName;
            string version = GetAppVersion(AGENT_APP_NAME);
            //check from the build info file. 
            if (string.IsNullOrWhiteSpace(version) || "NA".Equals(version))
            {
                string buildinfoFolder = GetMainOSAPPInstallFolder(ProgramsInfo.AgentRemediationInstallerPath);
                version = ParseBuildInfo(buildinfoFolder);
                Logger.Info("TelemetryUtils.GetPluginVersion(): retry from " + buildinfoFolder + " version=" + version);
            }

            return version;
        }

        /// <summary>
        /// Same fallback as GetAgentVersion, using the update plugin's name and installer folder.
        /// </summary>
        public string GetPluginVersion()
        {
            string PLUGIN_APP_NAME = MainOSContents.SAUpdatePluginName;
            string version = GetAppVersion(PLUGIN_APP_NAME);

            Logger.Info("TelemetryUtils.GetPluginVersion(): version=" + version);

            //check from the build info file. 
            if (string.IsNullOrWhiteSpace(version) || "NA".Equals(version))
            {
                string buildinfoFolder = GetMainOSAPPInstallFolder(ProgramsInfo.PluginRemediationInstallerPath);
                version = ParseBuildInfo(buildinfoFolder);
                Logger.Info("TelemetryUtils.GetPluginVersion(): retry from " + buildinfoFolder + " version=" + version);
            }

            return version;
        }

        /// <summary>
        /// Strips the path's root and joins the remainder to the main-OS partition letter, so
        /// X:\A\B is looked up as A\B on that partition.
        /// </summary>
        private string GetMainOSAPPInstallFolder(string folder)
        {
            string mainos_Letter = OSUtilities.GetMainOSPartitionLetter();
            string pathRoot = Path.GetPathRoot(folder);
            string folderTmp = folder.Replace(pathRoot, "");
            return Path.Combine(mainos_Letter, folderTmp);
        }

        /// <summary>
        /// Reads the session ID under the sossession mnemonic. For PostOSRI, the shared session
        /// manager is first pointed at the PostOSRI folder under common application data and called
        /// with true. That path stays set on the singleton for later callers. Other apps are called
        /// with false. A blank result becomes "NA".
        /// </summary>
        public string GetAppsessionId(AppEnum appEnum)
        {
            string appsessionId = string.Empty;
            string SOS_SESSION_MMENOMIC = AppSessionMnemonicNames.sossession.ToString();
            if (appEnum == AppEnum.PostOSRI)
            {
                // Path.Combine adds no trailing separator, so the backslash is appended by hand.
                Singleton<AppSessionManager>.Instance.CurrentSessionFileFullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"SARemediation\Torritix\PostOSRI") + "\\";
                appsessionId = Singleton<AppSessionManager>.Instance.GetApplicationSessionId(SOS_SESSION_MMENOMIC, true);
            }
            else
            {
                appsessionId = Singleton<AppSessionManager>.Instance.GetApplicationSessionId(SOS_SESSION_MMENOMIC, false);
            }

            if (string.IsNullOrEmpty(appsessionId))
            {
                appsessionId = "NA"; //don't set empty value
            }

            return appsessionId;
        }

        /// <summary>
        /// Missing when the boot WIM is unavailable. Good when sos.wim is found. Mountable when it
        /// is found neither on the labeled drive nor under the mount tried next. Once the status is
        /// set to Good, an exception is logged and leaves it at Good.
        /// </summary>
        public string GetDellsupportStatus()
        {
            PartitionStatus dellsupportStatus = PartitionStatus.Missing;
             bool isSOSBootAvailable = PartitionHelper.IsSOSBootWimAvaialable();
            Logger.Info(string.Format("TelemetryUtils.CheckDellsupportStatus(): isSOSBootAvailable={0}", isSOSBootAvailable));
            if (isSOSBootAvailable)
            {
                try
                {
                    dellsupportStatus = PartitionStatus.Good;
                    // The drive caption for the partition's volume label is tried first.
                    string dellsupportPath = Path.Combine(SymlnkBroker.GetDriveCaptionByLabel("DELLSUPPORT"), @"sources\sos.wim");
                    if (!File.Exists(dellsupportPath))
                    {
                        Logger.Info(string.Format("TelemetryUtils.GetDellsupportStatus(): {0} not found", dellsupportPath));
                        // When _mountDsp does not exist, a separate temporary folder is mounted
                        // for the check, so the shared mount point is left untouched.
                        if (!Directory.Exists(_mountDsp))
                        {
                            string tempMountDsp = Path.Combine(MainOSContents.ExcaliburDataFolder, "dellsupportTemp");
                            bool isSucess = PartitionHelper.TryMountPartition(PartitionHelper.CompID.TORRITIX_SUPPORT, tempMountDsp);
                            Logger.Info(string.Format("TelemetryUtils.CheckWreStatus().TryMount(): tryMount={0} ret={1}", tempMountDsp, isSucess));
                            if (!isSucess)
                                dellsupportStatus = PartitionStatus.Mountable;
                            else
                            {
                                dellsupportPath = Path.Combine(tempMountDsp, @"sources\sos.wim");
                                if (!File.Exists(dellsupportPath))
                                    dellsupportStatus = PartitionStatus.Mountable;
                            }
                            // The unmount is attempted whether or not the mount succeeded.
                            isSucess = PartitionHelper.TryUnmountPartition(PartitionHelper.CompID.TORRITIX_SUPPORT, tempMountDsp);
                        }
                        else
                        {
                            // The partition is already mounted there, so sos.wim is looked for there.
                            dellsupportPath = Path.Combine(_mountDsp, @"sources\sos.wim");
                            if (!File.Exists(dellsupportPath))
                                dellsupportStatus = PartitionStatus.Mountable;
                        }
                        Logger.Info(string.Format("TelemetryUtils.GetDellsupportStatus(): Retry {0} not found", dellsupportPath));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(string.Format("TelemetryUtils.GetDellsupportStatus():Exception {0}", ex.Message));
                }
            }
            return dellsupportStatus.ToString();
        }

        /// <summary>
        /// Missing when no volume has the WINRETOOLS label. Mountable when the volume cannot be
        /// mounted or winre.wim is absent. Good when the file is there. A drive caption is used if
        /// one exists; otherwise the volume is mounted under the data folder.
        /// </summary>
        public string GetWreStatus()
        {
            Logger.Info(string.Format("TelemetryUtils.GetWreStatus()"));
            string wreMountPoint = string.Empty;
            PartitionStatus wreStatus = PartitionStatus.Missing;
            bool isSuccess = false;

            try
            {
                ManagementObject winreManagement = PartitionHelper.find_by_label("WINRETOOLS");
                if (winreManagement == null)
                    return wreStatus.ToString();//NO WINRE

                wreMountPoint = SymlnkBroker.GetDriveCaptionByLabel("WINRETOOLS");
                Logger.Info("TelemetryUtils.GetWreStatus(): GetDriveCaptionByLabel result=" + wreMountPoint);
                if (string.IsNullOrWhiteSpace(wreMountPoint))
                {
                    //try to mount the winre
                    wreMountPoint = Path.Combine(MainOSContents.ExcaliburDataFolder, "winre");
                    isSuccess = PartitionHelper.TryMountWREPartion(wreMountPoint);
                    Logger.Info(string.Format("TelemetryUtils.CheckWreStatus().TryMount(): tryMount={0} ret={1}", wreMountPoint, isSuccess));
                    // Returning here still runs finally, but isSuccess is false there, so no
                    // unmount is tried.
                    if (!isSuccess)
                        return PartitionStatus.Mountable.ToString();
                }

                string winrePath = Path.Combine(wreMountPoint, @"recovery\windowsre\winre.wim");
                if (!File.Exists(winrePath))
                {
                    Logger.Info(string.Format("{0} not found", winrePath));
                    wreStatus = PartitionStatus.Mountable;
                }
                else
                {
                    wreStatus = PartitionStatus.Good; //WINRE AVAILABLE
                }
            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("TelemetryUtils.GetWreStatus: Exception on checking WINRE partition: {0}", ex.Message));
            }
            finally
            {
                // Only a mount made by this method is undone; a volume that already had a drive
                // caption is left as it was.
                if (isSuccess)
                {
                    isSuccess = PartitionHelper.TryUnmountPartition(PartitionHelper.CompID.WINRE, wreMountPoint);
                }
                Logger.Info(string.Format("TelemetryUtils.GetWreStatus(): {0}, wreMP={1}", wreStatus, wreMountPoint));
            }
            return wreStatus.ToString();
        }

        /// <summary>
        /// Good when a volume labeled Image exists, otherwise Missing, which is also the result on
        /// exception.
        /// </summary>
        public string GetImagePartitionStatus()
        {
            Logger.Info(string.Format("TelemetryUtils.GetImagePartitionStatus(): Start"));
            PartitionStatus imageStatus = PartitionStatus.Missing;
            try
            {
                ManagementObject managementImg = PartitionHelper.find_by_label("Image");
                if (managementImg != null)
                {
                    imageStatus = PartitionStatus.Good;
                }
                Logger.Info("TelemetryUtils.GetImagePartitionStatus : result=" + imageStatus.ToString());
            }
            catch(Exception e)
            {
                Logger.Error(string.Format("TelemetryUtils.GetImagePartitionStatus :Exception on checking image partition: {0}", e.Message));
            }
            return imageStatus.ToString();
        }

        public bool GetBiosCapablility()
        {
            return UpdateChecker.isExcaliburCapableBIOS();
        }

        public bool IsSOSEnabled()
        {
            return DiagDriverBridge.Instance.IsSosEnabled();
        }

        /// <summary>
        /// Both log app values map to audit. Any app without a case gets an empty string, not a
        /// placeholder.
        /// </summary>
        public string GetSenderName(AppEnum appEnum)
        {
            string senderType = string.Empty;
            switch (appEnum)
            {
                case AppEnum.Sos:
                    senderType = SenderEnum.sos.ToString();
                    break;
                case AppEnum.Agents:
                    senderType = SenderEnum.agent.ToString();
                    break;
                case AppEnum.SOSAgentLog:
                case AppEnum.SOSGAAuditLog:
                    senderType = SenderEnum.audit.ToString();
                    break;
                default:
                    break;
            }
            return senderType;
        }
        #endregion

        #region destruct
        /// <summary>
        /// An instance that was never disposed still tries to unmount the support partition when
        /// collected.
        /// </summary>
        ~TelemetryUtils()
        {
            Dispose();
        }

        //form utility SOS use
        public void StopFromUtility()
        {
            // Saves the mailbox with both flags set, disposes it and clears the field, so a second
            // call does nothing.
            if (_mailbox != null)
            {
                _mailbox.Save(true, true);
                _mailbox.Dispose();
                _mailbox = null;
            }
        }

        public void Dispose()
        {
            // Unmounts only when the mount folder exists. The mailbox is left to StopFromUtility.
            if (Directory.Exists(_mountDsp))
            {
                PartitionHelper.TryUnmountPartition(PartitionHelper.CompID.TORRITIX_SUPPORT, _mountDsp);
            }
        }
        #endregion
        #endregion//notifyLogService
    }
}
