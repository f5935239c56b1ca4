/*
 * Declares the data contracts a storage-array web service exchanges: login and virtual-copy
 * inputs, plus result wrappers that pair a payload with a ResponseHeader. Payload classes carry
 * CalvivoTclInterface and CalvivoTclField attributes that name a Tcl interface and, for each
 * member, a Tcl field. List members also name TclListOfTclLists and an element type, which links
 * EventLogTop to EventLog, EventLogComps and EventLogCompsContainers, and the port classes to
 * InServPortDevp. Each member marked DataMember is serialized under its member name, so renaming a
 * member changes the wire contract. Every Tcl-mapped scalar is declared string, so values pass
 * through without numeric conversion.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalteNia
{
    /// <summary>
    /// Shared status block. Each result wrapper in this file (GetEventLogResult,
    /// GetInServPortResult, GetInServRawDataResult, GetInServVCResult and GetInServTemplateResult)
    /// holds one in a field named RespHeader, filled by a field initializer.
    /// </summary>
    [DataContract] public class ResponseHeader
    {
        [DataMember] public string State{get;set;} // "State" is 0 part "server response that a request completed as expected", or 1 part "our client's response to what the server replied for what it was sent".
        [DataMember] public string ErrorMessage{get;set;} // server sets this to html-encoded (by server) but this is a web api not a web app, so why encode it?
        /// <summary>
        /// An int, so it reads 0 both for an empty result and for a header whose count was never
        /// set.
        /// </summary>
        [DataMember] public int RecordCount{get;set;}
        /// <summary>
        /// A public field rather than a property, but still serialized because it carries
        /// DataMember. The initializer gives an empty list to headers built in code.
        /// DataContractSerializer does not run field initializers when deserializing, so a received
        /// header holds whatever the payload supplies.
        /// </summary>
        [DataMember] public List<string> activityHistoryList = new List<string>(); // server sets this to html-encoded (by server) but this is a web api not a web app, so why encode it?

    }

   /// <summary>
   /// Top of an event log reply under the geteventlogtopInd interface. Its scalar members map
   /// one-to-one to Tcl fields of the same name, and evlist is its only nested member.
   /// </summary>
   [CalvivoTclInterface("geteventlogtopInd")]
   [DataContract] public class EventLogTop {
        [CalvivoTclField("nomoreevents")][DataMember] public string nomoreevents{get;set;} // "0" = false
        [CalvivoTclField("fnum")][DataMember] public string fnum{get;set;} // "0" = false
        [CalvivoTclField("token")][DataMember] public string token{get;set;}

        /// <summary>
        /// Each inner Tcl list in evlist becomes one EventLog, whose own attribute names the
        /// geteventlogInd interface. If you change either the typeof argument or the List element
        /// type, change the other to match.
        /// </summary>
        [CalvivoTclField("evlist",CalvivoTclInterfaceFieldType.TclListOfTclLists,typeof(EventLog))] // typeof is a hint as to return val, and also is checked in some cases
        [DataMember] public List<EventLog> evlist{get;set;}
        [CalvivoTclField("prstate")][DataMember] public string prstate{get;set;}
        [CalvivoTclField("prnode")][DataMember] public string prnode{get;set;}

   }

   /// <summary>
   /// One event log entry. Its Tcl field names are bare, while the nested EventLogComps and
   /// EventLogCompsContainers prefix theirs with the path from here, for example comps,id.
   /// </summary>
   [CalvivoTclInterface("geteventlogInd")]
   [DataContract] public class EventLog {
       [DataMember] [CalvivoTclField("timesecs")]    public string timesecs {get;set;}
       [DataMember] [CalvivoTclField("time")]        public string time{get;set;} // we could call [copy eventlog.time timestuff] to parse the human readable. Client should format without in Tcl so no change needed here in case Tcl format changes.
       /// <summary>
       /// This line puts CalvivoTclField before DataMember, unlike its neighbours. The order has no
       /// effect, because C# attributes on a member are unordered.
       /// </summary>
       [CalvivoTclField("hires_time")][DataMember] public string hires_time{get;set;}
       [DataMember] [CalvivoTclField("nodeid")]      public string nodeid {get;set;} // string because could be (none)
       [DataMember] [CalvivoTclField("seq")]         public string seq {get;set;}
       /// <summary>
       /// Named Class because class is a C# keyword. The Tcl field stays lowercase class, but the
       /// DataMember contract name defaults to the member name, so it serializes as Class with a
       /// capital C.
       /// </summary>
       [DataMember] [CalvivoTclField("class")]       public string Class {get;set;}
       [DataMember] [CalvivoTclField("severity")]    public string severity {get;set;} // when part of a get eventlog return, this is enum in string form e.g. "critical"
       [DataMember] [CalvivoTclField("type")]        public string type {get;set;}
       /// <summary>
       /// Stored as a single string; this contract holds no separate data_formatted member.
       /// </summary>
       [DataMember] [CalvivoTclField("data")]        public string data {get;set;} // if process_eventlog_get SMASHFACTORS(), it's new name is data_formatted and not raw
       [CalvivoTclField("components")][DataMember] public string components {get;set;} // str, "Disk:5:151/Cage:4/VVolume:6:2525"
       [DataMember] [CalvivoTclField("severityInt")] public string severityInt{get;set;} // null, or numeric as string. nulll if string conv to specfified enum
       [DataMember] [CalvivoTclField("isdatachange")]public string isdatachange {get;set;} // indexed, string because can be "true" or "false"
       /// <summary>
       /// Both components and componentsLong are kept as unparsed strings; the structured
       /// per-component form is the comps list that follows.
       /// </summary>
       [DataMember] [CalvivoTclField("componentsLong")]public string componentsLong{get;set;} // "Cage:4 (none) None; Other:1:0 msgline e445461 (Please contact your array expert immediately if this problem persists)"
       // calls spliteventlogcomps{eventlog.components eventlog.comps}  eventlog.comps="Disk:5:151/Cage:4/PDisk:8:310"
       [ CalvivoTclField("comps",CalvivoTclInterfaceFieldType.TclListOfTclLists,typeof(EventLogComps))]
       [DataMember] public List<EventLogComps>comps{get;set;}
   }



   /// <summary>
   /// One component entry inside EventLog.comps, using EventLog's geteventlogInd interface. Each
   /// Tcl field name is the comma-joined path from EventLog: comps,name is the name of one comps
   /// element, and the next level down uses comps,containers,name. Renaming comps on EventLog would
   /// mean updating these prefixes here and in EventLogCompsContainers.
   /// </summary>
   [CalvivoTclInterface("geteventlogInd")]
   [DataContract] public class EventLogComps {
         /// <summary>
         /// typeInt, idSpecified, id and name are all declared string, so numeric or flag-like
         /// values stay as received text.
         /// </summary>
         [CalvivoTclField("comps,typeInt")]    [DataMember]   public string typeInt{get;set;}
        [CalvivoTclField("comps,idSpecified")]    [DataMember] public  string idSpecified{get;set;}
        [CalvivoTclField("comps,id")]    [DataMember] public  string id{get;set;}
         [CalvivoTclField("comps,name")]    [DataMember] public  string name{get;set;}
        /// <summary>
        /// Second level of nesting. Each inner list in containers becomes one
        /// EventLogCompsContainers, whose field paths extend this class's path with containers.
        /// </summary>
        [CalvivoTclField("comps,containers",CalvivoTclInterfaceFieldType.TclListOfTclLists,typeof(EventLogCompsContainers))]    [DataMember] public List<EventLogCompsContainers> containers{get;set;}
   }

   /// <summary>
   /// Has the same four scalar fields as EventLogComps but no list member, so the event log tree
   /// ends at this level. Its paths carry two prefixes, comps and containers, one for each level
   /// above it.
   /// </summary>
   [CalvivoTclInterface("geteventlogInd")]
   [DataContract] public class EventLogCompsContainers {
         [CalvivoTclField("comps,containers,typeInt")]    [DataMember]   public string typeInt{get;set;}
        [CalvivoTclField("comps,containers,idSpecified")]    [DataMember] public  string idSpecified{get;set;}
        [CalvivoTclField("comps,containers,id")]    [DataMember] public  string id{get;set;}
         [CalvivoTclField("comps,containers,name")]    [DataMember] public  string name{get;set;}
   }


    /// <summary>
    /// Result wrapper for an event log request: the payload in oEventLogTop, status in RespHeader,
    /// and the filter string in sFilterArg. oEventLogTop has no initializer, so it is null until
    /// assigned.
    /// </summary>
    [DataContract] public class GetEventLogResult {
        [DataMember] public string sFilterArg; // this is here so we can debug exactly what was sent to server
        [DataMember] public EventLogTop oEventLogTop;
        [DataMember] public ResponseHeader RespHeader = new ResponseHeader();
    }


    /// <summary>
    /// Fibre Channel port record under the getportInd interface. Its fields lpid through devconnInt
    /// repeat verbatim in InServISCSIPort and InServRCPort. The three classes share no base type,
    /// so a change to a common field has to be made in each class.
    /// </summary>
    [CalvivoTclInterface("getportInd")]
    [DataContract] public class InServFCPort {
              [CalvivoTclField("lpid")]
              [DataMember] public string lpid{get;set;}
              [CalvivoTclField("mode")]
              [DataMember] public string mode{get;set;}
              [CalvivoTclField("state")]
              [DataMember] public string state{get;set;}
              [CalvivoTclField("top")]
              [DataMember] public string top{get;set;}
              [CalvivoTclField("rate")]
              [DataMember] public string rate{get;set;}
              [CalvivoTclField("cls")]
              [DataMember] public string cls{get;set;}
              [CalvivoTclField("cfgcontype")]
              [DataMember] public string cfgcontype{get;set;}
              [CalvivoTclField("cfgrate")]
              [DataMember] public string cfgrate{get;set;}
              [CalvivoTclField("maxrate")]
              [DataMember] public string maxrate{get;set;}
              [CalvivoTclField("persona")]
              [DataMember] public string persona{get;set;}
              [CalvivoTclField("vcn")]
              [DataMember] public string vcn{get;set;}
              [CalvivoTclField("nodewwn")]
              [DataMember] public string nodewwn{get;set;}
              [CalvivoTclField("portwwn")]
              [DataMember] public string portwwn{get;set;}
              [CalvivoTclField("type")]
              [DataMember] public string type{get;set;}
              [CalvivoTclField("mfg")]
              [DataMember] public string mfg{get;set;}
              [CalvivoTclField("cardtype")]
              [DataMember] public string cardtype{get;set;}
              [CalvivoTclField("cardrev")]
              [DataMember] public string cardrev{get;set;}
              [CalvivoTclField("fwrev")]
              [DataMember] public string fwrev{get;set;}
              [CalvivoTclField("serial")]
              [DataMember] public string serial{get;set;}
              /// <summary>
              /// The fields ending in Int pair by name with a text field of the same stem, such as
              /// mode and modeInt or rate and rateInt. Both forms are declared string.
              /// </summary>
              [CalvivoTclField("modeInt")]
              [DataMember] public string modeInt{get;set;}
              [CalvivoTclField("rateInt")]
              [DataMember] public string rateInt{get;set;}
              [CalvivoTclField("cfgrateInt")]
              [DataMember] public string cfgrateInt{get;set;}
              [CalvivoTclField("maxrateInt")]
              [DataMember] public string maxrateInt{get;set;}
              [CalvivoTclField("devconnInt")]
              [DataMember] public string devconnInt{get;set;}
              [CalvivoTclField("pconf")]
              [DataMember] public string pconf{get;set;}
              /// <summary>
              /// The property is named depv while its Tcl field and element path use devp. The
              /// DataMember name follows the property, so serialized output uses depv.
              /// </summary>
              [CalvivoTclField("devp",CalvivoTclInterfaceFieldType.TclListOfTclLists,typeof(InServPortDevp))]
              [DataMember] public List<InServPortDevp> depv{get;set;}// "getportreporttpdtcl" only, optional field
              // ...and HW-specific fields:
              [CalvivoTclField("ipaddr")]
              [DataMember] public string ipaddr{get;set;} // only if port is INIC or RC osrt of iSCSI port which both StoreServ 9k and 10k have
              [CalvivoTclField("netmask")]
              [DataMember] public string netmask{get;set;} // only if port is INIC or RC osrt of iSCSI port which both StoreServ 9k and 10k have
              [CalvivoTclField("gw")]
              [DataMember] public string gw{get;set;} // only if port is INIC or RC osrt of iSCSI port which both StoreServ 9k and 10k have
              [CalvivoTclField("mtu")]
              [DataMember] public string mtu{get;set;} // only if port is INIC or RC osrt of iSCSI port which both StoreServ 9k and 10k have
              /// <summary>
              /// From here to the end of the class, fields map by identical Tcl names like those
              /// above, with the sfp_ block after intcoalesce.
              /// </summary>
              [CalvivoTclField("modechange")]
              [DataMember] public string modechange{get;set;}
              [CalvivoTclField("intcoalesce")]
              [DataMember] public string intcoalesce{get;set;}
              [CalvivoTclField("sfp_valid")]
              [DataMember] public string sfp_valid{get;set;}
              [CalvivoTclField("sfp_state")]
              [DataMember] public string sfp_state{get;set;} // start of SFP or XFP info, which 9k lacks
              [CalvivoTclField("sfp_speed")]
              [DataMember] public string sfp_speed{get;set;} // Only if SFP or XFP present
              [CalvivoTclField("sfp_brand")]
              [DataMember] public string sfp_brand{get;set;}
              [CalvivoTclField("sfp_model")]
              [DataMember] public string sfp_model{get;set;}
              [CalvivoTclField("sfp_rev")]
              [DataMember] public string sfp_rev{get;set;}
              [CalvivoTclField("sfp_serial")]
              [DataMember] public string sfp_serial{get;set;}
              [CalvivoTclField("sfp_txdisable")]
              [DataMember] public string sfp_txdisable{get;set;}
              [CalvivoTclField("sfp_rxloss")]
              [DataMember] public string sfp_rxloss{get;set;}
              [CalvivoTclField("sfp_txfault")]
              [DataMember] public string sfp_txfault{get;set;}
              [CalvivoTclField("sfp_qualified")]
              [DataMember] public string sfp_qualified{get;set;}
              [CalvivoTclField("sfp_rxpowerlow")]
              [DataMember] public string sfp_rxpowerlow{get;set;}
              [CalvivoTclField("sfp_ddmflag")]
              [DataMember] public string sfp_ddmflag{get;set;}
              /// <summary>
              /// A plain string, not a TclListOfTclLists member, so whatever list sfp_ddmlist holds
              /// is left unparsed in this contract.
              /// </summary>
              [CalvivoTclField("sfp_ddmlist")]
              [DataMember] public string sfp_ddmlist{get;set;}
              /// <summary>
              /// The sfp_ fields ending in Int follow the same text-and-Int pairing as modeInt
              /// above, with sfp_state, sfp_speed, sfp_txdisable, sfp_rxloss and sfp_txfault each
              /// getting an Int counterpart.
              /// </summary>
              [CalvivoTclField("sfp_stateInt")]
              [DataMember] public string sfp_stateInt{get;set;}
              [CalvivoTclField("sfp_speedInt")]
              [DataMember] public string sfp_speedInt{get;set;}
              [CalvivoTclField("sfp_txdisableInt")]
              [DataMember] public string sfp_txdisableInt{get;set;}
              [CalvivoTclField("sfp_rxlossInt")]
              [DataMember] public string sfp_rxlossInt{get;set;}
              [CalvivoTclField("sfp_txfaultInt")]
              [DataMember] public string sfp_txfaultInt{get;set;}
              [CalvivoTclField("topInt")]
              [DataMember] public string topInt{get;set;}
              [CalvivoTclField("invconfInt")]
              [DataMember] public string invconfInt{get;set;}
              [CalvivoTclField("cfgcontypeInt")]
              [DataMember] public string cfgcontypeInt{get;set;}
              [CalvivoTclField("clsInt")]
              [DataMember] public string clsInt{get;set;}
              [CalvivoTclField("vcnInt")]
              [DataMember] public string vcnInt{get;set;}
              [CalvivoTclField("intcoalesceInt")]
              [DataMember] public string intcoalesceInt{get;set;}
              [CalvivoTclField("modechangeInt")]
              [DataMember] public string modechangeInt{get;set;}
              /// <summary>
              /// The last Tcl-mapped member of the FC record.
              /// </summary>
              [CalvivoTclField("personaModified")]
              [DataMember] public string personaModified{get;set;}
    }

    /// <summary>
    /// Element type for the devp list on the FC and RC port records. Its paths devp,pos and
    /// devp,name follow the same parent,field pattern as the event log component classes, and it
    /// shares the getportInd interface.
    /// </summary>
    [CalvivoTclInterface("getportInd")]
    [DataContract] public class InServPortDevp {
        [CalvivoTclField("devp,pos")]
        [DataMember] public string pos{get;set;}
        [CalvivoTclField("devp,name")]
        [DataMember] public string name{get;set;}
    }

/// <summary>
/// iSCSI port record: the common port fields, then settings prefixed iscsi_ in place of the FC
/// record's pconf, devp, ipaddr, netmask, gw, mtu and sfp_ fields.
/// </summary>
[CalvivoTclInterface("getportInd")]
[DataContract] public class InServISCSIPort {
              [CalvivoTclField("lpid")]
              [DataMember] public string lpid{get;set;}
              [CalvivoTclField("mode")]
              [DataMember] public string mode{get;set;}
              [CalvivoTclField("state")]
              [DataMember] public string state{get;set;}
              [CalvivoTclField("top")]
              [DataMember] public string top{get;set;}
              [CalvivoTclField("rate")]
              [DataMember] public string rate{get;set;}
              [CalvivoTclField("cls")]
              [DataMember] public string cls{get;set;}
              [CalvivoTclField("cfgcontype")]
              [DataMember] public string cfgcontype{get;set;}
              [CalvivoTclField("cfgrate")]
              [DataMember] public string cfgrate{get;set;}
              [CalvivoTclField("maxrate")]
              [DataMember] public string maxrate{get;set;}
              [CalvivoTclField("persona")]
              [DataMember] public string persona{get;set;}
              [CalvivoTclField("vcn")]
              [DataMember] public string vcn{get;set;}
              [CalvivoTclField("nodewwn")]
              [DataMember] public string nodewwn{get;set;}
              [CalvivoTclField("portwwn")]
              [DataMember] public string portwwn{get;set;}
              [CalvivoTclField("type")]
              [DataMember] public string type{get;set;}
              [CalvivoTclField("mfg")]
              [DataMember] public string mfg{get;set;}
              [CalvivoTclField("cardtype")]
              [DataMember] public string cardtype{get;set;}
              [CalvivoTclField("cardrev")]
              [DataMember] public string cardrev{get;set;}
              [CalvivoTclField("fwrev")]
              [DataMember] public string fwrev{get;set;}
              [CalvivoTclField("serial")]
              [DataMember] public string serial{get;set;}
              [CalvivoTclField("modeInt")]
              [DataMember] public string modeInt{get;set;}
              [CalvivoTclField("rateInt")]
              [DataMember] public string rateInt{get;set;}
              [CalvivoTclField("cfgrateInt")]
              [DataMember] public string cfgrateInt{get;set;}
              [CalvivoTclField("maxrateInt")]
              [DataMember] public string maxrateInt{get;set;}
              [CalvivoTclField("devconnInt")]
              [DataMember] public string devconnInt{get;set;}
              /// <summary>
              /// From iscsi_failover_port onward, the names differ from the FC and RC address
              /// fields (ipaddr, netmask, gw, mtu) by their iscsi_ prefix. Code that reads
              /// addresses across port kinds has to use the matching names for each class.
              /// </summary>
              [CalvivoTclField("iscsi_failover_port")]
              [DataMember] public string iscsi_failover_port{get;set;}
              [CalvivoTclField("iscsi_ipaddr")]
              [DataMember] public string iscsi_ipaddr{get;set;}
              [CalvivoTclField("iscsi_netmask")]
              [DataMember] public string iscsi_netmask{get;set;}
              [CalvivoTclField("iscsi_gw")]
              [DataMember] public string iscsi_gw{get;set;}
              [CalvivoTclField("iscsi_tpgt")]
              [DataMember] public string iscsi_tpgt{get;set;}
              [CalvivoTclField("iscsi_mtu")]
              [DataMember] public string iscsi_mtu{get;set;}
              [CalvivoTclField("iscsi_tcpport")]
              [DataMember] public string iscsi_tcpport{get;set;}
              [CalvivoTclField("iscsi_dhcp")]
              [DataMember] public string iscsi_dhcp{get;set;}
              [CalvivoTclField("iscsi_isnsprim")]
              [DataMember] public string iscsi_isnsprim{get;set;}
              [CalvivoTclField("iscsi_isnssec")]
              [DataMember] public string iscsi_isnssec{get;set;}
              [CalvivoTclField("iscsi_isnsport")]
              [DataMember] public string iscsi_isnsport{get;set;}
              [CalvivoTclField("iscsi_name")]
              [DataMember] public string iscsi_name{get;set;}
              [CalvivoTclField("iscsi_cfg_ipaddr")] // Part of "getportconfigtpdtcl" only, is not in "getporttpdtcl" or "getportreporttpdtcl"
              [DataMember] public string iscsi_cfg_ipaddr{get;set;}
              [CalvivoTclField("iscsi_cfg_netmask")]
              [DataMember] public string iscsi_cfg_netmask{get;set;}
              [CalvivoTclField("iscsi_cfg_gw")]
              [DataMember] public string iscsi_cfg_gw{get;set;}
              [CalvivoTclField("iscsi_cfg_tpgt")]
              [DataMember] public string iscsi_cfg_tpgt{get;set;}
}

/// <summary>
/// RC port record: the common port fields, pconf and the devp list as in the FC record, the address
/// fields ipaddr, netmask, gw and mtu, then rcip_duplex and rcip_autoneg. It has no sfp_ fields.
/// </summary>
[CalvivoTclInterface("getportInd")]
[DataContract] public class InServRCPort {
              [CalvivoTclField("lpid")]
              [DataMember] public string lpid{get;set;}
              [CalvivoTclField("mode")]
              [DataMember] public string mode{get;set;}
              [CalvivoTclField("state")]
              [DataMember] public string state{get;set;}
              [CalvivoTclField("top")]
              [DataMember] public string top{get;set;}
              [CalvivoTclField("rate")]
              [DataMember] public string rate{get;set;}
              [CalvivoTclField("cls")]
              [DataMember] public string cls{get;set;}
              [CalvivoTclField("cfgcontype")]
              [DataMember] public string cfgcontype{get;set;}
              [CalvivoTclField("cfgrate")]
              [DataMember] public string cfgrate{get;set;}
              [CalvivoTclField("maxrate")]
              [DataMember] public string maxrate{get;set;}
              [CalvivoTclField("persona")]
              [DataMember] public string persona{get;set;}
              [CalvivoTclField("vcn")]
              [DataMember] public string vcn{get;set;}
              [CalvivoTclField("nodewwn")]
              [DataMember] public string nodewwn{get;set;}
              [CalvivoTclField("portwwn")]
              [DataMember] public string portwwn{get;set;}
              [CalvivoTclField("type")]
              [DataMember] public string type{get;set;}
              [CalvivoTclField("mfg")]
              [DataMember] public string mfg{get;set;}
              [CalvivoTclField("cardtype")]
              [DataMember] public string cardtype{get;set;}
              [CalvivoTclField("cardrev")]
              [DataMember] public string cardrev{get;set;}
              [CalvivoTclField("fwrev")]
              [DataMember] public string fwrev{get;set;}
              [CalvivoTclField("serial")]
              [DataMember] public string serial{get;set;}
              [CalvivoTclField("modeInt")]
              [DataMember] public string modeInt{get;set;}
              [CalvivoTclField("rateInt")]
              [DataMember] public string rateInt{get;set;}
              [CalvivoTclField("cfgrateInt")]
              [DataMember] public string cfgrateInt{get;set;}
              [CalvivoTclField("maxrateInt")]
              [DataMember] public string maxrateInt{get;set;}
              [CalvivoTclField("devconnInt")]
              [DataMember] public string devconnInt{get;set;}
              [CalvivoTclField("pconf")]
              [DataMember] public string pconf{get;set;}
              /// <summary>
              /// Same devp-to-depv naming as in InServFCPort: the serialized member name is depv.
              /// </summary>
              [CalvivoTclField("devp",CalvivoTclInterfaceFieldType.TclListOfTclLists,typeof(InServPortDevp))]
              [DataMember] public List<InServPortDevp> depv{get;set;}// "getportreporttpdtcl" only, optional field
              [CalvivoTclField("ipaddr")]
              [DataMember] public string ipaddr{get;set;}
              [CalvivoTclField("netmask")]
              [DataMember] public string netmask{get;set;}
              [CalvivoTclField("gw")]
              [DataMember] public string gw{get;set;}
              [CalvivoTclField("mtu")]
              [DataMember] public string mtu{get;set;}
              /// <summary>
              /// rcip_duplex and rcip_autoneg appear only in this record among the three port
              /// classes.
              /// </summary>
              [CalvivoTclField("rcip_duplex")]
              [DataMember] public string rcip_duplex{get;set;}
              [CalvivoTclField("rcip_autoneg")]
              [DataMember] public string rcip_autoneg{get;set;}
}

    /// <summary>
    /// Groups ports into three arrays, one for each port class. The arrays have no initializers, so
    /// a port kind that was never assigned stays null rather than becoming an empty array.
    /// </summary>
    [DataContract] public class InServPort
    {
        [DataMember] public InServFCPort[] oFCPort;
        [DataMember] public InServISCSIPort[] oISCSIPort;
        [DataMember] public InServRCPort[] oRCPort;
    }

    /// <summary>
    /// Port result wrapper. oInServPort starts null, while RespHeader starts as a fresh
    /// ResponseHeader.
    /// </summary>
    [DataContract] public class GetInServPortResult {
        [DataMember] public InServPort oInServPort;
        [DataMember] public ResponseHeader RespHeader = new ResponseHeader();
    }

    /// <summary>
    /// Service status values with no Tcl mapping and no ResponseHeader. Every member, including
    /// ServicePort and SessionTimeout, is a string, so numeric parsing is up to the reader.
    /// </summary>
    [DataContract] public class StatusInfo
    {
        [DataMember] public string VersionNumber;
        [DataMember] public string SystemTime;
        [DataMember] public string ServicePort;
        [DataMember] public string SessionTimeout;
        [DataMember] public string LogLevel;
        [DataMember] public string LogPath;
    }


    /// <summary>
    /// Carries the reply as one unparsed string in oRawData, next to the usual header, with no Tcl
    /// field mapping.
    /// </summary>
    [DataContract] public class GetInServRawDataResult
    {
        [DataMember] public string oRawData;
        [DataMember] public ResponseHeader RespHeader = new ResponseHeader();
    }

    /// <summary>
    /// Login details passed to the service; PassType says how Password is given: AES-encrypted,
    /// array-encrypted or in clear.
    /// </summary>
    [DataContract] public class CalvivoLogin
    {
        [DataMember] public string InServ;
        [DataMember] public string User;
        [DataMember] public string Password;
        /// <summary>
        /// An enum field, so an instance whose PassType is never assigned carries the enum's zero
        /// value.
        /// </summary>
        [DataMember] public PasswordType PassType;
        /// <summary>
        /// A bool, so it is false unless set.
        /// </summary>
        [DataMember] public bool UseSSL;
        [DataMember] public string Signature;
    }

    /// <summary>
    /// Virtual-copy settings. VcType is an enum chosen by the caller, and the remaining members
    /// describe the copy and its timing.
    /// </summary>
    [DataContract] public class InServVC
    {
        [DataMember] public VCTYPE VcType;
        /// <summary>
        /// String-to-string map. Its initializer yields an empty dictionary for objects built in
        /// code, and adding a key that is already present throws ArgumentException.
        /// </summary>
        [DataMember] public Dictionary<string,string> dictVcGrpList = new Dictionary<string,string>();
        [DataMember] public string Comment;
        /// <summary>
        /// ExpireTimeSec and RetainTimeSec are ints, so 0 is their value when left unset.
        /// </summary>
        [DataMember] public int ExpireTimeSec;
        [DataMember] public int RetainTimeSec;
        /// <summary>
        /// The contract name is lowercase noblocking, unlike the capitalized members around it,
        /// because it follows the member name.
        /// </summary>
        [DataMember] public bool noblocking;
    }
/// <summary>
/// Promote task record: TaskID, parent and snapshot volume names, and its own ErrorMessage string
/// rather than a ResponseHeader.
/// </summary>
[DataContract] public class InServPromote
    {
        /// <summary>
        /// An int, so an unassigned TaskID reads 0.
        /// </summary>
        [DataMember] public int TaskID;
        [DataMember] public string ParentVVName;
        [DataMember] public string SnapshotVVName;
        [DataMember] public string ErrorMessage;
    }

    /// <summary>
    /// Virtual-copy result wrapper. oInServVC is null until assigned, and RespHeader starts as a
    /// new header.
    /// </summary>
    [DataContract] public class GetInServVCResult {
        [DataMember] public InServVC oInServVC;
        [DataMember] public ResponseHeader RespHeader = new ResponseHeader();
    }

   /// <summary>
   /// Template result: an array of templates that is null until assigned, plus the shared header.
   /// </summary>
   [DataContract] public class GetInServTemplateResult {
        [DataMember] public InServTemplate[] oInServTemplate;
        [DataMember] public ResponseHeader RespHeader = new ResponseHeader();
   }






}
