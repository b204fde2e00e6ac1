/*
 * Pins down the rules the jobs depend on. These are how BIOS records become events and how the
 * Windows edition, RAID mode, build version, partition states, sender name and app session id are
 * derived. They also cover which defaults fill empty record lines and how hand-set shared fields
 * are kept. Pure helpers are called directly on the TelemetryUtils singleton. The rest run inside
 * a TestMachine whose sample description is edited first, so each case differs from the sample by
 * one change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SOSDataContract.CommonEvent;
using TelemetryWrapper.CoreData;
using TorritixExcaliburShare;
using utilities;
using Xunit;
using static SOSDataContract.Tests.TestMachine;

namespace SOSDataContract.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Pairs the arguments as key, value, key, value in the given order. An odd trailing
        /// argument is dropped, since 5 strings give 5 / 2 = 2 pairs.
        /// </summary>
        private static List<KeyValuePair<string, string>> Record(params string[] keysAndValues)
        {
            return Enumerable.Range(0, keysAndValues.Length / 2).Select(i => new KeyValuePair<string, string>(keysAndValues[2 * i], keysAndValues[2 * i + 1])).ToList();
        }

        [Fact]
        public void BIOSiQEvent_ReadsTypeTriadAndDistinctFlag()
        {
            // An action record is expected to become an EventData event whose Name is NA. Its
            // MultiTriad joins the name with spaces removed to each of OldVal and NewVal and to
            // each value, with every part ending in a backslash.
            var action = new BIOSiQEvent(Record("EventType", "action", "Time Stamp", "08:15", "Name", "Secure Boot", "OldVal", "Off", "NewVal", "On", "Cat", "Info"));
            Assert.Equal(EventTypeEnum.EventData, action.EventType);
            Assert.Equal(@"SecureBoot_OldVal\Off\SecureBoot_NewVal\On\", action.MultiTriad);
            Assert.Equal("NA", action.Name);

            // A status record keeps its Name and has no triad, so MultiTriad is NA.
            var status = new BIOSiQEvent(Record("EventType", "Status", "Time Stamp", "09:40", "Name", "Secure Boot", "NewVal", "On", "Cat", "Info"));
            Assert.Equal(EventTypeEnum.StatusEvent, status.EventType);
            Assert.Equal("NA", status.MultiTriad);
            Assert.Equal("Secure Boot", status.Name);

            // FlagDistinct must ignore the time stamp but change with the category. It must also
            // change with an action's old and new values, as the swapped Off/On record shows.
            Func<string, string, string> flag = (time, cat) => new BIOSiQEvent(Record("EventType", "Status", "Time Stamp", time, "Cat", cat)).FlagDistinct;
            Assert.Equal(flag("08:15", "Info"), flag("09:40", "Info"));
            Assert.NotEqual(flag("08:15", "Info"), flag("08:15", "Alert"));
            Assert.NotEqual(action.FlagDistinct, new BIOSiQEvent(Record("EventType", "action", "Time Stamp", "08:15", "Name", "Secure Boot", "OldVal", "On", "NewVal", "Off", "Cat", "Info")).FlagDistinct);
        }

        /// <summary>
        /// The cases follow the order in which the checks decide. A product name with China wins
        /// over the Professional edition id. A Windows 10 S name maps to home when the edition id
        /// is Core and to S when it is Cloud. An edition no rule matches gives OTHER.
        /// </summary>
        [Theory]
        [InlineData("Windows 10 Home China", "Professional", "WIN10_HOME_CHS")]
        [InlineData("Windows 10 Pro", "Professional", "WIN10_PRO")]
        [InlineData("Windows 10 Home", "Core", "WIN10_HOME")]
        [InlineData("Windows 10 Enterprise", "EnterpriseS", "WIN10_ENTERPRISE")]
        [InlineData("Windows 10 S", "Core", "WIN10_HOME")]
        [InlineData("Windows 10 S", "Cloud", "WIN10_S")]
        [InlineData("Windows 10 Education", "Education", "OTHER")]
        public void GetWinEdition_ChecksProductNameAndEditionInOrder(string productName, string editionID, string expected)
        {
            Assert.Equal(expected, Telemetry.GetWinEdition(new HardwareInfo.SystemVersion { ProductName = productName, EditionID = editionID }));
        }

        /// <summary>
        /// Known values are named and joined with commas in list order. A lone 9 or an empty list
        /// gives Unknown, and a 9 next to known values is left out.
        /// </summary>
        [Theory]
        [InlineData("1,255,9", "RAID0,Other")]
        [InlineData("9", "Unknown")]
        [InlineData("", "Unknown")]
        public void GetRaidMode_NamesDefinedValues(string values, string expected)
        {
            // RemoveEmptyEntries turns the empty case into a RaidModes element with no children
            // rather than one child with an empty value.
            using (new TestMachine(m => m.Root.Element("RaidModes").ReplaceNodes(values.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => new XElement("RaidMode", new XAttribute("Value", v))))))
            {
                Assert.Equal(expected, Telemetry.GetRaidMode());
            }
        }

        [Fact]
        public void ParseBuildInfo_TakesLastLineWithColon()
        {
            // A private temporary folder, removed in the finally block whatever the asserts do.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Assert.Equal("NA", Telemetry.ParseBuildInfo(folder));
                File.WriteAllLines(Path.Combine(folder, "buildinfo.txt"), new[] { "no version here" });
                Assert.Equal("NA", Telemetry.ParseBuildInfo(folder));
                File.WriteAllLines(Path.Combine(folder, "buildinfo.txt"), new[] { "Product: SOS", "Version: 5.5.0.9 ", "built today" });
                Assert.Equal("5.5.0.9", Telemetry.ParseBuildInfo(folder));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Each case is a status getter, an edit to the sample machine, and the status expected
        /// after that edit.
        /// </summary>
        public static IEnumerable<object[]> PartitionCases()
        {
            Func<TelemetryUtils, string> wre = u => u.GetWreStatus(), support = u => u.GetDellsupportStatus(), image = u => u.GetImagePartitionStatus();
            Func<string, Action<TestMachine>> removeVolume = label => m => m.Root.Element("Volumes").Elements().Single(v => (string)v.Attribute("Label") == label).Remove();
            Action<TestMachine> none = m => { };
            // Removes the WINRETOOLS drive path and its winre.wim; the volume still exists, so the
            // status is expected to drop to Mountable rather than Missing.
            Action<TestMachine> wreWithoutWim = m =>
            {
                m.Root.Element("Volumes").Elements().Single(v => (string)v.Attribute("Label") == "WINRETOOLS").Attribute("DrivePath").Remove();
                File.Delete(Path.Combine(m.Folder, "volumes/WINRETOOLS/recovery/windowsre/winre.wim"));
            };
            // Strips every attribute except Label from WINRETOOLS, which is also expected to give
            // Mountable.
            Action<TestMachine> wreUnmountable = m => m.Root.Element("Volumes").Elements().Single(v => (string)v.Attribute("Label") == "WINRETOOLS").Attributes().Where(a => a.Name != "Label").Remove();
            Action<TestMachine> supportWithoutWim = m => File.Delete(Path.Combine(m.Folder, "volumes/DELLSUPPORT/sources/sos.wim"));
            // Marking the boot image unavailable is expected to make the support partition Missing
            // even though its volume remains.
            Action<TestMachine> noSosBoot = m => m.Root.Element("Sos").SetAttributeValue("BootWimAvailable", "false");
            return new[]
            {
                new object[] { wre, none, "Good" },
                new object[] { wre, wreWithoutWim, "Mountable" },
                new object[] { wre, wreUnmountable, "Mountable" },
                new object[] { wre, removeVolume("WINRETOOLS"), "Missing" },
                new object[] { support, none, "Good" },
                new object[] { support, supportWithoutWim, "Mountable" },
                new object[] { support, noSosBoot, "Missing" },
                new object[] { image, none, "Good" },
                new object[] { image, removeVolume("Image"), "Missing" },
            };
        }

        [Theory]
        [MemberData(nameof(PartitionCases))]
        public void PartitionStatus_FollowsMachine(Func<TelemetryUtils, string> status, Action<TestMachine> edit, string expected)
        {
            // The edit runs inside the TestMachine constructor before machine.xml is saved, so the
            // status getter sees the edited description.
            using (new TestMachine(edit))
            {
                Assert.Equal(expected, status(Telemetry));
            }
        }

        [Fact]
        public void RecordFiles_EmptyLinesGiveDefaults()
        {
            using (var machine = new TestMachine())
            {
                // Empty lines fall back to defaults: unknown version and NA error code, while the
                // download count 3 passes through. The manifest record gives MISSING and NA.
                // posted[0] and posted[1] rely on file names sorting in posting order.
                machine.WriteProductFile(MainOSContents.LocalMultiUpdateTxt, "", "", "3");
                machine.WriteProductFile(MainOSContents.LocalUpdateFailedTxt, "", "");

                Telemetry.PostTooManyUpdatesEvent();
                TelemetryUtils.ManifestUpdateFailed();

                var posted = machine.PostedEvents();
                Assert.Equal(new[] { "unknown", "NA", "3" }, new[] { "Version", "ErrCode", "DownloadCount" }.Select(n => Field(posted[0], n)));
                Assert.Equal(new[] { "MISSING", "NA" }, new[] { "DUVer", "ManifestURL" }.Select(n => Field(posted[1], n)));
            }
        }

        /// <summary>
        /// Both audit apps share one sender name, and SOS_SERVICE has none, giving an empty string.
        /// </summary>
        [Theory]
        [InlineData(AppEnum.Sos, "sos")]
        [InlineData(AppEnum.Agents, "agent")]
        [InlineData(AppEnum.SOSAgentLog, "audit")]
        [InlineData(AppEnum.SOSGAAuditLog, "audit")]
        [InlineData(AppEnum.SOS_SERVICE, "")]
        public void GetSenderName_FollowsApp(AppEnum app, string expected)
        {
            Assert.Equal(expected, Telemetry.GetSenderName(app));
        }

        [Fact]
        public void GetAppsessionId_ReadsAppsSessionFolder()
        {
            using (var machine = new TestMachine())
            {
                // Without a session file the id is NA. After one is written under the common
                // application data folder for PostOSRI, only that app reads it, and Agents still
                // gets NA.
                Assert.Equal("NA", Telemetry.GetAppsessionId(AppEnum.PostOSRI));
                machine.WriteProductFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SARemediation", "Torritix", "PostOSRI", "sossession"), "P-9");

                Assert.Equal("P-9", Telemetry.GetAppsessionId(AppEnum.PostOSRI));
                Assert.Equal("NA", Telemetry.GetAppsessionId(AppEnum.Agents));
            }
        }

        [Fact]
        public void SharedField_SetByHandSurvivesPostingButNADoesNot()
        {
            using (var machine = new TestMachine())
            {
                // A value set by hand is posted as it is, while NA is replaced by the value
                // fetched from the machine file, 5.5.0.2300.
                new OTPEvent { SOSVersion = "9.9.9.9" }.PostEvent();
                new OTPEvent { SOSVersion = "NA" }.PostEvent();

                Assert.Equal(new[] { "9.9.9.9", "5.5.0.2300" }, machine.PostedEvents().Select(e => Field(e, "SOSVersion")));
            }
        }
    }
}
