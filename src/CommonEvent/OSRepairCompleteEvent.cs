/*
 * SERVICING event OSREPAIR_COMPLETE that reports a repair result, defaulting to Passed, and can
 * append its own data as a record to an XML history file.
 */
using System.Collections;
using System.Linq;
using utilities;
using System.Xml;
using TelemetryWrapper.CoreData;
using SOSDataContract.BusinessData;

namespace SOSDataContract.CommonEvent
{
    public class OSRepairCompleteEvent : SOSBaseEvent
    {
        private const string EVENT_NAME = "OSREPAIR_COMPLETE";
        public enum Result
        {
            Passed = 0,
            Failed,
            Canceled,
            Disabled
        }
        [TelemetryEvent(Name = "RepairResult", IsEventData = true)]
        public string Status { get; set; }
        public OSRepairCompleteEvent()
        {

            EventType = EventTypeEnum.SERVICING;
            EventName = EVENT_NAME;
            // Status holds a Result name as text; a caller assigning Result.Failed.ToString()
            // sends "Failed".
            Status = Result.Passed.ToString();
        }
        public void SerializeEventToHistory(string historyFilePath)
        {
            string mainNodeName = "OSRepairHistory";
            XmlDocument xDoc = XMLHelper.LoadXMLFile(historyFilePath, mainNodeName);
            // A null document from the load means nothing is written.
            if (xDoc != null)
            {
                Hashtable htAttrb = new Hashtable();
                htAttrb.Add("Time", this.CreationTimeUTC);
                // The node text is each EventValue pair as key=value joined by "$;;", so pairs A=1
                // and B=2 give "A=1$;;B=2", with the event's creation time as its Time attribute.
                XMLHelper.CreateNode(xDoc, xDoc.SelectSingleNode(mainNodeName), "Event", string.Join("$;;", EventValue.Select(d => d.Key + "=" + d.Value)
                   ), htAttrb);
                XMLHelper.SaveXMLFile(xDoc, historyFilePath);
            }
        }

        public override void GenerateDummyData()
        {
            Status = "Passed";
        }
    }
}
