using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using LogWrapper;

namespace TelemetryWrapper.CoreData
{
    /// <summary>
    /// Base of every telemetry event: queues the event as an XML file in the service's event
    /// folder, or sends it at once to the service's web service end point.
    /// </summary>
    public abstract class BaseEvent
    {
        public string EventName { get; set; }

        public EventTypeEnum EventType { get; set; }

        public SoftwareEventTypeEnum SoftwareEventType { get; set; }

        /// <summary>
        /// Creation time in UTC, ISO 8601 round-trip format.
        /// </summary>
        public string CreationTimeUTC { get; } = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);

        /// <summary>
        /// Values of the properties marked IsEventData, keyed by their telemetry name.
        /// </summary>
        public IDictionary<string, string> EventValue
        {
            get
            {
                return GetFields().Where(f => f.Attribute != null && f.Attribute.IsEventData)
                                  .ToDictionary(f => f.Attribute.Name, f => f.Value);
            }
        }

        /// <summary>
        /// Queues the event as one XML file in TelemetryService.Instance.EventFolder.
        /// </summary>
        public virtual bool PostEvent()
        {
            string folder = TelemetryService.Instance.EventFolder;
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, string.Format("{0}_{1:N}.xml", DateTime.UtcNow.Ticks, Guid.NewGuid()));
            ToXml().Save(file);
            Logger.Info("BaseEvent.PostEvent(): " + EventName + " queued in " + file);
            return true;
        }

        /// <summary>
        /// Sends the event's XML at once with an HTTP POST to the service's web service end point.
        /// </summary>
        public virtual bool DirectSendEvent()
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/xml";
                    client.UploadString(TelemetryService.Instance.WebServiceEndPoint, ToXml().ToString());
                }
                Logger.Info("BaseEvent.DirectSendEvent(): " + EventName + " sent");
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("BaseEvent.DirectSendEvent(): " + EventName + " not sent: " + ex.Message);
                return false;
            }
        }

        public abstract void GenerateDummyData();

        private XElement ToXml()
        {
            XElement root = new XElement("Event",
                new XAttribute("EventName", EventName ?? string.Empty),
                new XAttribute("EventType", EventType),
                new XAttribute("SoftwareEventType", SoftwareEventType),
                new XAttribute("CreationTimeUTC", CreationTimeUTC));
            foreach (var field in GetFields())
            {
                XElement element = new XElement("Field", new XAttribute("Name", field.Attribute?.Name ?? field.Property.Name), field.Value);
                if (field.Attribute != null)
                {
                    element.Add(new XAttribute("IsEventData", field.Attribute.IsEventData), new XAttribute("IsStatusEvent", field.Attribute.IsStatusEvent));
                }
                root.Add(element);
            }
            return root;
        }

        /// <summary>
        /// The event's properties but those of BaseEvent; a property hidden with "new" in a derived
        /// event gives way to the one that hides it.
        /// </summary>
        private IEnumerable<(PropertyInfo Property, TelemetryEventAttribute Attribute, string Value)> GetFields()
        {
            PropertyInfo[] properties = GetType().GetProperties();
            return properties.Where(p => p.DeclaringType != typeof(BaseEvent)
                                         && !properties.Any(q => q.Name == p.Name && q.DeclaringType.IsSubclassOf(p.DeclaringType)))
                             .Select(p => (p, p.GetCustomAttribute<TelemetryEventAttribute>(), Convert.ToString(p.GetValue(this), CultureInfo.InvariantCulture)));
        }
    }
}
