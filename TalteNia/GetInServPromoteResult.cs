/*
 * Carries a response header and a list of InServPromote entries; both are non-null when the result
 * is built with new.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    public class GetInServPromoteResult
    {
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
        [DataMember]
        public List<InServPromote> oInServPromoteList = new List<InServPromote>();
    }
}
