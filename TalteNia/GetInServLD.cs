/*
 * Two result classes each pair a record array, null until assigned, with a ResponseHeader created
 * at construction, so a newly constructed result always has a header.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    public class GetInServLDResult
    {
        [DataMember]
        public InServLD[] oInServLD;

        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }

    [DataContract]
    public class GetInServVVCpgResult
    {
        [DataMember]
        public InServVVCpg[] oInServVVCpg;

        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
}
