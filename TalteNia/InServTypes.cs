/*
 * Defines the data contract for a type translation table: one InServTypes object holds many lists
 * of InServTypesMap entries, each tagged with its own Calvivo Tcl name as a list of lists. Every
 * property is public to read but has an internal setter, so only code in the same assembly, or a
 * serializer that sets non-public members, can replace a list. No property has an initializer, so
 * a list the source did not supply stays null and readers must check before use. The tag strings
 * equal the property names throughout.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using TalteNia;

namespace TalteNia
{
    /// <summary>
    /// InServTypes structure - interface type name gettypesxlatInd
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("gettypesxlatInd")]
    
    public class InServTypes
    {
	         /// <summary>
	         /// Same tag kind and element type as every other list in this class; only the tag name
	         /// differs, so another list follows this same pattern with a new name.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("vvstate", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> vvstate {get;   internal set;} 
	
	         /// <summary>
	         /// The internal setter stops outside code from assigning a new list, but the List
	         /// itself is mutable, so outside code can still add or remove entries.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("ldstate", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> ldstate {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("cpgstate", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> cpgstate {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("chstate", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> chstate {get;   internal set;} 
	
	         /// <summary>
	         /// fan_speed, jb_fan_state and sys_fan_state are three separate tags, each with its
	         /// own list.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("fan_speed", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> fan_speed {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("ldchposflag", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> ldchposflag {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("hwpin", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> hwpin {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("sfp_monitor", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> sfp_monitor {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("vlmtype", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> vlmtype {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("hajbod", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> hajbod {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("pcicard_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> pcicard_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("sys_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> sys_type {get;   internal set;} 
	
	         /// <summary>
	         /// The port_ lists that follow are separate tags; this class does no lookup from one
	         /// into another.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("port_rate", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_rate {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("port_topology", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_topology {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("port_class2", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_class2 {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("port_conntype", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_conntype {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("port_dev_conn", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_dev_conn {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("port_mode", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_mode {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("option", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> option {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("fw_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> fw_state {get;   internal set;} 
	
	         /// <summary>
	         /// With no Order set on any DataMember, DataContractSerializer writes these members
	         /// alphabetically, so their order in the source does not change the serialized order.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("jb_subtype", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_subtype {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("js_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> js_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_tsensst", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_tsensst {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_tempfault", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_tempfault {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_dsplst", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_dsplst {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_audalrmst", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_audalrmst {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_hostport_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_hostport_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_eshst", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_eshst {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_eeshst", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_eeshst {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_dsb_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_dsb_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_drvport_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_drvport_state {get;   internal set;} 
	
	         /// <summary>
	         /// esi_state sits among the jb_ lists but is its own tag with its own list.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("esi_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> esi_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("pdstate", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> pdstate {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("fcrc_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> fcrc_state {get;   internal set;} 
	
	         /// <summary>
	         /// component_type here and component_state further down are distinct tags with
	         /// distinct lists.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("component_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> component_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("ldsetting_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> ldsetting_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rsv_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rsv_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("link_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> link_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("node_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> node_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("ps_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> ps_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("bat_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> bat_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_ac_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_ac_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_pwrsply_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_pwrsply_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("jb_fan_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> jb_fan_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("sys_fan_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> sys_fan_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("xcb_queue", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> xcb_queue {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("pref_ch", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> pref_ch {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("dimm_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> dimm_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("task_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> task_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("drive_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> drive_type {get;   internal set;} 
	
	         /// <summary>
	         /// Seven rm_ lists follow, each under its own tag; rm_grp_vv_state is a different list
	         /// from rm_grp_state.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("rm_sys_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_sys_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rm_tgt_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_tgt_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rm_lnk_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_lnk_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rm_grp_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_grp_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rm_tgt_mode", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_tgt_mode {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rm_sys_mode", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_sys_mode {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rm_grp_vv_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_grp_vv_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("rm_tgt_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> rm_tgt_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("cage_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> cage_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("multipath_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> multipath_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("fpm_policy", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> fpm_policy {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("set_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> set_type {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("host_cap", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> host_cap {get;   internal set;} 
	
	         /// <summary>
	         /// port_config_mode and port_cfgmode at the end are separate tags with separate lists;
	         /// nothing in this class copies one into the other.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("port_config_mode", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_config_mode {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("led_color", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> led_color {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("cache_type", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> cache_type {get;   internal set;} 
	
	         /// <summary>
	         /// A list of its own; this class does not link it to the fields of the Alert contract.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("alert_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> alert_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("vv_space", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> vv_space {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("component_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> component_state {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("event_severity", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> event_severity {get;   internal set;} 
	
	         [DataMember]
            [CalvivoTclField("movech_state", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> movech_state {get;   internal set;} 
	
	         /// <summary>
	         /// Last list in the class; a list added after it follows the same three-part pattern
	         /// of DataMember, CalvivoTclField and internal setter.
	         /// </summary>
	         [DataMember]
            [CalvivoTclField("port_cfgmode", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.InServTypesMap))]
            public List<TalteNia.InServTypesMap> port_cfgmode {get;   internal set;} 
	

    }


}
