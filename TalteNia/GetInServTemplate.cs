/*
 * Describes a template record and its property entries as data contracts under the shared
 * CalvivoTcl interface name "gettemplateInd", tagging each member with a CalvivoTclField key.
 * InServTemplate holds plain strings plus a list of InServTemplatekValItem, which the attribute
 * marks as a list of lists with that element type. Each item's keys put a "kval," prefix before
 * the member name.
 */
using System.Collections.Generic;
using TalteNia;
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    [CalvivoTclInterface("gettemplateInd")]
    public class InServTemplate
    {
        [DataMember]
        [CalvivoTclField("tname")]
        public string tname { get; set; }

        [DataMember]
        [CalvivoTclField("type")]
        public string type { get; set; }

        [DataMember]
        [CalvivoTclField("desc")]
        public string desc { get; set; }

        [DataMember]
        [CalvivoTclField("ntro")]
        public string ntro { get; set; }

        /// <summary>
        /// The attribute names InServTemplatekValItem as its element type, the same type the List
        /// holds, so change the two together; the list stays null until assigned.
        /// </summary>
        [DataMember]
        [CalvivoTclField("prop", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServTemplatekValItem))]
        public List<InServTemplatekValItem> properties { get; set; }

        // Field names follow the server's spelling, including "snaphotSpace".
        [CalvivoTclField("cpg")]
        [DataMember] public string cpg{get;set;} //"CPG"
        [CalvivoTclField("snaphotSpace")][DataMember] public string snaphotSpace{get;set;} //"SA"
        [DataMember] [CalvivoTclField("snapshotStartAdr")] public string snapshotStartAdr{get;set;} //"SA Start"
        [CalvivoTclField("userSpace")][DataMember] public string userSpace{get;set;} //"SD
        /// <summary>
        /// Attribute order on a member has no effect in C#, so the mixed DataMember and
        /// CalvivoTclField order on these lines changes nothing.
        /// </summary>
        [DataMember] [CalvivoTclField("userSpaceStartAdr")]public string userSpaceStartAdr {get;set;} //"SD Start"
    }

    [DataContract]
    [CalvivoTclInterface("gettemplateInd")]
    public class InServTemplatekValItem
    {
        [DataMember]
        [CalvivoTclField("kval,option")]
        public string option { get; set; }

        [DataMember]
        [CalvivoTclField("kval,value")]
        public string value { get; set; }

        [DataMember]
        [CalvivoTclField("kval,roflag")]
        public string roflag { get; set; }

        [DataMember]
        [CalvivoTclField("kval,unspec")]
        public string unspec { get; set; }
    }
}
