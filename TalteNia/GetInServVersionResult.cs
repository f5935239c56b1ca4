/*
 * Pairs an InServVersion array, which starts null, with a response header created up front.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[DataContract]
	public class GetInServVersionResult
	{
		[DataMember]
		public InServVersion[] oInServVersion;
			
		[DataMember]
		public ResponseHeader RespHeader = new ResponseHeader();
	}
}
