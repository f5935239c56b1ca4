/*
 * Result contract pairing an InServHost array, null until assigned, with a header created at
 * construction.
 */
using System.Runtime.Serialization;
using TalteNia;


namespace TalteNia
{
  /// <summary>
    /// GetInServHostResult structure
    /// </summary>
    [DataContract]
public class GetInServHostResult
{  
    
	       [DataMember]
	       public InServHost[] oInServHost;

	        [DataMember]
	        public ResponseHeader RespHeader= new ResponseHeader();

    }
    
}
