/*
 * Defines the data contract for a task query result. GetInServTaskResult holds an array of
 * InServTask records beside a response header, and each InServTask holds string properties tagged
 * with Calvivo Tcl names. The result class uses public fields with no Tcl attributes, while
 * InServTask uses properties whose tag names equal their property names. No task member nests
 * another tagged type, so every task field is a flat string.
 */
using System.Runtime.Serialization;
using TalteNia;



namespace TalteNia
{
/// <summary>
/// GetInServTaskResult structure
/// </summary>
[DataContract]
public class GetInServTaskResult
{  
	       /// <summary>
	       /// Plain array with no initializer: null until a caller assigns it, and its length is
	       /// fixed once set, unlike the List used for alerts.
	       /// </summary>
	       [DataMember]
	       public InServTask[] oInServTask;

	        /// <summary>
	        /// Built at construction so a new result has a header; on deserialization the
	        /// initializer is skipped and the value comes from the payload.
	        /// </summary>
	        [DataMember]
	        public ResponseHeader RespHeader= new ResponseHeader();

    }


    /// <summary>
    /// InServTask structure - interface type name gettaskInd
    /// </summary>
    [DataContract]
    [CalvivoTclInterface("gettaskInd")]
    public class InServTask
    {
		

	        /// <summary>
	        /// Every member of InServTask has a DataMember and a CalvivoTclField naming only the
	        /// tag; none gives a field kind or element type.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("taskid")]
            public string taskid { get; set; }

	        [DataMember]
            [CalvivoTclField("name")]
            public string name { get; set; }

	        [DataMember]
            [CalvivoTclField("type")]
            public string type { get; set; }

	        [DataMember]
            [CalvivoTclField("typeInt")]
            public string typeInt { get; set; }

	        /// <summary>
	        /// Held as one string; this class does no splitting of its contents.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("phasenames")]
            public string phasenames { get; set; }

	        [DataMember]
            [CalvivoTclField("err")]
            public string err { get; set; }

	        /// <summary>
	        /// done and cancelled are strings too, so any true or false reading of them is left to
	        /// the caller.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("done")]
            public string done { get; set; }

	        [DataMember]
            [CalvivoTclField("cancelled")]
            public string cancelled { get; set; }

	        [DataMember]
            [CalvivoTclField("errid")]
            public string errid { get; set; }

	        /// <summary>
	        /// curr_phase, max_phase, curr_step and max_step arrive as strings; comparing them
	        /// needs parsing first, since as strings "10" sorts before "9".
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("curr_phase")]
            public string curr_phase { get; set; }

	        [DataMember]
            [CalvivoTclField("max_phase")]
            public string max_phase { get; set; }

	        [DataMember]
            [CalvivoTclField("curr_step")]
            public string curr_step { get; set; }

	        [DataMember]
            [CalvivoTclField("max_step")]
            public string max_step { get; set; }

	        /// <summary>
	        /// Each time field here has a matching Secs field; both are strings stored apart, and
	        /// nothing in this class keeps them consistent.
	        /// </summary>
	        [DataMember]
            [CalvivoTclField("start_time")]
            public string start_time { get; set; }

	        [DataMember]
            [CalvivoTclField("start_timeSecs")]
            public string start_timeSecs { get; set; }

	        [DataMember]
            [CalvivoTclField("finish_time")]
            public string finish_time { get; set; }

	        [DataMember]
            [CalvivoTclField("finish_timeSecs")]
            public string finish_timeSecs { get; set; }

	        [DataMember]
            [CalvivoTclField("last_update_time")]
            public string last_update_time { get; set; }

	        [DataMember]
            [CalvivoTclField("last_update_timeSecs")]
            public string last_update_timeSecs { get; set; }

	        [DataMember]
            [CalvivoTclField("status_offset")]
            public string status_offset { get; set; }

	        [DataMember]
            [CalvivoTclField("detail")]
            public string detail { get; set; }

    }

}
