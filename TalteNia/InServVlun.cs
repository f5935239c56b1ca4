/*
 * Describes one InServVlun record as a data contract under the CalvivoTcl interface name
 * "getvlunInd"; every member is a settable string whose CalvivoTclField key equals the property
 * name.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    [CalvivoTclInterface("getvlunInd")]
    public class InServVlun
    {
        [DataMember]
        [CalvivoTclField("lun")]
        public string lun { get; set; }

        [DataMember]
        [CalvivoTclField("vname")]
        public string vname { get; set; }

        [DataMember]
        [CalvivoTclField("hname")]
        public string hname { get; set; }

        [DataMember]
        [CalvivoTclField("hwwn")]
        public string hwwn { get; set; }

        [DataMember]
        [CalvivoTclField("port")]
        public string port { get; set; }

        /// <summary>
        /// DataMember gives no Name, so renaming a property changes its serialized name but leaves
        /// its quoted key as it is.
        /// </summary>
        [DataMember]
        [CalvivoTclField("type")]
        public string type { get; set; }

        [DataMember]
        [CalvivoTclField("porttype")]
        public string porttype { get; set; }

        [DataMember]
        [CalvivoTclField("domain")]
        public string domain { get; set; }

        [DataMember]
        [CalvivoTclField("vwwn")]
        public string vwwn { get; set; }
    }
}
