/*
 * Declares data-contract shapes for a host record and a remote-copy record. Each property is
 * tagged with a CalvivoTcl field key that ties it to a named field of the gethostInd or
 * getrcopyInd interface. A one-argument key marks a scalar string. Properties tagged TclList,
 * TclListOfTclLists or a SpecialField kind also name the nested type to build for that part of the
 * data. Most nested keys are written "parent,child", where the parent part is the key of the
 * property holding the nested object, as with "desc" and "desc,location". Every value, counters
 * and times included, is held as a string.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace TalteNia
{
    /// <summary>
    /// Nested under InServHost.desc, whose attribute names this type as its element type. Each key
    /// here carries the "desc," prefix that matches that property's "desc" key.
    /// </summary>
    [CalvivoTclInterface("gethostInd")]
    [DataContract]
    public class InServHostDescription
    {
        [DataMember]
        [CalvivoTclField("desc,location")]
        public String location { get; set; }
        [DataMember]
        [CalvivoTclField("desc,ipaddr")]
        public string ipaddr { get; set; }
        [DataMember]
        [CalvivoTclField("desc,os")]
        public string os { get; set; }
        [DataMember]
        [CalvivoTclField("desc,model")]
        public string model { get; set; }
        [DataMember]
        [CalvivoTclField("desc,contact")]
        public string contact { get; set; }
        [DataMember]
        [CalvivoTclField("desc,comment")]
        public string comment { get; set; }
    }

    /// <summary>
    /// Nested under InServHost.chap through the "chap" key. The enabled flags are strings, so
    /// callers compare text rather than test a bool. Nothing here ties a name to its enabled flag:
    /// either may be set or null on its own.
    /// </summary>
    [CalvivoTclInterface("gethostInd")]
    [DataContract]
    public class InServHostChap
    {
        [DataMember]
        [CalvivoTclField("chap,chap_enabled")]
        public string chap_enabled { get; set; }
        [DataMember]
        [CalvivoTclField("chap,chap_name")]
        public string chap_name { get; set; }
        [DataMember]
        [CalvivoTclField("chap,target_chap_enabled")]
        public string target_chap_enabled { get; set; }
        [DataMember]
        [CalvivoTclField("chap,target_chap_name")]
        public string target_chap_name { get; set; }
    }

    /// <summary>
    /// Nested under InServHost.ha, and every key repeats its "ha," prefix. lastupdateSecs holds a
    /// seconds count as text, so it must be parsed before any arithmetic. Like every property here,
    /// it stays null until set.
    /// </summary>
    [CalvivoTclInterface("gethostInd")]
    [DataContract]
    public class InServHostHa
    {
        // ha,hostname
        [DataMember]
        [CalvivoTclField("ha,hostname")]
        public String hostname { get; set; }
        // ha,os
        [DataMember]
        [CalvivoTclField("ha,os")]
        public string os { get; set; }
        // ha,arch
        [DataMember]
        [CalvivoTclField("ha,arch")]
        public string arch { get; set; }
        // ha,osver
        [DataMember]
        [CalvivoTclField("ha,osver")]
        public string osver { get; set; }
        // ha,ospatch
        [DataMember]
        [CalvivoTclField("ha,ospatch")]
        public string ospatch { get; set; }
        // ha,ip
        [DataMember]
        [CalvivoTclField("ha,ip")]
        public string ip { get; set; }
        // ha,mpsw
        [DataMember]
        [CalvivoTclField("ha,mpsw")]
        public string mpsw { get; set; }
        // ha,mpswver
        [DataMember]
        [CalvivoTclField("ha,mpswver")]
        public string mpswver { get; set; }
        // ha,clustersw
        [DataMember]
        [CalvivoTclField("ha,clustersw")]
        public string clustersw { get; set; }
        // ha,clusterswver
        [DataMember]
        [CalvivoTclField("ha,clusterswver")]
        public string clusterswver { get; set; }
        // ha,clusterid
        [DataMember]
        [CalvivoTclField("ha,clusterid")]
        public string clusterid { get; set; }
        // ha,clustername
        [DataMember]
        [CalvivoTclField("ha,clustername")]
        public string clustername { get; set; }
        // ha,lastupdateSecs
        [DataMember]
        [CalvivoTclField("ha,lastupdateSecs")]
        public string lastupdateSecs { get; set; }
        // ha,hostid
        [DataMember]
        [CalvivoTclField("ha,hostid")]
        public string hostid { get; set; }
    }

    /// <summary>
    /// Empty abstract base that lets InServHost.ports hold FC and iSCSI ports in one list. The
    /// attribute on that property names this base type, and the concrete subtype of each element
    /// decides which fields it has. The data contract serializer needs the KnownType entries on
    /// InServHost to write the subclasses through this base.
    /// </summary>
    [CalvivoTclInterface("gethostInd")]
    [DataContract]
    public abstract class InServHostPort
    {
    }

    /// <summary>
    /// Its "type" key has no "fc," prefix, unlike the other keys here. The iSCSI port uses the same
    /// bare key, so that one key is shared by both port kinds. None of the keys starts with
    /// "pstart", the key of InServHost.ports that holds these entries.
    /// </summary>
    [CalvivoTclInterface("gethostInd")]
    [DataContract]
    public class InServHostFcPort : InServHostPort
    {
        // fc,type
        [DataMember]
        [CalvivoTclField("type")]
        public string type { get; set; }
        // fc,wwn
        [DataMember]
        [CalvivoTclField("fc,wwn")]
        public string wwn { get;set;}

        // fc,lpid
        [DataMember]
        [CalvivoTclField("fc,lpid")]
        public string lpid { get;set;}
        // fc,hbafirmver
        [DataMember]
        [CalvivoTclField("fc,hbafirmver")]
        public string hbafirmver { get; set; }
        // fc,hbavendor
        [DataMember]
        [CalvivoTclField("fc,hbavendor")]
        public string hbavendor { get; set; }
        // fc,hbamodel
        [DataMember]
        [CalvivoTclField("fc,hbamodel")]
        public string hbamodel { get; set; }
        // fc,hbadrvver
        [DataMember]
        [CalvivoTclField("fc,hbadrvver")]
        public string hbadrvver { get; set; }
        // fc,hostspeed
        [DataMember]
        [CalvivoTclField("fc,hostspeed")]
        public string hostspeed { get; set; }
    }

    /// <summary>
    /// Matches the FC port field for field, except that iscsi_name and ipaddr take the place of
    /// wwn. Its address key is "iscsi,ipaddr", which differs from the "desc,ipaddr" key of
    /// InServHostDescription, so the port address and the host description address stay apart.
    /// </summary>
    [CalvivoTclInterface("gethostInd")]
    [DataContract]
    public class InServHostIScsiPort : InServHostPort
    {
        // iscsi,type
        [DataMember]
        [CalvivoTclField("type")]
        public string type { get; set; }
        // iscsi,iscsi_name
        [DataMember]
        [CalvivoTclField("iscsi,iscsi_name")]
        public string iscsi_name { get; set; }
        // iscsi,lpid
        [DataMember]
        [CalvivoTclField("iscsi,lpid")]
        public string lpid { get; set; }
        // iscsi,ipaddr
        [DataMember]
        [CalvivoTclField("iscsi,ipaddr")]
        public string ipaddr { get; set; }
        // iscsi,hbafirmver
        [DataMember]
        [CalvivoTclField("iscsi,hbafirmver")]
        public string hbafirmver { get; set; }
        // iscsi,hbavendor
        [DataMember]
        [CalvivoTclField("iscsi,hbavendor")]
        public string hbavendor { get; set; }
        // iscsi,hbamodel
        [DataMember]
        [CalvivoTclField("iscsi,hbamodel")]
        public string hbamodel { get; set; }
        // iscsi,hbadrvver
        [DataMember]
        [CalvivoTclField("iscsi,hbadrvver")]
        public string hbadrvver { get; set; }
        // iscsi,hostspeed
        [DataMember]
        [CalvivoTclField("iscsi,hostspeed")]
        public string hostspeed { get; set; }
    }

    /// <summary>
    /// The KnownType entries let the data contract serializer write and read InServHostFcPort and
    /// InServHostIScsiPort objects inside the List&lt;InServHostPort&gt; ports. Without them,
    /// serializing a host that has ports throws, because the subclasses are not expected types. The
    /// desc, chap and ha groups use TclList with a single object each, while ports uses its own
    /// special field kind and a list. All properties start null, so callers must check a group or
    /// the list before dereferencing it.
    /// </summary>
    [CalvivoTclInterface("gethostInd")]
    [DataContract]
    [KnownType(typeof(InServHostFcPort))]
    [KnownType(typeof(InServHostIScsiPort))]
    public class InServHost
    {
        // id
        [CalvivoTclField("id")]
        [DataMember]
        public string id { get; set; }
        // name
        [CalvivoTclField("name")]
        [DataMember]
        public string name { get; set; }
        // domain
        [CalvivoTclField("domain")]
        [DataMember]
        public string domain { get;set;}
        // desc,basic set elements
        [CalvivoTclField("desc", CalvivoTclInterfaceFieldType.TclList, typeof(InServHostDescription))]
        [DataMember]
        public InServHostDescription desc { get; set; }
        // chap,basic set elements
        [CalvivoTclField("chap", CalvivoTclInterfaceFieldType.TclList, typeof(InServHostChap))]
        [DataMember]
        public InServHostChap chap { get; set; }
        // persona
        [CalvivoTclField("persona")]
        [DataMember]
        public string persona { get; set; }
        // ha,basic set elements
        [CalvivoTclField("ha", CalvivoTclInterfaceFieldType.TclList, typeof(InServHostHa))]
        [DataMember]
        public InServHostHa ha { get; set; }
        // pstart
        [CalvivoTclField("pstart", CalvivoTclInterfaceFieldType.SpecialField_GetHostPStart, typeof(InServHostPort))]
        [DataMember]
        public List<InServHostPort> ports { get; set; }        
    }

    /// <summary>
    /// Wraps one InServRemoteCopy with a response header for return over the data contract.
    /// </summary>
    [DataContract]
    public class GetInServRemoteCopyResult
    {
        /// <summary>
        /// Null by default, so a result may carry only a header; callers must check it before
        /// reading sysinfo or the lists.
        /// </summary>
        [DataMember]
        public InServRemoteCopy oInServRemoteCopy = null;
        /// <summary>
        /// The initializer runs only when the result is built with new. The data contract
        /// serializer does not run field initializers when it reads, so on the receiving side this
        /// is set only from the message.
        /// </summary>
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }

    /// <summary>
    /// Holds one sysinfo record and three lists. sysinfo uses TclList for a single nested object,
    /// while targinfo, linkinfo and groupdata use TclListOfTclLists, which pairs with a
    /// List&lt;&gt; property of the named element type.
    /// </summary>
    [CalvivoTclInterface("getrcopyInd")]
    [DataContract]
    public class InServRemoteCopy
    {
        [DataMember]
        [CalvivoTclField("sysinfo", CalvivoTclInterfaceFieldType.TclList, typeof(InServRemoteCopySysinfo))]
        public InServRemoteCopySysinfo sysinfo { get; set; }
        /// <summary>
        /// Each element is one InServRemoteCopyTargetinfo, and its keys share the "targinfo,"
        /// prefix of this property's key.
        /// </summary>
        [DataMember]
        [CalvivoTclField("targinfo", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServRemoteCopyTargetinfo))]
        public List<InServRemoteCopyTargetinfo> targinfo { get; set; }
        /// <summary>
        /// Each element is one InServRemoteCopyLinkinfo, keyed with the "linkinfo," prefix that
        /// matches this property's key.
        /// </summary>
        [DataMember]
        [CalvivoTclField("linkinfo", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServRemoteCopyLinkinfo))]
        public List<InServRemoteCopyLinkinfo> linkinfo { get; set; }
        /// <summary>
        /// Unlike the other lists, each element here is itself composite, holding one group header
        /// and a list of volume rows.
        /// </summary>
        [DataMember]
        [CalvivoTclField("groupdata", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServRemoteCopyGroupdata))]
        public List<InServRemoteCopyGroupdata> groupdata { get; set; }
    }

    /// <summary>
    /// Text and numeric-looking forms sit side by side, as with status and statusInt or mode and
    /// modeInt. Both forms are strings, so the Int forms still need parsing before comparison.
    /// isbadcfg is a flag held as text.
    /// </summary>
    [CalvivoTclInterface("getrcopyInd")]
    [DataContract]
    public class InServRemoteCopySysinfo
    {
        [DataMember]
        [CalvivoTclField("sysinfo,mode")]
        public string mode { get; set; }
        [DataMember]
        [CalvivoTclField("sysinfo,status")]
        public string status { get; set; }
        [DataMember]
        [CalvivoTclField("sysinfo,nodes")]
        public string nodes { get; set; }
        [DataMember]
        [CalvivoTclField("sysinfo,errtxt")]
        public string errtxt { get; set; }
        [DataMember]
        [CalvivoTclField("sysinfo,statusInt")]
        public string statusInt { get; set; }
        [DataMember]
        [CalvivoTclField("sysinfo,isbadcfg")]
        public string isbadcfg { get; set; }
        [DataMember]
        [CalvivoTclField("sysinfo,modeInt")]
        public string modeInt { get; set; }
    }

    /// <summary>
    /// One row per target, keyed "targinfo,..." to match InServRemoteCopy.targinfo.
    /// tarstatus/tarstatusInt and tartype/tartypeInt again pair a text form with a numeric-looking
    /// string.
    /// </summary>
    [CalvivoTclInterface("getrcopyInd")]
    [DataContract]
    public class InServRemoteCopyTargetinfo
    {
        [DataMember]
        [CalvivoTclField("targinfo,tarname")]
        public string tarname { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarid")]
        public string tarid { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarnodewwn")]
        public string tarnodewwn { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarlinks")]
        public string tarlinks { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tartype")]
        public string tartype { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarpol")]
        public string tarpol { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarstatus")]
        public string tarstatus { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarver")]
        public string tarver { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarflags")]
        public string tarflags { get; set; }
        /// <summary>
        /// tarsockets and tarbuffsize are counts stored as text; parse them before any arithmetic,
        /// and expect null when unset.
        /// </summary>
        [DataMember]
        [CalvivoTclField("targinfo,tarsockets")]
        public string tarsockets { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarbuffsize")]
        public string tarbuffsize { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarsysname")]
        public string tarsysname { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarsysID")]
        public string tarsysID { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarremotename")]
        public string tarremotename { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarremoteID")]
        public string tarremoteID { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tarstatusInt")]
        public string tarstatusInt { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,tartypeInt")]
        public string tartypeInt { get; set; }
        [DataMember]
        [CalvivoTclField("targinfo,ismirrorcfgpol")]
        public string ismirrorcfgpol { get; set; }
    }

    /// <summary>
    /// One row per link. lnktarget refers to a target only as text, and no object reference joins a
    /// link row to its InServRemoteCopyTargetinfo, so matching them takes a string comparison.
    /// </summary>
    [CalvivoTclInterface("getrcopyInd")]
    [DataContract]
    public class InServRemoteCopyLinkinfo
    {
        [DataMember]
        [CalvivoTclField("linkinfo,lnkname")]
        public string lnkname { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnkid")]
        public string lnkid { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnktarget")]
        public string lnktarget { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnktype")]
        public string lnktype { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnknsp")]
        public string lnknsp { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnkaddr")]
        public string lnkaddr { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnkport")]
        public string lnkport { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnkipc")]
        public string lnkipc { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnkstatus")]
        public string lnkstatus { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnktput")]
        public string lnktput { get; set; }
        [DataMember]
        [CalvivoTclField("linkinfo,lnkstatusInt")]
        public string lnkstatusInt { get; set; }
    }

    /// <summary>
    /// Joins a group header with its volume rows. The groupinfo key is "groupinfo,grpname" rather
    /// than the bare "groupinfo" that other TclList keys use. groupvvdata uses a special field kind
    /// keyed on "groupvvdata,vvname".
    /// </summary>
    [CalvivoTclInterface("getrcopyInd")]
    [DataContract]
    public class InServRemoteCopyGroupdata
    {
        /// <summary>
        /// The key names the grpname field, which is also the first key of
        /// InServRemoteCopyGroupinfo, instead of a bare group name.
        /// </summary>
        [DataMember]
        [CalvivoTclField("groupinfo,grpname", CalvivoTclInterfaceFieldType.TclList, typeof(InServRemoteCopyGroupinfo))]
        public InServRemoteCopyGroupinfo groupinfo { get; set; }
        /// <summary>
        /// The special field kind pairs with a list of InServRemoteCopyGroupvvdata. Its key equals
        /// that type's vvname key.
        /// </summary>
        [DataMember]
        [CalvivoTclField("groupvvdata,vvname", CalvivoTclInterfaceFieldType.SpecialField_GetRCopyGroupVvData, typeof(InServRemoteCopyGroupvvdata))]
        public List<InServRemoteCopyGroupvvdata> groupvvdata { get; set; }
    }

    /// <summary>
    /// Carries no DataContract or DataMember attributes, unlike its siblings. The data contract
    /// serializer therefore treats it as a plain type and writes its public read/write properties.
    /// It still carries CalvivoTcl keys on every property.
    /// </summary>
    [CalvivoTclInterface("getrcopyInd")]
    public class InServRemoteCopyGroupinfo
    {
        [CalvivoTclField("groupinfo,grpname")]
        public string grpname { get; set; }
        [CalvivoTclField("groupinfo,grpid")]
        public string grpid { get; set; }
        [CalvivoTclField("groupinfo,grprole")]
        public string grprole { get; set; }
        [CalvivoTclField("groupinfo,grpnatural")]
        public string grpnatural { get; set; }
        [CalvivoTclField("groupinfo,grptarget")]
        public string grptarget { get; set; }
        [CalvivoTclField("groupinfo,grpmode")]
        public string grpmode { get; set; }
        [CalvivoTclField("groupinfo,grpperiod")]
        public string grpperiod { get; set; }
        [CalvivoTclField("groupinfo,grpsynctime")]
        public string grpsynctime { get; set; }
        /// <summary>
        /// grpsynctimeSecs is a seconds value stored as text; parse it before arithmetic.
        /// </summary>
        [CalvivoTclField("groupinfo,grpsynctimeSecs")]
        public string grpsynctimeSecs { get; set; }
        [CalvivoTclField("groupinfo,grpmodeInt")]
        public string grpmodeInt { get; set; }
        [CalvivoTclField("groupinfo,grpstate")]
        public string grpstate { get; set; }
        [CalvivoTclField("groupinfo,grpoptions")]
        public string grpoptions { get; set; }
        [CalvivoTclField("groupinfo,grpdomain")]
        public string grpdomain { get; set; }
        [CalvivoTclField("groupinfo,grpstateInt")]
        public string grpstateInt { get; set; }
        [CalvivoTclField("groupinfo,grproleInt")]
        public string grproleInt { get; set; }
        [CalvivoTclField("groupinfo,grpnaturalInt")]
        public string grpnaturalInt { get; set; }
        /// <summary>
        /// The is... fields are flags held as text, as are the Int variants above; compare or parse
        /// them explicitly.
        /// </summary>
        [CalvivoTclField("groupinfo,isautorcvrpol")]
        public string isautorcvrpol { get; set; }
        [CalvivoTclField("groupinfo,isfailwrtonerrpol")]
        public string isfailwrtonerrpol { get; set; }
        [CalvivoTclField("groupinfo,isoverperalertpol")]
        public string isoverperalertpol { get; set; }
        [CalvivoTclField("groupinfo,iszerodetectpol")]
        public string iszerodetectpol { get; set; }
        [CalvivoTclField("groupinfo,grphealth")]
        public string grphealth { get; set; }
        [CalvivoTclField("groupinfo,grprmname")]
        public string grprmname { get; set; }
    }

    /// <summary>
    /// One row per volume in a group, keyed "groupvvdata,...". vvid, remvvid, the iteration
    /// counters and synctimeSecs are strings, so numeric comparisons need parsing first.
    /// </summary>
    [CalvivoTclInterface("getrcopyInd")]
    [DataContract]
    public class InServRemoteCopyGroupvvdata
    {
        [DataMember]
        [CalvivoTclField("groupvvdata,vvname")]
        public string vvname { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vvid")]
        public string vvid { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vvresyncss")]
        public string vvresyncss { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vvsyncss")]
        public string vvsyncss { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vvstatus")]
        public string vvstatus { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vvsyncoff")]
        public string vvsyncoff { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vvsynclen")]
        public string vvsynclen { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,targetname")]
        public string targetname { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,remvvname")]
        public string remvvname { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,remvvid")]
        public string remvvid { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,synctime")]
        public string synctime { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vviteration")]
        public string vviteration { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,synciteration")]
        public string synciteration { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,resynciteration")]
        public string resynciteration { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,synctimeSecs")]
        public string synctimeSecs { get; set; }
        [DataMember]
        [CalvivoTclField("groupvvdata,vvstatusInt")]
        public string vvstatusInt { get; set; }
    }
}
