/*
 * Pairs an InServCpgAlert array, which starts null, with a response header created up front.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[DataContract]
	public class GetInServCpgAlertResult
	{
		[DataMember]
		public InServCpgAlert[] oInServCpgAlert;
			
		[DataMember]
		public ResponseHeader RespHeader = new ResponseHeader();
	}
}
