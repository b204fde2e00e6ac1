using System.IO;
using LogWrapper;
using TelemetryWrapper.CoreData;
using TorritixExcaliburShare;
using utilities;

namespace TelemetryWrapper
{
    /// <summary>
    /// The telemetry service of the calling app: where its events queue and where they are sent.
    /// </summary>
    public class TelemetryService : Singleton<TelemetryService>
    {
        public AppEnum CurrentApp { get; set; }

        /// <summary>
        /// Folder that PostEvent queues event files in.
        /// </summary>
        public string EventFolder { get; set; } = TelemetryPathInfo.TelemetryFolderInMainOS;

        /// <summary>
        /// URL that DirectSendEvent posts to; there is none until a caller sets it.
        /// </summary>
        public string WebServiceEndPoint { get; set; }

        /// <summary>
        /// Moves the queued event files of fromFolder into toFolder.
        /// </summary>
        public static void MergeEvent(string fromFolder, string toFolder)
        {
            Directory.CreateDirectory(toFolder);
            foreach (string file in Directory.GetFiles(fromFolder, "*.xml"))
            {
                File.Move(file, Path.Combine(toFolder, Path.GetFileName(file)));
            }
            Logger.Info("TelemetryService.MergeEvent(): " + fromFolder + " merged into " + toFolder);
        }
    }
}
