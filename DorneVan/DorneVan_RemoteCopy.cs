using System.Collections;

namespace DorneVan
{
	#region Custom Class
	/// <summary>
	/// Holds one remote copy group as read from the array. The constructor sets every string to
	/// empty, so callers can call Equals on these fields without first checking for null.
	/// </summary>
	public class RCInfo	{
		public RCInfo(){
			listRCMember = new ArrayList();
			sRCGroupName	=	"";
			sTarget	=	"";
			sTargetSystemID	=	"";
			sStatus	=	"";
			sRole	=	"";
			sMode	=	"";
			sTargetGrpName	=	"";
		}
        public string sRCGroupName;
		public string sTarget;
		public string sTargetSystemID;
		public string sStatus;
		public string sRole;			// Primary or Secondary
		public string sMode;			// Periodic, Async or Sync
		public string sTargetGrpName;
        public ArrayList	        listRCMember;   // remote copy members
	}
	/// <summary>
	/// Pairs the local and remote volume of one group member with that member's sync status text.
	/// </summary>
	class RCMember{
		public RCMember(){
			subLocalVV		=	new VvInfo();
			subRemoteVV		=	new VvInfo();
			sSyncStatus		=	"";
			sLastSyncTime	=	"";
		}
        public VvInfo           subLocalVV;     //volume information on this side
		public VvInfo			subRemoteVV;	//volume information on the other side
		public string			sSyncStatus;
		public string			sLastSyncTime;  //sync/group creation time.
	}

	#endregion
}
