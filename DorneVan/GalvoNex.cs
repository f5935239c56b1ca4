// Response classes of the SRM adapter protocol (namespace http://www.vmware.com/srm/sra/v2), in the
// shape xsd gives them, with only the members the handlers use.
namespace GalvoNex
{
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlRoot makes Response the document element in this namespace. AnonymousType keeps it from
    /// being named as a schema type of its own.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.vmware.com/srm/sra/v2")]
    [XmlRoot(Namespace = "http://www.vmware.com/srm/sra/v2", IsNullable = false)]
    public class Response
    {
        /// <summary>
        /// Items and ItemsElementName are parallel arrays. XmlChoiceIdentifier takes each item's
        /// element name from the entry at the same index, which lets several names share one type:
        /// five of them map to DeviceStatusResults, three to TargetDeviceStatusResults and two to
        /// SyncResults. Both arrays must have equal length and matching order. HandlerSteps.Write
        /// keeps this by putting the result or Error at index 0 and Warnings at index 1.
        /// </summary>
        [XmlElement("AdapterCapabilities", typeof(AdapterCapabilities))]
        [XmlElement("AdapterConnectionParameters", typeof(AdapterConnectionParameters))]
        [XmlElement("AdapterInfo", typeof(AdapterInfo))]
        [XmlElement("Arrays", typeof(Arrays))]
        [XmlElement("CheckFailoverResults", typeof(TargetDeviceStatusResults))]
        [XmlElement("CheckTestFailoverStartResults", typeof(TargetDeviceStatusResults))]
        [XmlElement("DeviceDetails", typeof(DeviceDetails))]
        [XmlElement("Error", typeof(Error))]
        [XmlElement("ErrorDefinitions", typeof(ErrorDefinitions))]
        [XmlElement("FailoverResults", typeof(FailoverResults))]
        [XmlElement("PrepareFailoverResults", typeof(DeviceStatusResults))]
        [XmlElement("PrepareRestoreReplicationResults", typeof(DeviceStatusResults))]
        [XmlElement("PrepareReverseReplicationResults", typeof(DeviceStatusResults))]
        [XmlElement("QueryRecoveryPointsResults", typeof(QueryRecoveryPointsResults))]
        [XmlElement("QuerySyncStatusResults", typeof(SyncResults))]
        [XmlElement("ReplicatedDevices", typeof(ReplicatedDevices))]
        [XmlElement("ReplicationSettings", typeof(ReplicationSettings))]
        [XmlElement("RestoreReplicationResults", typeof(DeviceStatusResults))]
        [XmlElement("ReverseReplicationResults", typeof(DeviceStatusResults))]
        [XmlElement("Strings", typeof(Strings))]
        [XmlElement("SyncOnceResults", typeof(SyncResults))]
        [XmlElement("TestFailoverStartResults", typeof(TestFailoverResults))]
        [XmlElement("TestFailoverStopResults", typeof(TargetDeviceStatusResults))]
        [XmlElement("WarningDefinitions", typeof(WarningDefinitions))]
        [XmlElement("Warnings", typeof(Warnings))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }

