/*
 * Holds one record under the CalvivoTclInterface name "getcpgInd", with every property tagged for
 * data-contract serialization and given a CalvivoTclField name identical to the property name.
 * Most properties are strings; four instead hold an InServCpgGrow or InServCpgAlert object, and
 * only their attributes add TclList and the nested type. No value is parsed or checked here, so
 * numeric-looking data stays text and callers must convert it themselves.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[DataContract]
	[CalvivoTclInterface("getcpgInd")]
	public class InServCpg
	{
		[CalvivoTclField("id")]
		[DataMember]
		public string id { get; set; }

		[CalvivoTclField("name")]
		[DataMember]
		public string name { get; set; }

		[CalvivoTclField("warnp")]
		[DataMember]
		public string warnp { get; set; }

		/// <summary>
		/// Many counters come in pairs, such as satotal and satotalr, each with its own field name;
		/// the two are stored separately and neither is derived from the other here.
		/// </summary>
		[CalvivoTclField("satotal")]
		[DataMember]
		public string satotal { get; set; }

		[CalvivoTclField("satotalr")]
		[DataMember]
		public string satotalr { get; set; }

		[CalvivoTclField("saused")]
		[DataMember]
		public string saused { get; set; }

		[CalvivoTclField("sausedr")]
		[DataMember]
		public string sausedr { get; set; }

		[CalvivoTclField("sdtotal")]
		[DataMember]
		public string sdtotal { get; set; }

		[CalvivoTclField("sdtotalr")]
		[DataMember]
		public string sdtotalr { get; set; }

		[CalvivoTclField("sdused")]
		[DataMember]
		public string sdused { get; set; }

		[CalvivoTclField("sdusedr")]
		[DataMember]
		public string sdusedr { get; set; }

		[CalvivoTclField("usrtotal")]
		[DataMember]
		public string usrtotal { get; set; }

		[CalvivoTclField("usrtotalr")]
		[DataMember]
		public string usrtotalr { get; set; }

		[CalvivoTclField("usrused")]
		[DataMember]
		public string usrused { get; set; }

		[CalvivoTclField("usrusedr")]
		[DataMember]
		public string usrusedr { get; set; }

		[CalvivoTclField("svtotal")]
		[DataMember]
		public string svtotal { get; set; }

		[CalvivoTclField("svtotalr")]
		[DataMember]
		public string svtotalr { get; set; }

		[CalvivoTclField("sgtotal")]
		[DataMember]
		public string sgtotal { get; set; }

		[CalvivoTclField("sgtotalr")]
		[DataMember]
		public string sgtotalr { get; set; }

		/// <summary>
		/// The cnt properties are strings like the rest, so an empty or non-numeric value is kept
		/// exactly as assigned.
		/// </summary>
		[CalvivoTclField("sacnt")]
		[DataMember]
		public string sacnt { get; set; }

		[CalvivoTclField("sdcnt")]
		[DataMember]
		public string sdcnt { get; set; }

		[CalvivoTclField("usrcnt")]
		[DataMember]
		public string usrcnt { get; set; }

		[CalvivoTclField("svcnt")]
		[DataMember]
		public string svcnt { get; set; }

		[CalvivoTclField("sgcnt")]
		[DataMember]
		public string sgcnt { get; set; }

		[CalvivoTclField("uvcnt")]
		[DataMember]
		public string uvcnt { get; set; }

		/// <summary>
		/// The attribute passes TclList and typeof(InServCpgGrow) with the field name, while the
		/// property itself holds one InServCpgGrow that stays null until assigned.
		/// </summary>
		[CalvivoTclField("sagrow", CalvivoTclInterfaceFieldType.TclList, typeof(InServCpgGrow))]
		[DataMember]
		public InServCpgGrow sagrow { get; set; }

		[CalvivoTclField("sdgrow", CalvivoTclInterfaceFieldType.TclList, typeof(InServCpgGrow))]
		[DataMember]
		public InServCpgGrow sdgrow { get; set; }

		/// <summary>
		/// saalert and sdalert follow the same pattern with InServCpgAlert.
		/// </summary>
		[CalvivoTclField("saalert", CalvivoTclInterfaceFieldType.TclList, typeof(InServCpgAlert))]
		[DataMember]
		public InServCpgAlert saalert { get; set; }

		[CalvivoTclField("sdalert", CalvivoTclInterfaceFieldType.TclList, typeof(InServCpgAlert))]
		[DataMember]
		public InServCpgAlert sdalert { get; set; }

		[CalvivoTclField("domain")]
		[DataMember]
		public string domain { get; set; }

		/// <summary>
		/// The four Int-suffixed state properties keep their names verbatim in the attribute and
		/// are typed as strings, not integers.
		/// </summary>
		[CalvivoTclField("overallStateInt")]
		[DataMember]
		public string overallStateInt { get; set; }

		[CalvivoTclField("failedStatesInt")]
		[DataMember]
		public string failedStatesInt { get; set; }

		[CalvivoTclField("degradedStatesInt")]
		[DataMember]
		public string degradedStatesInt { get; set; }

		[CalvivoTclField("additionalStatesInt")]
		[DataMember]
		public string additionalStatesInt { get; set; }

		/// <summary>
		/// These field names include an underscore and are given exactly as written.
		/// </summary>
		[CalvivoTclField("lddata_sa")]
		[DataMember]
		public string lddata_sa { get; set; }

		[CalvivoTclField("lddata_sd")]
		[DataMember]
		public string lddata_sd { get; set; }

	}
}
