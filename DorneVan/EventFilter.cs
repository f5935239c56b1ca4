/*
 * Holds one event type and message text for selecting event entries.
 */
namespace DorneVan
{
    public class EventFilter
    {
        public string sType;
        public string sMessage;
    }
}
