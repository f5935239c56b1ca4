using System;
using System.Runtime.Serialization;

/// <summary>
/// One mount entry. It has no CalvivoTcl attributes and sits outside the namespace, so the
/// reflection-based reader does not fill it.
/// </summary>
[DataContract]
public class InServMount
{
    [DataMember]
    public String lun { get; set; }
    // rovname
    [DataMember]
    public string rovname { get; set; }
    // rwvname
    [DataMember]
    public string rwvname { get; set; }
    // rwvwwn
    [DataMember]
    public string rwvwwn { get; set; }
}

namespace TalteNia
{
    /// <summary>
    /// Mount result for the host named in hname; RespHeader is always created.
    /// </summary>
    [DataContract]
    public class GetInServMountResult
    {
        [DataMember]
        public InServMount[] oInServMount;
        [DataMember]
        public string hname { get; set; }
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
}
