using System.Runtime.Serialization;
using System.Collections.Generic;

namespace TalteNia
{
    /// <summary>
    /// Wraps the licence reply from the web service so the caller gets the licence data and the
    /// response header together.
    /// </summary>
    [DataContract]
    public class GetInServLicenseResult
    {
        /// <summary>
        /// Stays null until the service fills it, so check it before use, for example when the call
        /// fails and only the header is set.
        /// </summary>
        [DataMember]
        public InServLicense oInServLicense;

        /// <summary>
        /// Created up front so a reply that carries no header still leaves a non-null object to
        /// read status from.
        /// </summary>
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }

    /// <summary>
    /// inserv:showlicense
    /// </summary>
    [CalvivoTclInterface("showlicenseInd")]
    [DataContract]
    public class InServLicense
    
    {
        /// <summary>
        /// Licence version
        /// </summary>
        [CalvivoTclField("version")]
        [DataMember]
        public string  version   { get; set; }

        /// <summary>
        /// Licence Issue Date
        /// </summary>
        [DataMember]
        [CalvivoTclField("issuedate")]
        public string issuedate { get; set; }

        /// <summary>
        /// Licence Serial Number
        /// </summary>
        [DataMember]
        [CalvivoTclField("serial")]
        public string serial { get; set; }

        /// <summary>
        /// Licence Issued For
        /// </summary>
        [DataMember]
        [CalvivoTclField("nodes")]
        public string nodes { get; set; }

        /// <summary>
        /// Licensed Features
        /// A separate feature list for each features name and expiry date.
        /// </summary>
        [DataMember]
        [CalvivoTclField("featlist", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServLicenseFeature))]
        public List<InServLicenseFeature> featlist { get; set; }

        /// <summary>
        /// Is Virtual Copy feature licensed and enabled
        /// </summary>
        [DataMember]
        [CalvivoTclField("isVirtCopyEnabled")]
        public string isVirtCopyEnabled { get; set; }
  
        /// <summary>
        /// Is Remote Copy feature licensed and enabled
        /// </summary>
        [DataMember]
        [CalvivoTclField("isRemoteCopyEnabled")]
        public string isRemoteCopyEnabled { get; set; }

        /// <summary>
        /// Is Thin Provisioning feature licensed and enabled
        /// </summary>
        [DataMember]
        [CalvivoTclField("isThinProvEnabled")]
        public string isThinProvEnabled { get; set; }
  
        /// <summary>
        /// Is Domains feature licensed and enabled
        /// </summary>
        [DataMember]
        [CalvivoTclField("isDomainsEnabled")]
        public string isDomainsEnabled { get; set; }
 
        /// <summary>
        /// Is Dynamic Optimization feature licensed and enabled
        /// </summary>
        [DataMember]
        [CalvivoTclField("isDOEnabled")]
        public string isDOEnabled { get; set; }
    }

    /// <summary>
    /// inserv:showlicense feature list
    /// </summary>
    [CalvivoTclInterface("showlicenseInd")]
    [DataContract]
    public class InServLicenseFeature
    {
        /// <summary>
        /// Licensed Feature Name
        /// </summary>
        [DataMember]
        [CalvivoTclField("featlist,name")]
        public string name { get; set; }

        /// <summary>
        /// Licensed Feature Expiry Date
        /// </summary>
        [DataMember]
        [CalvivoTclField("featlist,expdate")]
        public string expdate { get; set; }
    }
}
