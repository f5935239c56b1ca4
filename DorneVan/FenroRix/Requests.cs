// Request types of the SRM adapter protocol that the request classes beside this file refer to,
// in the shape xsd gives them, with only the members the handlers use.
namespace FenroRix
{
    using System.Xml.Serialization;

    /// <summary>
    /// This request Connection carries Username and Password as plain strings, unlike
    /// GalvoNex.Connection, where both are Parameter descriptions.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Connection
    {
        /// <summary>
        /// XmlArrayItem puts the entries inside an Addresses wrapper, one Address child each,
        /// keeping its id attribute and text value.
        /// </summary>
        [XmlArrayItem("Address", IsNullable = false)]
        public NamedString[] Addresses { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class NamedString
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// Both values are attributes: id names the group and syncId carries the id that an earlier
    /// syncOnce returned.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class QuerySyncById
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string syncId { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ReplicationSettingsById
    {
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Device
    {
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TargetDeviceToFailoverBaseAccessGroup
    {
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Initiator
    {
        /// <summary>
        /// XmlSerializer writes the InitiatorType member name as the type attribute's text; the
        /// initiator value itself is the element text.
        /// </summary>
        [XmlAttribute]
        public InitiatorType type { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
