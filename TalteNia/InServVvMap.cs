/*
 * Describes a VV map record as six lists of InServVvMapItem, each marked as a list of lists with
 * that element type, under the interface name "getvvmapInd" shared by both classes. Items hold
 * four strings whose keys add a "map," prefix to the member name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalteNia
{
    [DataContract]
    [CalvivoTclInterface("getvvmapInd")]
    public class InServVvMap
    {
        /// <summary>
        /// No list is initialized, so each stays null until assigned; check for null before
        /// iterating any of the six.
        /// </summary>
        [DataMember]
        [CalvivoTclField("sa", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServVvMapItem))]
        public List<InServVvMapItem> sa { get; set; }

        [DataMember]
        [CalvivoTclField("sd", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServVvMapItem))]
        public List<InServVvMapItem> sd { get; set; }

        [DataMember]
        [CalvivoTclField("usr", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServVvMapItem))]
        public List<InServVvMapItem> usr { get; set; }

        /// <summary>
        /// The new_-prefixed lists are separate from sa, sd and usr; nothing here copies or
        /// compares items between them.
        /// </summary>
        [DataMember]
        [CalvivoTclField("new_sa", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServVvMapItem))]
        public List<InServVvMapItem> new_sa { get; set; }

        [DataMember]
        [CalvivoTclField("new_sd", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServVvMapItem))]
        public List<InServVvMapItem> new_sd { get; set; }

        [DataMember]
        [CalvivoTclField("new_usr", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(InServVvMapItem))]
        public List<InServVvMapItem> new_usr { get; set; }
    }

    [DataContract]
    [CalvivoTclInterface("getvvmapInd")]
    public class InServVvMapItem
    {
        /// <summary>
        /// All four values are kept as text, so a caller must parse them before any arithmetic; no
        /// conversion happens in this class.
        /// </summary>
        [DataMember]
        [CalvivoTclField("map,vvoff")]
        public string vvoff { get; set; }

        [DataMember]
        [CalvivoTclField("map,length")]
        public string length { get; set; }

        [DataMember]
        [CalvivoTclField("map,ldid")]
        public string ldid { get; set; }

        [DataMember]
        [CalvivoTclField("map,ldoff")]
        public string ldoff { get; set; }
    }
}