        /// <summary>
        /// XmlIgnore keeps this array out of the XML; it serves only as the choice identifier. The
        /// serializer needs an ItemsChoiceType2 member named for each element listed on Items.
        /// </summary>
        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType2[] ItemsElementName { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Error
    {
        /// <summary>
        /// XmlAnyElement collects any child other than Description and FixHint as an XmlElement.
        /// Because Description and FixHint are both Localizable, only ItemsElementName tells them
        /// apart.
        /// </summary>
        [XmlAnyElement]
        [XmlElement("Description", typeof(Localizable))]
        [XmlElement("FixHint", typeof(Localizable))]
        [XmlChoiceIdentifier("ItemsElementName")]
        public object[] Items { get; set; }

        [XmlElement("ItemsElementName")]
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }

        /// <summary>
        /// code is text, not a number, so it is written exactly as given, for example "1012".
        /// </summary>
        [XmlAttribute]
        public string code { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Warnings
    {
        /// <summary>
        /// Each Warning element is read into an Error, so a warning has the same code, Description
        /// and FixHint shape.
        /// </summary>
        [XmlElement("Warning")]
        public Error[] Warning { get; set; }
    }

    /// <summary>
    /// Success and EmptyElement have no members, so each serializes as an empty element whose
    /// presence alone carries the meaning.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Success { }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class EmptyElement { }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Localizable
    {
        /// <summary>
        /// Both are optional strings, and the serializer leaves the stringId attribute out when it
        /// is null.
        /// </summary>
        [XmlAttribute]
        public string stringId { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class AdapterCapabilities
    {
        [XmlArrayItem("ReplicationSoftware", IsNullable = false)]
        public ReplicationSoftware[] ReplicationSoftwares { get; set; }

        [XmlArrayItem("ArrayModel", IsNullable = false)]
        public ArrayModel[] ArrayModels { get; set; }

        public Features Features { get; set; }

        [XmlArrayItem("Command", IsNullable = false)]
        public Command[] Commands { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ReplicationSoftware
    {
        public string Name { get; set; }

        public string Version { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ArrayModel
    {
        public string Name { get; set; }

        public Localizable Vendor { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Features
    {
        /// <summary>
        /// ConsistencyGroups and DynamicAccessRestriction act as flags: a non-null EmptyElement
        /// writes an empty element, and null omits it.
        /// </summary>
        public EmptyElement ConsistencyGroups { get; set; }

        public DeviceIdentification DeviceIdentification { get; set; }

        /// <summary>
        /// This follows the XmlSerializer Specified pattern. DeviceIdentification is written only
        /// while this is true, and reading sets it to true when the element is present.
        /// </summary>
        [XmlIgnore]
        public bool DeviceIdentificationSpecified { get; set; }

        public EmptyElement DynamicAccessRestriction { get; set; }

        [XmlArrayItem("Protocol", IsNullable = false)]
        public Protocol[] Protocols { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Command
    {
        [XmlArrayItem("Locale", IsNullable = false)]
        public LocalesLocale[] Locales { get; set; }

        // Written only for the commands that set it.
        [XmlAttribute]
        public ExecutionLocation ExecutionLocation
        {
            get { return executionLocationField; }
            // Setting the value also sets ExecutionLocationSpecified, so assigning any value, even
            // the enum default, makes the attribute appear. After a read, the flag is set only if
            // the attribute was present.
            set { executionLocationField = value; ExecutionLocationSpecified = true; }
        }

        [XmlIgnore]
        public bool ExecutionLocationSpecified { get; set; }

        /// <summary>
        /// Backing field that lets the setter raise the Specified flag as well.
        /// </summary>
        private ExecutionLocation executionLocationField;

        [XmlAttribute]
        public CommandName name { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class LocalesLocale
    {
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class AdapterConnectionParameters
    {
        /// <summary>
        /// With XmlElement and no wrapper, each Connection sits directly under
        /// AdapterConnectionParameters.
        /// </summary>
        [XmlElement("Connection")]
        public Connection[] Connection { get; set; }
    }

    /// <summary>
    /// Here Username and Password are Parameter entries holding a Title and Hint, not string
    /// values, and Addresses holds NamedParameter entries.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Connection
    {
        public Localizable Title { get; set; }

        public Localizable Hint { get; set; }

        [XmlArrayItem("Address", IsNullable = false)]
        public NamedParameter[] Addresses { get; set; }

        public Parameter Username { get; set; }

        public Parameter Password { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    /// <summary>
    /// Inherits Title and Hint from Parameter and adds an id attribute that tells the addresses
    /// apart.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class NamedParameter : Parameter
    {
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Parameter
    {
        public Localizable Title { get; set; }

        public Localizable Hint { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Arrays
    {
        /// <summary>
        /// Inside namespace GalvoNex the name Array resolves to this class before System.Array, so
        /// code here that means the framework type must qualify it.
        /// </summary>
        [XmlElement("Array")]
        public Array[] Array { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Array
    {
        public string Name { get; set; }

        public ArrayModel Model { get; set; }

        public ReplicationSoftware ReplicationSoftware { get; set; }

        /// <summary>
        /// The peers are written as PeerArray children inside a PeerArrays wrapper, each carrying
        /// only its id.
        /// </summary>
        [XmlArrayItem("PeerArray", IsNullable = false)]
        public PeerArraysPeerArray[] PeerArrays { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class PeerArraysPeerArray
    {
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Strings
    {
        /// <summary>
        /// One Strings element holds the texts of one locale, with each String pairing an id
        /// attribute with its text.
        /// </summary>
        [XmlElement("String")]
        public StringsString[] String { get; set; }

        [XmlAttribute]
        public string locale { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class StringsString
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ErrorDefinitions
    {
        [XmlElement("ErrorDefinition")]
        public ErrorDefinition[] ErrorDefinition { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ErrorDefinition
    {
        public Localizable Description { get; set; }

        public Localizable FixHint { get; set; }

        [XmlAttribute]
        public string code { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class WarningDefinitions
    {
        [XmlElement("WarningDefinition")]
        public WarningDefinition[] WarningDefinition { get; set; }
    }

    /// <summary>
    /// Adds no members, so a warning definition carries the same code, Description and FixHint as
    /// an error definition.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class WarningDefinition : ErrorDefinition
    {
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TargetDeviceStatusResults
    {
        /// <summary>
        /// Group results and device results go into separate wrappers, TargetGroups and
        /// TargetDevices.
        /// </summary>
        [XmlArrayItem("TargetGroup", IsNullable = false)]
        public TargetGroupStatus[] TargetGroups { get; set; }

        [XmlArrayItem("TargetDevice", IsNullable = false)]
        public TargetDeviceStatus[] TargetDevices { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TargetGroupStatus
    {
        /// <summary>
        /// Without a choice identifier, each item's element name follows from its runtime type, so
        /// Error, Success and Warnings can each appear under only one name.
        /// </summary>
        [XmlElement("Error", typeof(Error))]
        [XmlElement("Success", typeof(Success))]
        [XmlElement("Warnings", typeof(Warnings))]
        public object[] Items { get; set; }

        [XmlAttribute]
        public string key { get; set; }
    }

    /// <summary>
    /// Inherits Items and key unchanged; only the wrapper's item name, TargetDevice, differs from a
    /// group.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TargetDeviceStatus : TargetGroupStatus
    {
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DeviceStatusResults
    {
        /// <summary>
        /// Consistency groups and devices share DeviceStatus, which names its entry by id rather
        /// than key.
        /// </summary>
        [XmlArrayItem("ConsistencyGroup", IsNullable = false)]
        public DeviceStatus[] ConsistencyGroups { get; set; }

        [XmlArrayItem("Device", IsNullable = false)]
        public DeviceStatus[] Devices { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DeviceStatus
    {
        [XmlElement("Error", typeof(Error))]
        [XmlElement("Success", typeof(Success))]
        [XmlElement("Warnings", typeof(Warnings))]
        public object[] Items { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class SyncResults
    {
        /// <summary>
        /// Although named Item, this holds a single ConsistencyGroups element, and a null value
        /// leaves it out.
        /// </summary>
        [XmlElement("ConsistencyGroups")]
        public SyncResultsConsistencyGroups Item { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class SyncResultsConsistencyGroups
    {
        [XmlElement("ConsistencyGroup")]
        public SyncResultById[] ConsistencyGroup { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class SyncResultById
    {
        /// <summary>
        /// Each consistency group result holds Synchronization entries, errors or warnings, each
        /// told apart by its runtime type.
        /// </summary>
        [XmlElement("Error", typeof(Error))]
        [XmlElement("Synchronization", typeof(DeviceSync))]
        [XmlElement("Warnings", typeof(Warnings))]
        public object[] Items { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DeviceSync
    {
        /// <summary>
        /// Progress is written as a child element, while status and id are attributes; status takes
        /// its text from the DeviceSyncStatus member name.
        /// </summary>
        public string Progress { get; set; }

        [XmlAttribute]
        public DeviceSyncStatus status { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ReplicationSettings
    {
        [XmlElement("ConsistencyGroups")]
        public ReplicationSettingsConsistencyGroups Item { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ReplicationSettingsConsistencyGroups
    {
        [XmlElement("ConsistencyGroup")]
        public ReplicationSettingsById[] ConsistencyGroup { get; set; }
    }

    /// <summary>
    /// This type is distinct from FenroRix.ReplicationSettingsById, which carries only the id of a
    /// request.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ReplicationSettingsById
    {
        /// <summary>
        /// Item holds one value written as Custom or Error according to its runtime type; a value
        /// of any other type makes serialization throw.
        /// </summary>
        [XmlElement("Custom", typeof(Custom))]
        [XmlElement("Error", typeof(Error))]
        public object Item { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class Custom
    {
        /// <summary>
        /// Every child element is kept as a raw XmlElement, so replication settings pass through
        /// without a fixed schema.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class RecoveryPoint
    {
        public string Name { get; set; }

        /// <summary>
        /// Time is written as xs:dateTime. Its Kind decides the suffix: Utc adds Z, Local adds the
        /// offset, and Unspecified adds none.
        /// </summary>
        public System.DateTime Time { get; set; }

        [XmlAttribute]
        public string id { get; set; }
    }

    /// <summary>
    /// No members, so this serializes as an empty element.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class QueryRecoveryPointsResults
    {
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DeviceDetails
    {
    }


    /// <summary>
    /// Inherits both result arrays of FailoverResults and is written under the
    /// TestFailoverStartResults name chosen in Response.
    /// </summary>
    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class TestFailoverResults : FailoverResults
    {
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class AdapterInfo
    {
        public Localizable Name { get; set; }

        public string Version { get; set; }

        public Localizable Vendor { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class ReplicatedDevices
    {
        /// <summary>
        /// Source devices and consistency groups are identified by an id attribute through
        /// DeviceId. Target devices and target groups are identified by a key attribute through
        /// DeviceKey.
        /// </summary>
        [XmlArrayItem("SourceDevice", IsNullable = false)]
        public DiscoveredSourceDevice[] SourceDevices { get; set; }

        [XmlArrayItem("TargetDevice", IsNullable = false)]
        public DiscoveredTargetDevice[] TargetDevices { get; set; }

        [XmlArrayItem("ConsistencyGroup", IsNullable = false)]
        public DiscoveredConsistencyGroup[] ConsistencyGroups { get; set; }

        [XmlArrayItem("TargetGroup", IsNullable = false)]
        public DiscoveredTargetGroup[] TargetGroups { get; set; }

        [XmlArrayItem("StoragePort", IsNullable = false)]
        public StoragePort[] StoragePorts { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DeviceId
    {
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DeviceKey
    {
        [XmlAttribute]
        public string key { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DeviceIdentity
    {
        public string Wwn { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DiscoveredSourceDevice : DeviceId
    {
        public string Name { get; set; }

        /// <summary>
        /// A source device refers to its target by key, the attribute that DiscoveredTargetDevice
        /// inherits from DeviceKey.
        /// </summary>
        public DeviceKey TargetDevice { get; set; }

        public DeviceIdentity Identity { get; set; }

        [XmlAttribute]
        public DeviceState state { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DiscoveredTargetDevice : DeviceKey
    {
        public string Name { get; set; }

        public DeviceIdentity Identity { get; set; }

        [XmlAttribute]
        public DeviceState state { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DiscoveredConsistencyGroup : DeviceId
    {
        /// <summary>
        /// A consistency group refers to its target group by key and lists its source devices by
        /// id.
        /// </summary>
        public DeviceKey TargetGroup { get; set; }

        [XmlArrayItem("SourceDevice", IsNullable = false)]
        public DeviceId[] SourceDevices { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class DiscoveredTargetGroup : DeviceKey
    {
        [XmlArrayItem("TargetDevice", IsNullable = false)]
        public DeviceKey[] TargetDevices { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class StoragePort
    {
        [XmlAttribute]
        public string id { get; set; }

        /// <summary>
        /// type is written as the StoragePortType member name.
        /// </summary>
        [XmlAttribute]
        public StoragePortType type { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class FailoverResults
    {
        /// <summary>
        /// Group entries are FailoverGroupResult, which carry their own device list. Devices
        /// outside any group go in TargetDevices with status only.
        /// </summary>
        [XmlArrayItem("TargetGroup", IsNullable = false)]
        public FailoverGroupResult[] TargetGroups { get; set; }

        [XmlArrayItem("TargetDevice", IsNullable = false)]
        public TargetDeviceStatus[] TargetDevices { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class FailoverGroupResult : TargetGroupStatus
    {
        /// <summary>
        /// Adds a per-group list of device results to the inherited Items and key.
        /// </summary>
        [XmlArrayItem("TargetDevice", IsNullable = false)]
        public FailoverDeviceResult[] TargetDevices { get; set; }
    }

    [XmlType(Namespace = "http://www.vmware.com/srm/sra/v2")]
    public class FailoverDeviceResult : DeviceKey
    {
        /// <summary>
        /// Identity carries the device's Wwn, and state is written as an attribute from the
        /// DeviceState member name.
        /// </summary>
        public DeviceIdentity Identity { get; set; }

        [XmlAttribute]
        public DeviceState state { get; set; }
    }
}
