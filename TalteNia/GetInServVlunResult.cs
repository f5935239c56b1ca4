/*
 * Pairs an InServVlun array, null until assigned, with a ResponseHeader created at construction.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    public class GetInServVlunResult
    {
        [DataMember]
        public InServVlun[] oInServVlun;

        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
}
