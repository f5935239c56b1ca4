/*
 * Declares data-contract classes whose properties carry CalvivoTclField keys, so they can be
 * filled from named Tcl interfaces (getldInd, getvvcpgInd, getsysInd, getdateInd, getsetInd,
 * getuserInd, getuserconnInd) and serialized with DataContractSerializer. Top-level record classes
 * name their interface with CalvivoTclInterface. Nested item classes repeat an interface name and
 * use keys of the form "prefix,name", for example capacity,total under the capacity field.
 * Get...Result wrappers pair a record or a record array with a ResponseHeader. Every scalar value
 * is held as a string, including the ones whose keys end in Int.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalteNia
{
    /* LD Related Classes */

    [DataContract]
    [CalvivoTclInterface("getldInd")]
    public class InServLD
    {
        /// <summary>
        /// Each property is copied from the key named in its attribute, and nothing in this class
        /// converts them. Numeric-looking values such as blocks, usedblocks, refcnt or chunkcount
        /// therefore stay text until a caller parses them.
        /// </summary>
        [DataMember, CalvivoTclField("id")]
        public string id { get; set; }
        [DataMember, CalvivoTclField("name")]
        public string name { get; set; }
        [DataMember, CalvivoTclField("rtype")]
        public string rtype { get; set; }
        [DataMember, CalvivoTclField("state")]
        public string state { get; set; }
        [DataMember, CalvivoTclField("owner")]
        public string owner { get; set; }
        /// <summary>
        /// backup, backup2 and backup3 are separate scalar properties, each bound to its own key,
        /// not a list. Adding another backup slot means adding both a property and its key.
        /// </summary>
        [DataMember, CalvivoTclField("backup")]
        public string backup { get; set; }
        [DataMember, CalvivoTclField("backup2")]
        public string backup2 { get; set; }
        [DataMember, CalvivoTclField("backup3")]
        public string backup3 { get; set; }
        /// <summary>
        /// The toc_ properties mirror owner and backup through backup3 one-for-one, each under its
        /// own key.
        /// </summary>
        [DataMember, CalvivoTclField("toc_owner")]
        public string toc_owner { get; set; }
        [DataMember, CalvivoTclField("toc_backup")]
        public string toc_backup { get; set; }
        [DataMember, CalvivoTclField("toc_backup2")]
        public string toc_backup2 { get; set; }
        [DataMember, CalvivoTclField("toc_backup3")]
        public string toc_backup3 { get; set; }
        [DataMember, CalvivoTclField("blocksize")]
        public string blocksize { get; set; }
        [DataMember, CalvivoTclField("blocks")]
        public string blocks { get; set; }
        [DataMember, CalvivoTclField("usedblocks")]
        public string usedblocks { get; set; }
        [DataMember, CalvivoTclField("chunkcount")]
        public string chunkcount { get; set; }
        [DataMember, CalvivoTclField("rowsize")]
        public string rowsize { get; set; }
        [DataMember, CalvivoTclField("stepsize")]
        public string stepsize { get; set; }
        [DataMember, CalvivoTclField("setsize")]
        public string setsize { get; set; }
        [DataMember, CalvivoTclField("log")]
        public string log { get; set; }
        [DataMember, CalvivoTclField("logld")]
        public string logld { get; set; }
        [DataMember, CalvivoTclField("lgcnt")]
        public string lgcnt { get; set; }
        [DataMember, CalvivoTclField("writethru")]
        public string writethru { get; set; }
        [DataMember, CalvivoTclField("refcnt")]
        public string refcnt { get; set; }
        [DataMember, CalvivoTclField("ldck")]
        public string ldck { get; set; }
        [DataMember, CalvivoTclField("availability")]
        public string availability { get; set; }
        [DataMember, CalvivoTclField("cavailability")]
        public string cavailability { get; set; }
        [DataMember, CalvivoTclField("data_cmp_dsks")]
        public string data_cmp_dsks { get; set; }
        [DataMember, CalvivoTclField("data_cmp_secs")]
        public string data_cmp_secs { get; set; }
        [DataMember, CalvivoTclField("devtype")]
        public string devtype { get; set; }
        [DataMember, CalvivoTclField("tptype")]
        public string tptype { get; set; }
        [DataMember, CalvivoTclField("cpgid")]
        public string cpgid { get; set; }
        [DataMember, CalvivoTclField("keep_pinned")]
        public string keep_pinned { get; set; }
        [DataMember, CalvivoTclField("domain")]
        public string domain { get; set; }

        // Int fields
        [DataMember, CalvivoTclField("devtypeInt")]
        public string devtypeInt { get; set; }
        /// <summary>
        /// These keys sit beside text counterparts such as availability and devtype, but they are
        /// typed string too. Comparing them as numbers needs parsing first, because "10" sorts
        /// before "9" as text.
        /// </summary>
        [DataMember, CalvivoTclField("availabilityInt")]
        public string availabilityInt { get; set; }
        [DataMember, CalvivoTclField("cavailabilityInt")]
        public string cavailabilityInt { get; set; }
        [DataMember, CalvivoTclField("minavailabilityInt")]
        public string minavailabilityInt { get; set; }
        [DataMember, CalvivoTclField("spaceUsageInt")]
        public string spaceUsageInt { get; set; }
        /// <summary>
        /// isPreserved and its isPreservedMeta sibling are strings, not bool. A flag check must
        /// compare text or parse, since no conversion happens here.
        /// </summary>
        [DataMember, CalvivoTclField("isPreserved")]
        public string isPreserved { get; set; }
        [DataMember, CalvivoTclField("overallStateInt")]
        public string overallStateInt { get; set; }
        [DataMember, CalvivoTclField("failedStatesInt")]
        public string failedStatesInt { get; set; }
        [DataMember, CalvivoTclField("degradedStatesInt")]
        public string degradedStatesInt { get; set; }
        [DataMember, CalvivoTclField("additionalStatesInt")]
        public string additionalStatesInt { get; set; }

        [DataMember, CalvivoTclField("minspeed")]
        public string minspeed { get; set; }
        [DataMember, CalvivoTclField("isar1")]
        public string isar1 { get; set; }
        /// <summary>
        /// creatime is kept exactly as received; no DateTime parsing is done, so its format is
        /// whatever the source string holds.
        /// </summary>
        [DataMember, CalvivoTclField("creatime")]
        public string creatime { get; set; }
        [DataMember, CalvivoTclField("isPreservedMeta")]
        public string isPreservedMeta { get; set; }
        [DataMember, CalvivoTclField("totalnodes")]
        public string totalnodes { get; set; }
        [DataMember, CalvivoTclField("setdata")]
        public string setdata { get; set; }

        /// <summary>
        /// ldpatternid and ldpattern are mapped as plain scalar keys like every other property of
        /// this class.
        /// </summary>
        [DataMember, CalvivoTclField("ldpatternid")]
        public string ldpatternid { get; set; }
        [DataMember, CalvivoTclField("ldpattern")]
        public string ldpattern { get; set; }

        /// <summary>
        /// Does nothing beyond the implicit default, so every property starts null until assigned.
        /// </summary>
        public InServLD()
        {

        }
    }

    /* VV VVCpg (VV Cpg Info) Classes */

    [CalvivoTclInterface("getvvcpgInd")]
    [DataContract]
    public class InServVVCpg
    {
        /// <summary>
        /// A record pairs the vvname key with a list of per-CPG entries read through a special
        /// field handler.
        /// </summary>
        [CalvivoTclField("vvname"), DataMember]
        public string vvname { get; set; }
        /// <summary>
        /// The attribute marks this as SpecialField_GetVVCpgList and declares InServVvCpgInfoItem
        /// as the element type. The item keys carry the vvcpginfo prefix rather than this field's
        /// vvcpglist key.
        /// </summary>
        [CalvivoTclField("vvcpglist", CalvivoTclInterfaceFieldType.SpecialField_GetVVCpgList, typeof(InServVvCpgInfoItem)), DataMember]
        public List<InServVvCpgInfoItem> vvcpglist { get; set; }

        /// <summary>
        /// Leaves vvcpglist null, so a consumer must null-check it before iterating.
        /// </summary>
        public InServVVCpg()
        {

        }
    }

    /// <summary>
    /// Shares the getvvcpgInd interface name with its container, and every key here is prefixed
    /// vvcpginfo.
    /// </summary>
    [CalvivoTclInterface("getvvcpgInd")]
    [DataContract]
    public class InServVvCpgInfoItem
    {
        [CalvivoTclField("vvcpginfo,cpgname"), DataMember]
        public string cpgname { get; set; }
        [CalvivoTclField("vvcpginfo,cpgid"), DataMember]
        public string cpgid { get; set; }
        /// <summary>
        /// adm, snp and usr each have a new_ counterpart under a separate key. Both sides are text,
        /// so any difference between them must be computed after parsing.
        /// </summary>
        [CalvivoTclField("vvcpginfo,adm"), DataMember]
        public string adm { get; set; }
        [CalvivoTclField("vvcpginfo,snp"), DataMember]
        public string snp { get; set; }
        [CalvivoTclField("vvcpginfo,usr"), DataMember]
        public string usr { get; set; }
        [CalvivoTclField("vvcpginfo,new_adm"), DataMember]
        public string new_adm { get; set; }
        [CalvivoTclField("vvcpginfo,new_snp"), DataMember]
        public string new_snp { get; set; }
        [CalvivoTclField("vvcpginfo,new_usr"), DataMember]
        public string new_usr { get; set; }

        /// <summary>
        /// Leaves every property null until assigned.
        /// </summary>
        public InServVvCpgInfoItem()
        {

        }
    }

    /* System Related Classes */

    [DataContract]
    public class GetInServSystemResult
    {
        /// <summary>
        /// Holds a single system record, not an array like the date, set and user wrappers. This
        /// public field has no initializer, so it stays null until assigned.
        /// </summary>
        [DataMember]
        public InServSystem oInServSystem;
        /// <summary>
        /// The field initializer creates a header when the wrapper is built with new.
        /// DataContractSerializer does not run initializers when deserializing, so a received
        /// wrapper's header comes only from the payload.
        /// </summary>
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
    /// <summary>
    /// Top-level getsysInd record with scalar keys plus structured members. Capacity appears both
    /// as a raw dictionary and as a typed object, and node entries form a bounded list.
    /// </summary>
    [CalvivoTclInterface("getsysInd")]
    [DataContract]
    public class InServSystem
    {
        // Main Fields
        [DataMember, CalvivoTclField("name")]
        public string name { get; set; }
        [DataMember, CalvivoTclField("id")]
        public string id { get; set; }
        [DataMember, CalvivoTclField("master")]
        public string master { get; set; }
        /// <summary>
        /// Both bitmasks are stored as text, so bitwise tests need parsing into an integer first.
        /// </summary>
        [DataMember, CalvivoTclField("cluster_bitmask")]
        public string cluster_bitmask { get; set; }
        [DataMember, CalvivoTclField("online_bitmask")]
        public string online_bitmask { get; set; }
        [DataMember, CalvivoTclField("sernum")]
        public string sernum { get; set; }
        [DataMember, CalvivoTclField("totalchunks")]
        public string totalchunks { get; set; }
        [DataMember, CalvivoTclField("freechunks")]
        public string freechunks { get; set; }
        [DataMember, CalvivoTclField("sparechunks")]
        public string sparechunks { get; set; }
        /// <summary>
        /// The mb-suffixed sizes and the chunk counts are copied independently. No relation between
        /// them, such as used not exceeding total, is checked here.
        /// </summary>
        [DataMember, CalvivoTclField("ldspacemb")]
        public string ldspacemb { get; set; }
        [DataMember, CalvivoTclField("usedldspacemb")]
        public string usedldspacemb { get; set; }
        [DataMember, CalvivoTclField("vvadmmb")]
        public string vvadmmb { get; set; }
        [DataMember, CalvivoTclField("vvsnapmb")]
        public string vvsnapmb { get; set; }
        [DataMember, CalvivoTclField("vvusermb")]
        public string vvusermb { get; set; }
        [DataMember, CalvivoTclField("vvtotmb")]
        public string vvtotmb { get; set; }
        [DataMember, CalvivoTclField("systemmodel")]
        public string systemmodel { get; set; }
        [DataMember, CalvivoTclField("wwn")]
        public string wwn { get; set; }
        [DataMember, CalvivoTclField("systype")]
        public string systype { get; set; }
        [DataMember, CalvivoTclField("location")]
        public string location { get; set; }
        [DataMember, CalvivoTclField("owner")]
        public string owner { get; set; }
        [DataMember, CalvivoTclField("contact")]
        public string contact { get; set; }
        [DataMember, CalvivoTclField("comment")]
        public string comment { get; set; }
        [DataMember, CalvivoTclField("timezone")]
        public string timezone { get; set; }
        [DataMember, CalvivoTclField("totalnodes")]
        public string totalnodes { get; set; }
        [DataMember, CalvivoTclField("quadport")]
        public string quadport { get; set; }
        [DataMember, CalvivoTclField("syspcfg")]
        public string syspcfg { get; set; }
        [DataMember, CalvivoTclField("sysparms")]
        public string sysparms { get; set; }

        /// <summary>
        /// Keyed "_capacity" but declares CalvivoTclListName "capacity", the same key the typed
        /// capacity property uses. This member keeps the raw name-to-value pairs as a
        /// Dictionary&lt;string,string&gt;.
        /// </summary>
        [DataMember, CalvivoTclField("_capacity", CalvivoTclListName = "capacity")]
        public Dictionary<string, string> _capacity { get; set; }

        /// <summary>
        /// Declared as a TclList with element type InServSystemCapacity, whose keys all begin with
        /// "capacity,".
        /// </summary>
        [DataMember, CalvivoTclField("capacity", CalvivoTclInterfaceFieldType.TclList, typeof(InServSystemCapacity))]
        public InServSystemCapacity capacity { get; set; }

        // System Capacity Fields
        [DataMember]
        public InServSystemCapacity _SystemCapacity { get; set; }

        // System Node Fields
        [DataMember, CalvivoTclField("node0", CalvivoTclInterfaceFieldType.FixedLengthInlineArrayOfTclLists, typeof(InServSystemNode), MaxNumElements = 8)]
        public List<InServSystemNode> Nodes { get; set; }

        /// <summary>
        /// Leaves every member null, including capacity, _capacity, _SystemCapacity and Nodes.
        /// _SystemCapacity has no CalvivoTclField, so it is serialized but bound to no key. Nodes
        /// is declared as FixedLengthInlineArrayOfTclLists starting at key node0, with
        /// MaxNumElements 8, which caps node entries at eight.
        /// </summary>
        public InServSystem()
        {

        }
    }
    /// <summary>
    /// Each fan reading appears under both an Int key and a Str key, for example statusInt and
    /// statusStr. Both are held as strings, and all keys are prefixed with fan.
    /// </summary>
    [CalvivoTclInterface("getsysInd")]
    [DataContract]
    public class InServSystemFan
    {
        // Basic Fields
        [DataMember, CalvivoTclField("fan,priNodeID")]
        public string priNodeID { get; set; }
        [DataMember, CalvivoTclField("fan,secNodeID")]
        public string secNodeID { get; set; }
        [DataMember, CalvivoTclField("fan,fanID")]
        public string fanID { get; set; }

        // Int Versions of Fields
        [DataMember, CalvivoTclField("fan,speedInt")]
        public string speedInt { get; set; }
        [DataMember, CalvivoTclField("fan,statusInt")]
        public string statusInt { get; set; }
        [DataMember, CalvivoTclField("fan,ledInt")]
        public string ledInt { get; set; }

        // String Versions of Fields
        [DataMember, CalvivoTclField("fan,speedStr")]
        public string speedStr { get; set; }
        [DataMember, CalvivoTclField("fan,statusStr")]
        public string statusStr { get; set; }
        [DataMember, CalvivoTclField("fan,ledStr")]
        public string ledStr { get; set; }

        /// <summary>
        /// Like the other Int keys, stateFlagsInt is text and must be parsed before any bit test.
        /// </summary>
        [DataMember, CalvivoTclField("fan,stateFlagsInt")]
        public string stateFlagsInt { get; set; }
    }
    /// <summary>
    /// Each property is copied from its own "capacity,&lt;name&gt;" key, and none is computed from
    /// the others. A relation such as cpgs_copy equalling cpgs_copy_used plus cpgs_copy_unused is
    /// therefore not enforced.
    /// </summary>
    [CalvivoTclInterface("getsysInd")]
    [DataContract]
    public class InServSystemCapacity
    {
        // Used Capacity
        [DataMember, CalvivoTclField("capacity,total")]
        public string total { get; set; }
        [DataMember, CalvivoTclField("capacity,allocate")]
        public string allocate { get; set; }

        // Volumes Capacity
        [DataMember, CalvivoTclField("capacity,volumes")]
        public string volumes { get; set; }
        /// <summary>
        /// basevvs and its user, copy and admin parts are separate keys. The parts are not summed
        /// or checked against basevvs.
        /// </summary>
        [DataMember, CalvivoTclField("capacity,basevvs")]
        public string basevvs { get; set; }
        [DataMember, CalvivoTclField("capacity,basevvs_user")]
        public string basevvs_user { get; set; }
        [DataMember, CalvivoTclField("capacity,basevvs_copy")]
        public string basevvs_copy { get; set; }
        [DataMember, CalvivoTclField("capacity,basevvs_admin")]
        public string basevvs_admin { get; set; }

        // CPG Capacity
        [DataMember, CalvivoTclField("capacity,cpgs")]
        public string cpgs { get; set; }
        [DataMember, CalvivoTclField("capacity,cpgs_copy")]
        public string cpgs_copy { get; set; }
        [DataMember, CalvivoTclField("capacity,cpgs_copy_used")]
        public string cpgs_copy_used { get; set; }
        [DataMember, CalvivoTclField("capacity,cpgs_copy_unused")]
        public string cpgs_copy_unused { get; set; }
        [DataMember, CalvivoTclField("capacity,cpgs_admin")]
        public string cpgs_admin { get; set; }
        [DataMember, CalvivoTclField("capacity,cpgs_admin_used")]
        public string cpgs_admin_used { get; set; }
        [DataMember, CalvivoTclField("capacity,cpgs_admin_unused")]
        public string cpgs_admin_unused { get; set; }

        // System Capacity
        [DataMember, CalvivoTclField("capacity,unmapped")]
        public string unmapped { get; set; }
        [DataMember, CalvivoTclField("capacity,system")]
        public string system { get; set; }
        [DataMember, CalvivoTclField("capacity,system_internal")]
        public string system_internal { get; set; }
        [DataMember, CalvivoTclField("capacity,system_spare")]
        public string system_spare { get; set; }
        /// <summary>
        /// The used and unused spare values are independent strings, like the CPG pairs above.
        /// </summary>
        [DataMember, CalvivoTclField("capacity,system_spare_used")]
        public string system_spare_used { get; set; }
        [DataMember, CalvivoTclField("capacity,system_spare_unused")]
        public string system_spare_unused { get; set; }

        // Free Capacity
        [DataMember, CalvivoTclField("capacity,free")]
        public string free { get; set; }
        [DataMember, CalvivoTclField("capacity,free_init")]
        public string free_init { get; set; }
        [DataMember, CalvivoTclField("capacity,free_uninit")]
        public string free_uninit { get; set; }

        /// <summary>
        /// failed is outside the commented groups and is bound, like the rest, to its own key.
        /// </summary>
        [DataMember, CalvivoTclField("capacity,failed")]
        public string failed { get; set; }

    }
    /// <summary>
    /// One element of InServSystem.Nodes, with every key prefixed node even though the list is
    /// declared starting at node0.
    /// </summary>
    [CalvivoTclInterface("getsysInd")]
    [DataContract]
    public class InServSystemNode
    {
        [DataMember, CalvivoTclField("node,cbios_version")]
        public string cbios_version { get; set; }
        [DataMember, CalvivoTclField("node,nodepos_bitmask")]
        public string nodepos_bitmask { get; set; }
        /// <summary>
        /// rev_major, rev_minor and rev_release are separate strings, so a combined version has to
        /// be assembled by the caller.
        /// </summary>
        [DataMember, CalvivoTclField("node,rev_major")]
        public string rev_major { get; set; }
        [DataMember, CalvivoTclField("node,rev_minor")]
        public string rev_minor { get; set; }
        [DataMember, CalvivoTclField("node,rev_release")]
        public string rev_release { get; set; }
        [DataMember, CalvivoTclField("node,mhz")]
        public string mhz { get; set; }
        [DataMember, CalvivoTclField("node,hname")]
        public string hname { get; set; }
        [DataMember, CalvivoTclField("node,cpumem")]
        public string cpumem { get; set; }
        [DataMember, CalvivoTclField("node,eamem")]
        public string eamem { get; set; }
        [DataMember, CalvivoTclField("node,ncpus")]
        public string ncpus { get; set; }
        /// <summary>
        /// cpusernumlist and cpuinfo are mapped as single strings, so any inner structure they
        /// carry stays unparsed.
        /// </summary>
        [DataMember, CalvivoTclField("node,cpusernumlist")]
        public string cpusernumlist { get; set; }
        [DataMember, CalvivoTclField("node,bus_speed")]
        public string bus_speed { get; set; }
        [DataMember, CalvivoTclField("node,cptype")]
        public string cptype { get; set; }
        [DataMember, CalvivoTclField("node,nstat")]
        public string nstat { get; set; }
        [DataMember, CalvivoTclField("node,rcode")]
        public string rcode { get; set; }
        [DataMember, CalvivoTclField("node,cpuinfo")]
        public string cpuinfo { get; set; }
        [DataMember, CalvivoTclField("node,stext")]
        public string stext { get; set; }
        [DataMember, CalvivoTclField("node,psnum")]
        public string psnum { get; set; }
        /// <summary>
        /// bat0 and bat1 are fixed separate properties, so a node with more batteries has no slot
        /// for them here.
        /// </summary>
        [DataMember, CalvivoTclField("node,bat0")]
        public string bat0 { get; set; }
        [DataMember, CalvivoTclField("node,bat1")]
        public string bat1 { get; set; }
        [DataMember, CalvivoTclField("node,cache_en")]
        public string cache_en { get; set; }
        [DataMember, CalvivoTclField("node,uptime")]
        public string uptime { get; set; }

    }

    /* Date Related Classes */

    [DataContract]
    public class GetInServDateResult
    {
        /// <summary>
        /// The array is null until assigned, so consumers need to distinguish null from an empty
        /// array.
        /// </summary>
        [DataMember]
        public InServDate[] oInServDate;
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
    /// <summary>
    /// Pairs a node key with a datetime string. No DateTime parsing is done, so format and time
    /// zone are whatever the source string holds.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getdateInd")]
    public class InServDate
    {
        [DataMember, CalvivoTclField("node")]
        public string node { get; set; }
        [DataMember, CalvivoTclField("datetime")]
        public string datetime { get; set; }
    }

    /* VVSet and HostSet Related Classes */

    [DataContract]
    public class GetInServVVSetResult
    {
        /// <summary>
        /// The VV-set and host-set wrappers both use InServSet, so the element class itself does
        /// not tell the two apart beyond the values it carries.
        /// </summary>
        [DataMember]
        public InServSet[] oInServVVSet;
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
    [DataContract]
    public class GetInServHostSetResult
    {
        /// <summary>
        /// Null until assigned, like the VV-set array above.
        /// </summary>
        [DataMember]
        public InServSet[] oInServHostSet;
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
    /// <summary>
    /// Records read from getsetInd, with scalar id, name, domain, comment and type keys plus a
    /// member list.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getsetInd")]
    public class InServSet
    {
        [DataMember, CalvivoTclField("id")]
        public string id { get; set; }
        [DataMember, CalvivoTclField("name")]
        public string name { get; set; }
        [DataMember, CalvivoTclField("domain")]
        public string domain { get; set; }
        [DataMember, CalvivoTclField("comment")]
        public string comment { get; set; }
        [DataMember, CalvivoTclField("type")]
        public string type { get; set; }

        /// <summary>
        /// Declared as ArrayList with element type string, so each member is a bare string, not an
        /// InServSetMember.
        /// </summary>
        [DataMember, CalvivoTclField("members", CalvivoTclInterfaceFieldType.ArrayList, typeof(string))]
        public List<string> members { get; set; }
    }

    /// <summary>
    /// Carries DataMember and CalvivoTclField but neither DataContract nor CalvivoTclInterface,
    /// unlike the record classes around it.
    /// </summary>
    public class InServSetMember
    {
        [DataMember, CalvivoTclField("id")]
        public string id { get; set; }
    }

    /* User Related Classes */

    [DataContract]
    public class GetInServUserResult
    {
        /// <summary>
        /// Array of user records, null until assigned.
        /// </summary>
        [DataMember]
        public InServUser[] oInServUser;
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
    /// <summary>
    /// Each user holds a username plus a list of domain entries.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getuserInd")]
    public class InServUser
    {
        [DataMember, CalvivoTclField("username")]
        public string username { get; set; }

        /// <summary>
        /// Declared as TclListOfTclLists with element type InServUserDomain, whose keys use the
        /// same domains prefix as this field.
        /// </summary>
        [DataMember, CalvivoTclField("domains", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServUserDomain))]
        public List<InServUserDomain> domains { get; set; }
    }
    /// <summary>
    /// Used by both InServUser and InServUserConn, yet its attribute names only getuserInd.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getuserInd")]
    public class InServUserDomain
    {
        [DataMember, CalvivoTclField("domains,name")]
        public string name { get; set; }
        /// <summary>
        /// priv has an Int counterpart, privInt, and isdefault is also kept as text rather than
        /// bool.
        /// </summary>
        [DataMember, CalvivoTclField("domains,priv")]
        public string priv { get; set; }
        [DataMember, CalvivoTclField("domains,isdefault")]
        public string isdefault { get; set; }
        [DataMember, CalvivoTclField("domains,id")]
        public string id { get; set; }
        [DataMember, CalvivoTclField("domains,privInt")]
        public string privInt { get; set; }
    }

    [DataContract]
    public class GetInServUserConnResult
    {
        /// <summary>
        /// Array of connection records, null until assigned.
        /// </summary>
        [DataMember]
        public InServUserConn[] oInServUserConn;
        [DataMember]
        public ResponseHeader RespHeader = new ResponseHeader();
    }
    /// <summary>
    /// Each connection record is read from getuserconnInd and reuses InServUserDomain for its
    /// domain list.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getuserconnInd")]
    public class InServUserConn
    {
        [DataMember, CalvivoTclField("pid")]
        public string pid { get; set; }
        [DataMember, CalvivoTclField("name")]
        public string name { get; set; }
        [DataMember, CalvivoTclField("addr")]
        public string addr { get; set; }
        [DataMember, CalvivoTclField("client")]
        public string client { get; set; }
        /// <summary>
        /// level and levelInt are separate keys, both held as strings.
        /// </summary>
        [DataMember, CalvivoTclField("level")]
        public string level { get; set; }
        [DataMember, CalvivoTclField("levelInt")]
        public string levelInt { get; set; }
        /// <summary>
        /// Same declaration as InServUser.domains, so both records produce identical
        /// InServUserDomain entries.
        /// </summary>
        [DataMember, CalvivoTclField("domains", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServUserDomain))]
        public List<InServUserDomain> domains { get; set; }
        [DataMember, CalvivoTclField("ctime")]
        public string ctime { get; set; }
        /// <summary>
        /// ctime and ctimeSecs are separate keys, and neither is converted to a DateTime or a
        /// number here.
        /// </summary>
        [DataMember, CalvivoTclField("ctimeSecs")]
        public string ctimeSecs { get; set; }
        /// <summary>
        /// current and isCurrent are both strings bound to different keys; nothing here keeps them
        /// consistent.
        /// </summary>
        [DataMember, CalvivoTclField("current")]
        public string current { get; set; }
        [DataMember, CalvivoTclField("isCurrent")]
        public string isCurrent { get; set; }
    }

}
