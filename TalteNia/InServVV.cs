/*
 * Describes one VV record as a data contract in which InServVV holds string properties, each
 * tagged with a CalvivoTclField key equal to its own name. It nests three InServVvStatItem and
 * three LdData values, each marked as a single TclList entry. InServVvStatItem shares the
 * "getvvInd" interface name and prefixes its keys with "sstat,"; LdData uses "lddataInd". Most
 * setters are internal, so outside this assembly only a few members can be assigned.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
    /// <summary>
    /// DataContract and DataMember give no Name, so the class and member names are the serialized
    /// names; renaming a property changes the message format but leaves its CalvivoTclField key,
    /// which stays in the quoted string.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getvvInd")]
    public class InServVV
    {
        /// <summary>
        /// The internal setter lets code in this assembly fill the value while other assemblies can
        /// only read it; the same holds for every member below that shows internal set.
        /// </summary>
        [DataMember]
        [CalvivoTclField("id")]
        public string id { get; internal set; }

        /// <summary>
        /// One of the few publicly settable members, along with blocksize, virtualsz, wwn,
        /// usr_cpg_name, snp_cpg_name, awarn, alimit, awarn2, alimit2 and creatime.
        /// </summary>
        [DataMember]
        [CalvivoTclField("name")]
        public string name { get; set; }

        [DataMember]
        [CalvivoTclField("started")]
        public string started { get; internal set; }

        [DataMember]
        [CalvivoTclField("unavailable")]
        public string unavailable { get; internal set; }

        [DataMember]
        [CalvivoTclField("ro")]
        public string ro { get; internal set; }

        [DataMember]
        [CalvivoTclField("blocksize")]
        public string blocksize { get; set; }

        /// <summary>
        /// Every value here, including ones that look numeric, is a string; the class does no
        /// conversion, so callers parse before comparing or adding, and an unset value stays null.
        /// </summary>
        [DataMember]
        [CalvivoTclField("admsz")]
        public string admsz { get; internal set; }

        [DataMember]
        [CalvivoTclField("usrsz")]
        public string usrsz { get; internal set; }

        [DataMember]
        [CalvivoTclField("snapsz")]
        public string snapsz { get; internal set; }

        [DataMember]
        [CalvivoTclField("virtualsz")]
        public string virtualsz { get; set; }

        /// <summary>
        /// admszr, usrszr, snapszr and virtualszr are separate strings from admsz, usrsz, snapsz
        /// and virtualsz; nothing here derives one set from the other.
        /// </summary>
        [DataMember]
        [CalvivoTclField("admszr")]
        public string admszr { get; internal set; }

        [DataMember]
        [CalvivoTclField("usrszr")]
        public string usrszr { get; internal set; }

        [DataMember]
        [CalvivoTclField("snapszr")]
        public string snapszr { get; internal set; }

        [DataMember]
        [CalvivoTclField("virtualszr")]
        public string virtualszr { get; internal set; }

        /// <summary>
        /// Marked as a single TclList with element type InServVvStatItem, matching the property
        /// type, unlike the list-of-lists fields elsewhere that back a List. Null until assigned.
        /// </summary>
        [DataMember]
        [CalvivoTclField("sadmstat", CalvivoTclInterfaceFieldType.TclList, typeof (InServVvStatItem))]
        public InServVvStatItem sadmstat { get; internal set; }

        [DataMember]
        [CalvivoTclField("sdatastat", CalvivoTclInterfaceFieldType.TclList, typeof (InServVvStatItem))]
        public InServVvStatItem sdatastat { get; internal set; }

        [DataMember]
        [CalvivoTclField("susrstat", CalvivoTclInterfaceFieldType.TclList, typeof (InServVvStatItem))]
        public InServVvStatItem susrstat { get; internal set; }

        [DataMember]
        [CalvivoTclField("prnt")]
        public string prnt { get; internal set; }

        [DataMember]
        [CalvivoTclField("roch")]
        public string roch { get; internal set; }

        [DataMember]
        [CalvivoTclField("rwch")]
        public string rwch { get; internal set; }

        [DataMember]
        [CalvivoTclField("physprnt")]
        public string physprnt { get; internal set; }

        [DataMember]
        [CalvivoTclField("physprntsrcblocks")]
        public string physprntsrcblocks { get; internal set; }

        [DataMember]
        [CalvivoTclField("physcomplete")]
        public string physcomplete { get; internal set; }

        /// <summary>
        /// copyofname and copyofid are independent strings; nothing here keeps the two consistent.
        /// </summary>
        [DataMember]
        [CalvivoTclField("copyofname")]
        public string copyofname { get; internal set; }

        [DataMember]
        [CalvivoTclField("copyofid")]
        public string copyofid { get; internal set; }

        [DataMember]
        [CalvivoTclField("stalesv")]
        public string stalesv { get; internal set; }

        [DataMember]
        [CalvivoTclField("admck")]
        public string admck { get; internal set; }

        [DataMember]
        [CalvivoTclField("admok")]
        public string admok { get; internal set; }

        [DataMember]
        [CalvivoTclField("physcopy")]
        public string physcopy { get; internal set; }

        [DataMember]
        [CalvivoTclField("promote")]
        public string promote { get; internal set; }

        [DataMember]
        [CalvivoTclField("cpfail")]
        public string cpfail { get; internal set; }

        /// <summary>
        /// master, replicant and replicant2 are independent strings; no check here relates their
        /// values.
        /// </summary>
        [DataMember]
        [CalvivoTclField("master")]
        public string master { get; internal set; }

        [DataMember]
        [CalvivoTclField("replicant")]
        public string replicant { get; internal set; }

        [DataMember]
        [CalvivoTclField("replicant2")]
        public string replicant2 { get; internal set; }

        [DataMember]
        [CalvivoTclField("wwn")]
        public string wwn { get; set; }

        [DataMember]
        [CalvivoTclField("policies")]
        public string policies { get; internal set; }

        /// <summary>
        /// policies and pol_str are separate strings; nothing in this class derives one from the
        /// other.
        /// </summary>
        [DataMember]
        [CalvivoTclField("pol_str")]
        public string pol_str { get; internal set; }

        [DataMember]
        [CalvivoTclField("tptype")]
        public string tptype { get; internal set; }

        [DataMember]
        [CalvivoTclField("cpgid")]
        public string cpgid { get; internal set; }

        [DataMember]
        [CalvivoTclField("usr_cpg_name")]
        public string usr_cpg_name { get; set; }

        [DataMember]
        [CalvivoTclField("snp_cpg_name")]
        public string snp_cpg_name { get; set; }

        /// <summary>
        /// awarn, alimit and their counterparts with a 2 suffix are publicly settable, while the
        /// post-prefixed members next to them are internal-only.
        /// </summary>
        [DataMember]
        [CalvivoTclField("awarn")]
        public string awarn { get; set; }

        [DataMember]
        [CalvivoTclField("alimit")]
        public string alimit { get; set; }

        /// <summary>
        /// Several post-prefixed values have a twin with a Secs suffix further down; both are
        /// stored as given, and assigning one leaves the other untouched.
        /// </summary>
        [DataMember]
        [CalvivoTclField("postwarn")]
        public string postwarn { get; internal set; }

        [DataMember]
        [CalvivoTclField("postlimit")]
        public string postlimit { get; internal set; }

        [DataMember]
        [CalvivoTclField("postsafail")]
        public string postsafail { get; internal set; }

        [DataMember]
        [CalvivoTclField("postsdfail")]
        public string postsdfail { get; internal set; }

        [DataMember]
        [CalvivoTclField("awarn2")]
        public string awarn2 { get; set; }

        [DataMember]
        [CalvivoTclField("alimit2")]
        public string alimit2 { get; set; }

        [DataMember]
        [CalvivoTclField("postwarn2")]
        public string postwarn2 { get; internal set; }

        [DataMember]
        [CalvivoTclField("postlimit2")]
        public string postlimit2 { get; internal set; }

        [DataMember]
        [CalvivoTclField("postsdfail2")]
        public string postsdfail2 { get; internal set; }

        [DataMember]
        [CalvivoTclField("actualusedsa")]
        public string actualusedsa { get; internal set; }

        [DataMember]
        [CalvivoTclField("actualusedsd")]
        public string actualusedsd { get; internal set; }

        [DataMember]
        [CalvivoTclField("actualusedsd2")]
        public string actualusedsd2 { get; internal set; }

        [DataMember]
        [CalvivoTclField("actualusedupdated")]
        public string actualusedupdated { get; internal set; }

        [DataMember]
        [CalvivoTclField("rcopystatus")]
        public string rcopystatus { get; internal set; }

        [DataMember]
        [CalvivoTclField("domain")]
        public string domain { get; internal set; }

        [DataMember]
        [CalvivoTclField("usrcpgid")]
        public string usrcpgid { get; internal set; }

        [DataMember]
        [CalvivoTclField("geom_spt")]
        public string geom_spt { get; internal set; }

        [DataMember]
        [CalvivoTclField("geom_hpc")]
        public string geom_hpc { get; internal set; }

        /// <summary>
        /// Flags with an is prefix are strings, not bool, so a test must compare text, and an unset
        /// flag is null rather than false.
        /// </summary>
        [DataMember]
        [CalvivoTclField("isMultiSpace")]
        public string isMultiSpace { get; internal set; }

        [DataMember]
        [CalvivoTclField("isSnapshotDisable")]
        public string isSnapshotDisable { get; internal set; }

        /// <summary>
        /// Despite the Int suffix, these and overallStateInt are strings; parse them, for example
        /// with int.Parse, before comparing to numbers, and note that int.Parse throws
        /// ArgumentNullException on a null value.
        /// </summary>
        [DataMember]
        [CalvivoTclField("failedStatesInt")]
        public string failedStatesInt { get; internal set; }

        [DataMember]
        [CalvivoTclField("degradedStatesInt")]
        public string degradedStatesInt { get; internal set; }

        [DataMember]
        [CalvivoTclField("additionalStatesInt")]
        public string additionalStatesInt { get; internal set; }

        [DataMember]
        [CalvivoTclField("isBaseTP")]
        public string isBaseTP { get; internal set; }

        [DataMember]
        [CalvivoTclField("isSnapDynamic")]
        public string isSnapDynamic { get; internal set; }

        [DataMember]
        [CalvivoTclField("isPolStaless")]
        public string isPolStaless { get; internal set; }

        [DataMember]
        [CalvivoTclField("isPolOnehost")]
        public string isPolOnehost { get; internal set; }

        [DataMember]
        [CalvivoTclField("isPolSystem")]
        public string isPolSystem { get; internal set; }

        [DataMember]
        [CalvivoTclField("isPolTpbzero")]
        public string isPolTpbzero { get; internal set; }

        [DataMember]
        [CalvivoTclField("isPolZeroPageDetect")]
        public string isPolZeroPageDetect { get; internal set; }

        /// <summary>
        /// creatime is publicly settable while creatimeSecs below is internal; the class does not
        /// keep the two in step.
        /// </summary>
        [DataMember]
        [CalvivoTclField("creatime")]
        public string creatime { get; set; }

        /// <summary>
        /// Three LdData members, each a single TclList entry of type LdData; LdData carries its own
        /// interface name, lddataInd, unlike the getvvInd shared by InServVV and InServVvStatItem.
        /// </summary>
        [DataMember]
        [CalvivoTclField("lddata_user", CalvivoTclInterfaceFieldType.TclList, typeof (LdData))]
        public LdData lddata_user { get; internal set; }

        [DataMember]
        [CalvivoTclField("lddata_snp", CalvivoTclInterfaceFieldType.TclList, typeof (LdData))]
        public LdData lddata_snp { get; internal set; }

        [DataMember]
        [CalvivoTclField("lddata_adm", CalvivoTclInterfaceFieldType.TclList, typeof (LdData))]
        public LdData lddata_adm { get; internal set; }

        [DataMember]
        [CalvivoTclField("isRO")]
        public string isRO { get; internal set; }

        [DataMember]
        [CalvivoTclField("creatimeSecs")]
        public string creatimeSecs { get; internal set; }

        [DataMember]
        [CalvivoTclField("overallStateInt")]
        public string overallStateInt { get; internal set; }

        [DataMember]
        [CalvivoTclField("postwarnSecs")]
        public string postwarnSecs { get; internal set; }

        [DataMember]
        [CalvivoTclField("postlimitSecs")]
        public string postlimitSecs { get; internal set; }

        [DataMember]
        [CalvivoTclField("postsafailSecs")]
        public string postsafailSecs { get; internal set; }

        [DataMember]
        [CalvivoTclField("postwarn2Secs")]
        public string postwarn2Secs { get; internal set; }

        [DataMember]
        [CalvivoTclField("postlimit2Secs")]
        public string postlimit2Secs { get; internal set; }

        [DataMember]
        [CalvivoTclField("postsdfail2Secs")]
        public string postsdfail2Secs { get; internal set; }

        /// <summary>
        /// The three task id members are strings left null until set.
        /// </summary>
        [DataMember]
        [CalvivoTclField("phcopyTaskId")]
        public string phcopyTaskId { get; internal set; }

        [DataMember]
        [CalvivoTclField("ssTaskId")]
        public string ssTaskId { get; internal set; }

        [DataMember]
        [CalvivoTclField("usrtuneTaskId")]
        public string usrtuneTaskId { get; internal set; }

        [DataMember]
        [CalvivoTclField("expiretimeSecs")]
        public string expiretimeSecs { get; internal set; }

        [DataMember]
        [CalvivoTclField("expiretime")]
        public string expiretime { get; internal set; }

        [DataMember]
        [CalvivoTclField("comment")]
        public string comment { get; internal set; }

        [DataMember]
        [CalvivoTclField("spacecalctimeSecs")]
        public string spacecalctimeSecs { get; internal set; }

        /// <summary>
        /// The blank line between these attributes and the property does not detach them; both
        /// still apply to retentimeSecs.
        /// </summary>
        [DataMember]
        [CalvivoTclField("retentimeSecs")]

        public string retentimeSecs { get; internal set; }

        [DataMember]
        [CalvivoTclField("retentime")]
        public string retentime { get; internal set; }
    }

    /// <summary>
    /// Its four keys put a "sstat," prefix before the member name, and it shares the "getvvInd"
    /// interface name with InServVV; setters are public here, so any caller can fill an item.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getvvInd")]
    public class InServVvStatItem
    {
        /// <summary>
        /// All four values are strings; any arithmetic between them is left to the caller after
        /// parsing.
        /// </summary>
        [DataMember]
        [CalvivoTclField("sstat,l2total")]
        public string l2total { get; set; }

        [DataMember]
        [CalvivoTclField("sstat,l2free")]
        public string l2free { get; set; }

        [DataMember]
        [CalvivoTclField("sstat,dbtotal")]
        public string dbtotal { get; set; }

        [DataMember]
        [CalvivoTclField("sstat,dbnow")]
        public string dbnow { get; set; }
    }

    /// <summary>
    /// All nine members are public, settable strings keyed by their own names; an instance appears
    /// in InServVV as lddata_user, lddata_snp and lddata_adm.
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("lddataInd")]
    public class LdData
    {
        [DataMember]
        [CalvivoTclField("raid")]
        public string raid { get; set; }

        [DataMember]
        [CalvivoTclField("avail")]
        public string avail { get; set; }

        [DataMember]
        [CalvivoTclField("cfgavail")]
        public string cfgavail { get; set; }

        [DataMember]
        [CalvivoTclField("setsize")]
        public string setsize { get; set; }

        [DataMember]
        [CalvivoTclField("rowsize")]
        public string rowsize { get; set; }

        [DataMember]
        [CalvivoTclField("stepsize")]
        public string stepsize { get; set; }

        /// <summary>
        /// Held as a string despite the Int suffix, like the Int-suffixed members of InServVV.
        /// </summary>
        [DataMember]
        [CalvivoTclField("devtypeInt")]
        public string devtypeInt { get; set; }

        [DataMember]
        [CalvivoTclField("devspeed")]
        public string devspeed { get; set; }

        /// <summary>
        /// setdata is a single string like the rest; the class does not split it into parts.
        /// </summary>
        [DataMember]
        [CalvivoTclField("setdata")]
        public string setdata { get; set; }
    }
}
