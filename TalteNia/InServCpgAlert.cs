/*
 * Holds one alert record under the CalvivoTclInterface name "getcpgalertInd", with eight string
 * properties tagged for data-contract serialization.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[CalvivoTclInterface("getcpgalertInd")]
	[DataContract]
	public class InServCpgAlert
	{
		[CalvivoTclField("warnpost")]
		[DataMember]
		public string warnpost { get; set; }

		[CalvivoTclField("limitpost")]
		[DataMember]
		public string limitpost { get; set; }

		[CalvivoTclField("failpost")]
		[DataMember]
		public string failpost { get; set; }

		[CalvivoTclField("wpercpost")]
		[DataMember]
		public string wpercpost { get; set; }

		/// <summary>
		/// Each of the first four values has a Secs-suffixed counterpart with its own field name;
		/// both are kept as unconverted strings.
		/// </summary>
		[CalvivoTclField("warnpostSecs")]
		[DataMember]
		public string warnpostSecs { get; set; }

		[CalvivoTclField("limitpostSecs")]
		[DataMember]
		public string limitpostSecs { get; set; }

		[CalvivoTclField("failpostSecs")]
		[DataMember]
		public string failpostSecs { get; set; }

		[CalvivoTclField("wpercpostSecs")]
		[DataMember]
		public string wpercpostSecs { get; set; }

	}
}
