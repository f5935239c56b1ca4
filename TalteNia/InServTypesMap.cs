/*
 * Holds three string properties under "gettypesxlatInd"; each field name joins "type" and the
 * property name with a comma, unlike the single names in the other classes.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[DataContract]
	[CalvivoTclInterface("gettypesxlatInd")]
	public class InServTypesMap
	{
		[CalvivoTclField("type,id")]
		[DataMember]
		public string id { get; set; }

		[CalvivoTclField("type,shortDescr")]
		[DataMember]
		public string shortDescr { get; set; }

		[CalvivoTclField("type,longDescr")]
		[DataMember]
		public string longDescr { get; set; }

	}
}
