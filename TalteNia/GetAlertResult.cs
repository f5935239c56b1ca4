/*
 * Defines the data contracts for an alert query result. GetAlertResult pairs a response header
 * with one AlertTop, AlertTop holds a token and a list of Alert records, and each Alert holds
 * string fields plus two EventLog values. The Calvivo Tcl attributes give each class and property
 * a name string and, for nested members, a field kind and element type. DataContract and
 * DataMember mark what serialization carries, so data runs down one chain: result, then top, then
 * alerts, then event logs.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using TalteNia;
using System.Collections.Generic;

namespace TalteNia
{
/// <summary>
/// GetAlertResult structure
/// </summary>
[DataContract]
public class GetAlertResult
{  
	       /// <summary>
	       /// Has no initializer, so it is null on a newly constructed result until a caller
	       /// assigns it.
	       /// </summary>
	       [DataMember]
	       public AlertTop oAlertTop;

	        /// <summary>
	        /// Created with the object, so a constructed result never has a null header;
	        /// DataContractSerializer does not run field initializers when it deserializes, so
	        /// after deserialization the header is whatever the payload held.
	        /// </summary>
	        [DataMember]
	        public ResponseHeader RespHeader= new ResponseHeader();

    }

    /// <summary>
    /// AlertTop structure - interface type name getalerttopInd
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getalerttopInd")]
    public class AlertTop
    {
		

            /// <summary>
            /// Its tag string matches the property name exactly, as every tag in this file does, so
            /// renaming one without the other makes them differ.
            /// </summary>
            [CalvivoTclField("token")]
	        [DataMember]
            public string token { get; set; }

	        /// <summary>
	        /// Tagged as a list of lists with Alert as the element type, matching the List it
	        /// holds; with no initializer it stays null until set, so check for null before
	        /// iterating.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("alerts", CalvivoTclInterfaceFieldType.TclListOfTclLists, typeof(TalteNia.Alert))]
            public List<TalteNia.Alert> alerts { get; set; }

    }


    /// <summary>
    /// Alert structure - interface type name getalertInd
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("getalertInd")]
    public class Alert
    {
		

	        /// <summary>
	        /// Every scalar on Alert is a string, ltime_secs and ctime_secs included, so any
	        /// numeric use needs parsing by the caller.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("id")]
            public string id { get; set; }

	        [DataMember]
            [CalvivoTclField("type")]
            public string type { get; set; }

	        [DataMember]
            [CalvivoTclField("stime")]
            public string stime { get; set; }

	        [DataMember]
            [CalvivoTclField("num")]
            public string num { get; set; }

	        [DataMember]
            [CalvivoTclField("ltime")]
            public string ltime { get; set; }

	        [DataMember]
            [CalvivoTclField("ltime_secs")]
            public string ltime_secs { get; set; }

	        [DataMember]
            [CalvivoTclField("ctime")]
            public string ctime { get; set; }

	        [DataMember]
            [CalvivoTclField("ctime_secs")]
            public string ctime_secs { get; set; }

	        [DataMember]
            [CalvivoTclField("nid")]
            public string nid { get; set; }

	        /// <summary>
	        /// Sev and Inf keep their capital first letter in both the property and the tag string,
	        /// unlike the other members here.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("Sev")]
            public string Sev { get; set; }

	        [DataMember]
            [CalvivoTclField("Inf")]
            public string Inf { get; set; }

	        [DataMember]
            [CalvivoTclField("keycode")]
            public string keycode { get; set; }

	        [DataMember]
            [CalvivoTclField("edata")]
            public string edata { get; set; }

	        [DataMember]
            [CalvivoTclField("stateInt")]
            public string stateInt { get; set; }

	        /// <summary>
	        /// Tagged as a single list rather than a list of lists, so EventLog is held as one
	        /// object here, not as a collection like alerts.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("evt", CalvivoTclInterfaceFieldType.TclList, typeof(TalteNia.EventLog))]
            public TalteNia.EventLog evt { get; set; }

	        /// <summary>
	        /// Same tag kind and element type as evt but its own tag name, so the two values are
	        /// kept apart.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("fixevt", CalvivoTclInterfaceFieldType.TclList, typeof(TalteNia.EventLog))]
            public TalteNia.EventLog fixevt { get; set; }

    }

}
