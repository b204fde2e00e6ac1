using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SOSDataContract;
using SOSDataContract.CommonEvent;
using TelemetryWrapper;
using TelemetryWrapper.CoreData;
using TorritixExcaliburShare;
using utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOSDataContract.Tests
{
    /// <summary>
    /// Writes a machine description (the sample, edited) with its volume content in a temporary
    /// folder, points the stand-ins and the service's event folder at it, and removes what the test
    /// left in the product's folders.
    /// </summary>
    public sealed class TestMachine : IDisposable
    {
        private static readonly string CommonData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        private readonly List<string> _productFiles = new List<string>();
        private readonly string[] _createdRoots = new[] { "Torritix", "SARemediation" }.Select(r => Path.Combine(CommonData, r)).Where(r => !Directory.Exists(r)).ToArray();

        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "sos-test-" + Guid.NewGuid().ToString("N"));

        public XElement Root { get; }

        public string Events => Path.Combine(Folder, "events");

        public static TelemetryUtils Telemetry => Singleton<TelemetryUtils>.Instance;

        public TestMachine(Action<TestMachine> edit = null)
        {
            foreach (string wim in new[] { "volumes/DELLSUPPORT/sources/sos.wim", "volumes/WINRETOOLS/recovery/windowsre/winre.wim" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Folder, wim)));
                File.WriteAllText(Path.Combine(Folder, wim), "image");
            }
            XDocument machine = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.xml"));
            Root = machine.Root;
            edit?.Invoke(this);
            machine.Save(Path.Combine(Folder, "machine.xml"));
            Environment.SetEnvironmentVariable("SOS_MACHINE_FILE", Path.Combine(Folder, "machine.xml"));

            Directory.CreateDirectory(MainOSContents.ExcaliburDataFolder);
            TelemetryService.Instance.EventFolder = Events;
            TelemetryService.Instance.CurrentApp = AppEnum.Agents;
            // The shared fields live on across events; "NA" makes the next post fetch them again.
            new OTPEvent { SOSVersion = "NA", AgentVersion = "NA", PluginVersion = "NA", AppSessionID = "NA", Sosstatus = "NA", Wrestatus = "NA", Imagestatus = "NA", SOSInvocationType = "NA", Sender = "NA" };
        }

        /// <summary>
        /// Writes a file of the product's (a record or session file), removed again at the end.
        /// </summary>
        public void WriteProductFile(string path, params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
            _productFiles.Add(path);
        }

        public List<XElement> PostedEvents()
        {
            return Directory.Exists(Events) ? Directory.GetFiles(Events).OrderBy(f => f).Select(f => XElement.Load(f)).ToList() : new List<XElement>();
        }

        public static string Field(XElement posted, string name)
        {
            return posted.Elements("Field").Single(f => (string)f.Attribute("Name") == name).Value;
        }

        public void Dispose()
        {
            Telemetry.Dispose();
            _productFiles.ForEach(File.Delete);
            foreach (string root in _createdRoots.Where(Directory.Exists))
            {
                Directory.Delete(root, true);
            }
            Directory.Delete(Folder, true);
        }
    }
}
