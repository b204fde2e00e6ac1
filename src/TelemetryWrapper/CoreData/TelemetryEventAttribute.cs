using System;

namespace TelemetryWrapper.CoreData
{
    /// <summary>
    /// Marks an event property as telemetry: its Name is the key it is sent under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TelemetryEventAttribute : Attribute
    {
        public string Name { get; set; }

        public bool IsEventData { get; set; }

        public bool IsStatusEvent { get; set; }
    }
}
