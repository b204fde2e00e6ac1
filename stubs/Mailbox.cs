// Stand-in for the BIOS mailbox: reads the repair values from the machine description file's
// Mailbox element and writes them back there on Save.
using System;
using System.Xml.Linq;
using utilities;

namespace Mailbox
{
    public enum SosRepairStatus
    {
        SOS_REPAIR_STATUS_SUCCEEDED = 1
    }

    public class MainMailBox : IDisposable
    {
        private readonly XDocument _machine;
        private readonly XElement _mailbox;

        private MainMailBox(XDocument machine)
        {
            _machine = machine;
            _mailbox = machine.Root.Element("Mailbox");
        }

        /// <summary>
        /// The mailbox, or null when the machine has none.
        /// </summary>
        public static MainMailBox GetInstance()
        {
            MainMailBox mailbox = new MainMailBox(Machine.Load());
            return mailbox._mailbox == null ? null : mailbox;
        }

        public uint GetLastPassedRepairSessionID()
        {
            return (uint)_mailbox.Attribute("LastPassedRepairSessionID");
        }

        public uint GetSOSRepairSessionID()
        {
            return (uint)_mailbox.Attribute("RepairSessionID");
        }

        /// <summary>
        /// The status by name, or the number the mailbox holds.
        /// </summary>
        public SosRepairStatus GetSOSRepairStatus()
        {
            return (SosRepairStatus)Enum.Parse(typeof(SosRepairStatus), (string)_mailbox.Attribute("RepairStatus"));
        }

        public void SetLastPassedSOSRepairSessionID(uint id)
        {
            _mailbox.SetAttributeValue("LastPassedRepairSessionID", id);
        }

        /// <summary>
        /// Writes the mailbox values back to the machine description file; the flags are not used.
        /// </summary>
        public void Save(bool flush, bool close)
        {
            _machine.Save(Machine.FilePath);
        }

        public void Dispose()
        {
        }
    }
}
