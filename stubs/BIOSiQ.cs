// Stand-in for the BIOS iQ log reader: the records of the machine description file's BIOSiQ
// element are handed on, on the reader's own thread, as the firmware log reader would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using utilities;

namespace BIOSiQ
{
    public interface IBIOSiQTelemetryEventPosting
    {
        void handleBIOSiQInfoEvent(List<KeyValuePair<string, string>> keyValuePairs);

        void handleBIOSiQAlertEvent(List<KeyValuePair<string, string>> keyValuePairs);

        void handleGameOver();
    }

    public class CBIOSiQTelemetryEventPosting
    {
        /// <summary>
        /// Hands each record (Cat "Alert" to the alert handler, the others to the info handler),
        /// then calls handleGameOver. Returns once the records are handed on; with
        /// shouldSendEvents false none is.
        /// </summary>
        public CBIOSiQTelemetryEventPosting(IBIOSiQTelemetryEventPosting posting, bool shouldSendEvents)
        {
            ManualResetEvent handedOn = new ManualResetEvent(false);
            new Thread(() =>
            {
                try
                {
                    foreach (var record in Machine.Items("BIOSiQ", "Record").Where(r => shouldSendEvents))
                    {
                        var pairs = record.Elements("Pair").Select(p => new KeyValuePair<string, string>((string)p.Attribute("Key"), (string)p.Attribute("Value"))).ToList();
                        if (pairs.Any(p => p.Key == "Cat" && p.Value == "Alert"))
                        {
                            posting.handleBIOSiQAlertEvent(pairs);
                        }
                        else
                        {
                            posting.handleBIOSiQInfoEvent(pairs);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("CBIOSiQTelemetryEventPosting: reading the log failed: " + ex.Message);
                }
                handedOn.Set();
                posting.handleGameOver();
            }).Start();
            handedOn.WaitOne();
        }
    }
}
