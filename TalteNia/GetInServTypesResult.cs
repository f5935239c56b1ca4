/*
 * Pairs a single InServTypes value, not an array, with a pre-created response header.
 */
using System.Runtime.Serialization;

namespace TalteNia
{
	[DataContract]
	public class GetInServTypesResult
	{
		[DataMember]
		public InServTypes oInServTypes;
			
		[DataMember]
		public ResponseHeader RespHeader = new ResponseHeader();
	}
}
