/*
 * Runs each public job of the telemetry library against a fresh TestMachine and checks what the
 * job leaves behind. That means the event files in the machine's event folder, which PostedEvents
 * reads back in file-name order, and record files that must be gone afterwards. Inputs are written
 * with WriteProductFile at one value per line, so the order of the lines decides which field each
 * value becomes. Every test disposes its machine, which disposes the shared TelemetryUtils
 * singleton and deletes the files the test wrote. Tests run one at a time, as the assembly
 * attribute requires, because this state is process-wide.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using SOSDataContract.CommonEvent;
using TelemetryWrapper;
using TelemetryWrapper.CoreData;
using TorritixExcaliburShare;
using Xunit;
using static SOSDataContract.Tests.TestMachine;

namespace SOSDataContract.Tests
{
    /// <summary>
    /// One test per job the library does for its callers.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void PostOTP_QueuesOtpEventWithSuccess()
        {
            using (var machine = new TestMachine())
            {
                Telemetry.PostOTP();

                // Single fails the test when zero events or several appear, so a duplicate post
                // also counts as a failure.
                XElement otp = machine.PostedEvents().Single();
                Assert.Equal("OTP", (string)otp.Attribute("EventName"));
                Assert.Equal("SUCCESS", (string)otp.Attribute("SoftwareEventType"));
                // AgentVersion is the one field the test expects to be flagged as a status field;
                // the other fields of the OTP event are not checked.
                XElement agentVersion = otp.Elements("Field").Single(f => (string)f.Attribute("Name") == "AgentVersion");
                Assert.Equal("true", (string)agentVersion.Attribute("IsStatusEvent"));
            }
        }

        [Fact]
        public void PostTooManyUpdatesEvent_ReportsAndDeletesRecordFile()
        {
            using (var machine = new TestMachine())
            {
                // Three lines in order: version, error code and download count. The asserts below
                // expect them as Version, ErrCode and DownloadCount, and expect the file to be
                // deleted after posting.
                machine.WriteProductFile(MainOSContents.LocalMultiUpdateTxt, "Plugin 5.5.0.120", "MACHINE-7", "4");

                Telemetry.PostTooManyUpdatesEvent();

                XElement posted = machine.PostedEvents().Single();
                Assert.Equal("ERR_UPDATE_TOO_MANY_ATTEMPTS", (string)posted.Attribute("EventName"));
                Assert.Equal("Plugin 5.5.0.120", Field(posted, "Version"));
                Assert.Equal("MACHINE-7", Field(posted, "ErrCode"));
                Assert.Equal("4", Field(posted, "DownloadCount"));
                Assert.False(File.Exists(MainOSContents.LocalMultiUpdateTxt));
            }
        }

        [Fact]
        public void PostDeployerStatusEvent_ReportsStatusAndDeletesFileEvenWhenUnreadable()
        {
            using (var machine = new TestMachine())
            {
                machine.WriteProductFile(MainOSContents.LocalDeployerStatusXml, "<UpdateResultStatus><WinAppStatus>Success</WinAppStatus><WinreStatus>Failed</WinreStatus><SosStatus>Canceled</SosStatus></UpdateResultStatus>");
                Telemetry.PostDeployerStatusEvent();

                XElement posted = machine.PostedEvents().Single();
                Assert.Equal("SYSTEM_UPDATE_STATUS", (string)posted.Attribute("EventName"));
                // Each child of UpdateResultStatus feeds one field: WinAppStatus goes to
                // WinResult, WinreStatus to WreResult and SosStatus to SosResult, compared in that
                // order.
                Assert.Equal(new[] { "Success", "Failed", "Canceled" }, new[] { "WinResult", "WreResult", "SosResult" }.Select(n => Field(posted, n)));
                Assert.False(File.Exists(MainOSContents.LocalDeployerStatusXml));

                // A second run with text that is not XML must post nothing new, yet the file must
                // still be removed.
                machine.WriteProductFile(MainOSContents.LocalDeployerStatusXml, "not a status");
                Telemetry.PostDeployerStatusEvent();

                Assert.Single(machine.PostedEvents());
                Assert.False(File.Exists(MainOSContents.LocalDeployerStatusXml));
            }
        }

        [Fact]
        public void DoOSRepairCheck_ReportsNewSucceededRepairOnce()
        {
            using (var machine = new TestMachine())
            {
                // The repair history sits in the main OS telemetry folder, outside the temporary
                // machine, so earlier runs may have left entries there. Counting them first lets
                // the assert skip to the entry this test adds, and the file is deleted afterwards
                // only when this test created it.
                string history = Path.Combine(TelemetryPathInfo.LocalTelemetryFolderInMainOS, "OS_repair_history.xml");
                bool existed = File.Exists(history);
                int entries = existed ? XElement.Load(history).Elements("Event").Count() : 0;

                // Two checks in a row, each followed by StopFromUtility. Exactly one
                // OSREPAIR_COMPLETE event is expected, so the second check must not report the
                // same passed repair again.
                Telemetry.DoOSRepairCheck();
                Telemetry.StopFromUtility();
                Telemetry.DoOSRepairCheck();
                Telemetry.StopFromUtility();

                Assert.Equal("OSREPAIR_COMPLETE", (string)machine.PostedEvents().Single().Attribute("EventName"));
                Assert.Equal("RepairResult=Passed", XElement.Load(history).Elements("Event").Skip(entries).Single().Value);
                // The test expects the passed repair's session id to be stored in the Mailbox
                // element of the machine file.
                Assert.Equal("7", (string)XElement.Load(Path.Combine(machine.Folder, "machine.xml")).Element("Mailbox").Attribute("LastPassedRepairSessionID"));
                if (!existed)
                {
                    File.Delete(history);
                }
            }
        }

        [Fact]
        public void ManifestUpdateFailed_ReportsMissingManifests()
        {
            using (var machine = new TestMachine())
            {
                // Two lines: the updater version, then the manifest address; they become DUVer and
                // ManifestURL.
                machine.WriteProductFile(MainOSContents.LocalUpdateFailedTxt, "4.4.0.1122", "https://updates.example/manifest.xml");

                TelemetryUtils.ManifestUpdateFailed();

                XElement posted = machine.PostedEvents().Single();
                Assert.Equal("ERR_UPDATE_MISSING_MANIFESTS", (string)posted.Attribute("EventName"));
                Assert.Equal("4.4.0.1122", Field(posted, "DUVer"));
                Assert.Equal("https://updates.example/manifest.xml", Field(posted, "ManifestURL"));
                Assert.False(File.Exists(MainOSContents.LocalUpdateFailedTxt));
            }
        }

        [Fact]
        public void GetEventPath_MergesQueuedEventsIntoMountedSupportPartition()
        {
            using (var machine = new TestMachine())
            {
                machine.WriteProductFile(Path.Combine(TelemetryPathInfo.TelemetryFolderInMainOS, "queued.xml"), "<Event />");

                // With the support volume present in the sample, GetEventPath is expected to
                // return the support telemetry folder under the data folder. It must also move the
                // queued file onto the mounted volume, leaving the main OS folder empty.
                string eventPath = Telemetry.GetEventPath();

                Assert.Equal(Path.Combine(MainOSContents.ExcaliburDataFolder, "dellsupport", "telemetry"), eventPath);
                Assert.True(File.Exists(Path.Combine(machine.Folder, "volumes", "DELLSUPPORT", "telemetry", "queued.xml")));
                Assert.Empty(Directory.GetFiles(TelemetryPathInfo.TelemetryFolderInMainOS));
            }
            // Removing the first listed volume from the sample leaves no support folder, and the
            // path falls back to the main OS telemetry folder.
            using (new TestMachine(m => m.Root.Element("Volumes").Elements().First().Remove()))
            {
                Assert.Equal(TelemetryPathInfo.TelemetryFolderInMainOS, Telemetry.GetEventPath());
            }
        }

        [Fact]
        public void PostEvent_CarriesSharedFieldsFromMachine()
        {
            using (var machine = new TestMachine(m => m.Root.Element("Sos").SetAttributeValue("Version", "6.1.0.7")))
            {
                machine.WriteProductFile(Path.Combine(MainOSContents.ExcaliburDataFolder, "appsession", "sossession"), "S-42");
                // Switching from the Agents default set by TestMachine to Sos selects the sos
                // session file and the sender name sos.
                TelemetryService.Instance.CurrentApp = AppEnum.Sos;

                new OTPEvent().PostEvent();

                XElement posted = machine.PostedEvents().Single();
                var shared = new[] { "SOSVersion", "AgentVersion", "PluginVersion", "AppSessionID", "Sosstatus", "Wrestatus", "Imagestatus", "IsSOSSupportedByBIOS", "IsSOSEnabled", "Sender" };
                // Apart from the edited SOS version and the session id, the expected values come
                // from the sample machine file. TestMachine reset the shared fields to NA, so all
                // of them are fetched afresh for this post.
                Assert.Equal(new[] { "6.1.0.7", "5.5.0.2301", "5.5.0.120", "S-42", "Good", "Good", "Good", "True", "True", "sos" }, shared.Select(n => Field(posted, n)));
            }
        }

        [Fact]
        public void DirectSendEvent_ReachesTelemetryWebService()
        {
            using (var machine = new TestMachine())
            {
                // Binding to port 0 lets the system pick a free loopback port. The listener is
                // stopped at once, so the URL points at a port with nothing listening and the
                // first direct send is expected to fail.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                TelemetryService.Instance.WebServiceEndPoint = url;
                var uninstall = new AgentOperation(AppOperationBaseEvent.Operation.Uninstall);
                Assert.False(uninstall.DirectSendEvent());

                string received = Path.Combine(machine.Folder, "received");
                // The receiver runs on a background thread so it cannot keep the test process
                // alive, and it writes each event it gets into the received folder.
                new Thread(() => TelemetryReceiver.Program.Main(new[] { url, received })) { IsBackground = true }.Start();
                bool sent = false;
                // Polls up to 50 times at 100 ms, about five seconds, because the receiver needs
                // time to start listening; the loop ends at the first send that returns true.
                for (int i = 0; i < 50 && !sent; i++)
                {
                    Thread.Sleep(100);
                    sent = uninstall.DirectSendEvent();
                }

                Assert.True(sent);
                Assert.Equal("APP_UNINSTALL", (string)XElement.Load(Directory.GetFiles(received).Single()).Attribute("EventName"));
            }
        }

        [Fact]
        public void PostEvent_QueuesCallerBuiltUninstallEvent()
        {
            using (var machine = new TestMachine())
            {
                // The event lands in the event folder, and for an uninstall the test expects event
                // type SERVICING and app_name AGENT.
                new AgentOperation(AppOperationBaseEvent.Operation.Uninstall).PostEvent();

                XElement posted = machine.PostedEvents().Single();
                Assert.Equal("APP_UNINSTALL", (string)posted.Attribute("EventName"));
                Assert.Equal("SERVICING", (string)posted.Attribute("EventType"));
                Assert.Equal("AGENT", Field(posted, "app_name"));
            }
        }

        [Fact]
        public void Startup_PostsBIOSiQEventPerRecord()
        {
            using (var machine = new TestMachine())
            {
                // Startup posts one event per BIOS record in the sample. PostedEvents sorts by
                // file name, so the expected order assumes file names follow posting order.
                MakeEventAndCallPostEventForBIOSiQ.Startup();

                var posted = machine.PostedEvents();
                Assert.Equal(new[] { "BIOS_SETTING_CHANGE", "BOOT_TIMING" }, posted.Select(e => (string)e.Attribute("EventName")));
                Assert.Equal("4210", Field(posted[1], "ReadyToBoot"));
            }
        }
    }
}
