/*
 * Holds five string properties under the CalvivoTclInterface name "getcpgrowInd"; InServCpg uses
 * this type for sagrow and sdgrow, and GetInServCpgGrowResult carries an array of it.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[DataContract]
	[CalvivoTclInterface("getcpgrowInd")]
	public class InServCpgGrow
	{
		[CalvivoTclField("gwarn")]
		[DataMember]
		public string gwarn { get; set; }

		[CalvivoTclField("glimit")]
		[DataMember]
		public string glimit { get; set; }

		[CalvivoTclField("gsize")]
		[DataMember]
		public string gsize { get; set; }

		[CalvivoTclField("gpoint")]
		[DataMember]
		public string gpoint { get; set; }

		[CalvivoTclField("gargs")]
		[DataMember]
		public string gargs { get; set; }

	}
}
