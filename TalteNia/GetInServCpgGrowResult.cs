/*
 * Pairs an InServCpgGrow array, which starts null, with a pre-created response header.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[DataContract]
	public class GetInServCpgGrowResult
	{
		[DataMember]
		public InServCpgGrow[] oInServCpgGrow;
			
		[DataMember]
		public ResponseHeader RespHeader = new ResponseHeader();
	}
}
