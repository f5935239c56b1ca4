/*
 * Holds one entry under "getversionInd" with five string properties, each tagged with a field name
 * equal to its own; showlevel and is_calvivo_version are strings too, so they stay text.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[CalvivoTclInterface("getversionInd")]
	[DataContract]
	public class InServVersion
	{
		[CalvivoTclField("name")]
		[DataMember]
		public string name { get; set; }

		[CalvivoTclField("version")]
		[DataMember]
		public string version { get; set; }

		[CalvivoTclField("internal_version")]
		[DataMember]
		public string internal_version { get; set; }

		[CalvivoTclField("showlevel")]
		[DataMember]
		public string showlevel { get; set; }

		[CalvivoTclField("is_calvivo_version")]
		[DataMember]
		public string is_calvivo_version { get; set; }

	}
}
