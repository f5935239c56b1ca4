/*
 * Adds a static helper returning a shallow member-wise copy of an event-log entry.
 */
using TalteNia;

namespace DorneVan
{
    public class DerivedEventLog : EventLog
    {
        public static DerivedEventLog CloneData(DerivedEventLog srcData)
        {
            return (DerivedEventLog)srcData.MemberwiseClone();
        }
    }
}
