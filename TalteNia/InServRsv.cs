/*
 * Shapes SCSI reservation data for return. GetInServRSVResult wraps an InServRsv, which holds one
 * array of SCSI-2 entries and one of SCSI-3 entries. The entry types carry CalvivoTcl keys for the
 * getscsi2rsvInd and getscsi3rsvInd interfaces, while InServRsv itself carries none. Each SCSI-3
 * entry nests its registrations as a list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    public class GetInServRSVResult
    {
        /// <summary>
        /// Null by default, with no initializer, so a result may hold only a header.
        /// </summary>
        [DataMember]
        public InServRsv oInServRsv = null;
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
    
    /// <summary>
    /// Both arrays start null, not empty, so a caller must check each before iterating. Either kind
    /// may be absent while the other is set.
    /// </summary>
    [DataContract]
    public class InServRsv
    {
        [DataMember]
        public InServSCSI2Rsv[] oScsi2;
        [DataMember]
        public InServSCSI3Rsv[] oScsi3;
    }

    /// <summary>
    /// Both interface getscsi2rsv and getscsi3rsv contains single vvname only
    /// </summary>
    [CalvivoTclInterface("getscsi2rsvInd")]
    [DataContract]
    public class InServSCSI2Rsv
    {
        [CalvivoTclField("scsi_level")]
        [DataMember]
        public string scsi_level { get; set; }
        [CalvivoTclField("vvname")]
        [DataMember]
        public string vvname { get; set; }
        [CalvivoTclField("hostname")]
        [DataMember]
        public string hostname { get; set; }
        [CalvivoTclField("lpid")]
        [DataMember]
        public string lpid { get; set; }
        [CalvivoTclField("hostwwn")]
        [DataMember]
        public string hostwwn { get; set; }
        [CalvivoTclField("third_wwn")]
        [DataMember]
        public string third_wwn { get; set; }
        [CalvivoTclField("third_party")]
        [DataMember]
        public string third_party { get; set; }
    }

    /// <summary>
    /// Both interface getscsi2rsv and getscsi3rsv contains single vvname only
    /// </summary>
    [CalvivoTclInterface("getscsi3rsvInd")]
    [DataContract]
    public class InServSCSI3Rsv
    {
        [CalvivoTclField("scsi_level")]
        [DataMember]
        public string scsi_level { get; set; }
        [CalvivoTclField("vvname")]
        [DataMember]
        public string vvname { get; set; }
        [CalvivoTclField("hostwwn")]
        [DataMember]
        public string hostwwn { get; set; }
        [CalvivoTclField("rsvkey")]
        [DataMember]
        public string rsvkey { get; set; }
        [CalvivoTclField("hostname")]
        [DataMember]
        public string hostname { get; set; }
        [CalvivoTclField("lpid")]
        [DataMember]
        public string lpid { get; set; }
        [CalvivoTclField("regcount")]
        [DataMember]
        public string regcount { get; set; }
        /// <summary>
        /// TclListOfTclLists pairs with this list, one InServScsi3RsvReg per element. regcount is a
        /// separate string and is not checked against the list length here.
        /// </summary>
        [CalvivoTclField("reginfo", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServScsi3RsvReg))]
        [DataMember]
        public List<InServScsi3RsvReg> reginfo { get; set; }
        [CalvivoTclField("rsvtype")]
        [DataMember]
        public string rsvtype { get; set; }
        [CalvivoTclField("rsvvalid")]
        [DataMember]
        public string rsvvalid { get; set; }
        [CalvivoTclField("rsvaptpl")]
        [DataMember]
        public string rsvaptpl { get; set; }
        [CalvivoTclField("rsvgen")]
        [DataMember]
        public string rsvgen { get; set; }
        [CalvivoTclField("rsvtypeInt")]
        [DataMember]
        public string rsvtypeInt { get; set; }
    }

    /// <summary>
    /// Both interface getscsi2rsv and getscsi3rsv contains single vvname only
    /// </summary>
    [CalvivoTclInterface("getscsi3rsvInd")]
    [DataContract]
    public class InServScsi3RsvReg
    {
        /// <summary>
        /// Keys use the "reg," prefix, while the owning property's key is "reginfo".
        /// </summary>
        [CalvivoTclField("reg,wwn")]
        [DataMember]
        public string wwn { get; set; }
        [CalvivoTclField("reg,key")]
        [DataMember]
        public string key { get; set; }
        [CalvivoTclField("reg,lpid")]
        [DataMember]
        public string lpid { get; set; }
        [CalvivoTclField("reg,hostname")]
        [DataMember]
        public string hostname { get; set; }
    }
}
