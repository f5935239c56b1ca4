/*
 * Holds VV attribute values as public fields, plus two result wrappers that pair an InServVV or
 * InServVvMap array, null until assigned, with a ResponseHeader created at construction.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    public class InServVVAttribute
    {
        [DataMember]
        public string VvName;

        [DataMember]
        public string NewVvName;

        [DataMember]
        public string Comment;

        /// <summary>
        /// These times are int, not text as in InServVV; left unset or absent from a message, they
        /// hold 0.
        /// </summary>
        [DataMember]
        public int ExpireTimeSec;

        [DataMember]
        public int RetainTimeSec;

        [DataMember]
        public string OpStatus;

        [DataMember]
        public bool enableRemoveNoWait;
    }

    [DataContract]
    public class GetInServVVResult
    {
        [DataMember]
        public InServVV[] oInServVV;

        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }

    [DataContract]
    public class GetInServVvMapResult
    {
        [DataMember]
        public InServVvMap[] oInServVvMap;

        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
}
