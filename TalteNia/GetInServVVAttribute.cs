/*
 * Two result wrappers pair an Action string and a ResponseHeader with either InServVVAttribute
 * entries or InServVlun records.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TalteNia;

namespace TalteNia
{
    [DataContract]
    public class GetInServVVAttributeResult
    {
        [DataMember]
        public string Action;

        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();

        /// <summary>
        /// Starts empty, so Add works on a new result without a null check, unlike the InServVlun
        /// array below.
        /// </summary>
        [DataMember]
        public List<InServVVAttribute> oInServVVAttribute = new List<InServVVAttribute>();
    }

    [DataContract]
    public class GetInServVlunAttributeResult
    {
        [DataMember]
        public string Action;

        [DataMember]
        public InServVlun[] oInServVlun;

        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
}
