/*
 * Holds plain records for volumes, their host exports, hosts, host mappings and snapshots, plus
 * the ordering logic used to sort volumes and exports. VvInfo and VLunInfo each have a default
 * IComparable ordering (volume name, exposed host name) and a second CompareTo that takes a mode
 * from the matching comparer class. VvInfoComparer and VLunInfoComparer keep that mode in a public
 * field and pass each non-generic Compare call on to it, so a caller sets comType before sorting
 * an ArrayList. ID modes parse the strings as integers; the other modes use the string's own
 * culture-sensitive CompareTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DorneVan
{
	/// <summary>
	/// Volume record; its default ordering is by sVVName, and VvInfoComparer picks other keys.
	/// </summary>
	public class VvInfo : IComparable
	{
		#region CodingPack
		/// <summary>
		/// Every string starts empty, so comparing a freshly built instance does not hit a null
		/// string.
		/// </summary>
		public VvInfo()
		{
			listVLunInfo = new ArrayList();
			sVVName = "";
			sVVID = "";
			sVVWWN = "";
		}
		#endregion
		public string			sVVName		{ get; set; }
		public string			sVVID		{ get; set; }
		public string			sVVWWN		{ get; set; }
		/// <summary>
		/// Untyped list; nothing in this class restricts what is added to it.
		/// </summary>
		public ArrayList		listVLunInfo;
		#region IComparable Members

		/// <summary>
		/// Any argument that is not a VvInfo, null included, fails the is test and raises
		/// ArgumentException instead of returning a value.
		/// </summary>
		public int CompareTo(object rhs)
		{
			if (rhs is VvInfo)
			{
				VvInfo rhsinst = (VvInfo)rhs;
				return sVVName.CompareTo(rhsinst.sVVName);
			}
			else
				throw new ArgumentException("Object is not a VvInfo");
		}

		/// <summary>
		/// sort the vv in an ascending order
		/// </summary>
		/// <param name="rhs">rhs of comparison</param>
		/// <param name="comMethod">compare method</param>
		/// <returns>0 : equal to rhs; <0 : less than rhs; >0 : great than rhs</returns>
		public int CompareTo(VvInfo rhs, VvInfoComparer.VVComparerType comMethod)
		{
			// Each mode compares one key; a null key on this instance raises
			// NullReferenceException.
			switch (comMethod)
			{
				case VvInfoComparer.VVComparerType.byVVID:
					// A failed TryParse leaves the out value at 0, so a non-numeric ID sorts as 0
					// and ties with "0". Numeric parsing puts "9" before "12" (9 < 12), where
					// string order would put "12" first.
					int iMySelfID = 0;
					int iOtherID = 0;
					int.TryParse(this.sVVID, out iMySelfID);
					int.TryParse(rhs.sVVID, out iOtherID);
					return iMySelfID.CompareTo(iOtherID);
				case VvInfoComparer.VVComparerType.byVVName:
                    return this.sVVName.CompareTo(rhs.sVVName);
				case VvInfoComparer.VVComparerType.byVVWWN:
					return this.sVVWWN.CompareTo(rhs.sVVWWN);
				// Reached only by an enum value outside the three named ones; it falls back to
				// name order.
				default:
					return this.sVVName.CompareTo(rhs.sVVName);
			}

		}
		#endregion
	}

	/// <summary>
	/// Used with ArrayList.Sort; comType defaults to name order and can be changed between sorts.
	/// </summary>
	public class VvInfoComparer : IComparer {
		#region Implementation of IComparer
		public enum VVComparerType{ byVVID, byVVName, byVVWWN};
		public VVComparerType comType = VVComparerType.byVVName;
		public int Compare(object lhs, object rhs)
		{
			// A direct cast, so an element that is not a VvInfo raises InvalidCastException during
			// the sort.
			VvInfo lhsinst = (VvInfo)lhs;
			VvInfo rhsinst = (VvInfo)rhs;
			return lhsinst.CompareTo(rhsinst,this.comType);
		}
		#endregion
	}

	/// <summary>
	/// DebuggerStepThrough makes the debugger step over this class's methods.
	/// </summary>
	[global::System.SerializableAttribute()]
	[global::System.ComponentModel.DesignerCategoryAttribute("code")]
	[global::System.Diagnostics.DebuggerStepThroughAttribute()]
	public class VLunInfo : IComparable {
		public string sVLunID;					//VLUN ID
		public string sExposedHostName;			// exposed host name
		public string sExposedHostWWN;			// exposed host WWN
		public string sExposedHostType;			// exposed host port type
		public VLunInfo()
		{
			this.sVLunID			=	"";
			this.sExposedHostName	=	"";
			this.sExposedHostWWN	=	"";
			this.sExposedHostType	=	"";
		}
		#region Implementation of IComparable
		
		/// <summary>
		/// Default ordering by exposed host name; a non-VLunInfo argument, null included, raises
		/// ArgumentException.
		/// </summary>
		public int CompareTo(object rhs)
		{
			if (rhs is VLunInfo)
			{
				VLunInfo rhsInstance = (VLunInfo)rhs;
				return this.sExposedHostName.CompareTo(rhsInstance.sExposedHostName);
			}
			else
				throw new ArgumentException("Object is not a vLunInfo");
		}

		public int CompareTo(VLunInfo rhs,VLunInfoComparer.VLunComparerType comMethod)
		{
			switch (comMethod)
			{
				case VLunInfoComparer.VLunComparerType.byExposedHostName:
					return this.sExposedHostName.CompareTo(rhs.sExposedHostName);
				case VLunInfoComparer.VLunComparerType.byExposedHostWWN:
					return this.sExposedHostWWN.CompareTo(rhs.sExposedHostWWN);
				// Same integer parsing as the volume ID mode: unparsable IDs count as 0, and "9"
				// sorts before "12".
				case VLunInfoComparer.VLunComparerType.byVLunID:
					int iMySelfID = 0;
					int iOtherID =	0;
					int.TryParse(this.sVLunID,out iMySelfID);
					int.TryParse(rhs.sVLunID,out iOtherID);
					return iMySelfID.CompareTo(iOtherID);
				default:
					return this.sExposedHostName.CompareTo(rhs.sExposedHostName);
			}

		}
		#endregion
	}

	/// <summary>
	/// Mirrors VvInfoComparer for export lists; the default mode is exposed host name.
	/// </summary>
	public class VLunInfoComparer : IComparer
	{
		#region Implementation of IComparer
		public enum VLunComparerType{byVLunID, byExposedHostName, byExposedHostWWN};
		public VLunComparerType comType = VLunComparerType.byExposedHostName;
		public int Compare(object lhs, object rhs)
		{
			VLunInfo lhsinst = (VLunInfo)lhs;
			VLunInfo rhsinst = (VLunInfo)rhs;
			return lhsinst.CompareTo(rhsinst, comType);
		}
		#endregion
	}
    /// <summary>
    /// Host record; every property is backed by a private field that starts empty.
    /// </summary>
    class HostInfo
    {
        private string hostIdField;
        private string nameField;
        private string wwn_scsiField;
        private string portTypeField;
        private string lpidField;

        public HostInfo()
        {
            this.hostIdField =	"";
            this.nameField	=	"";
            this.wwn_scsiField	=	"";
            this.portTypeField	=	"";
            this.lpidField	=	"";
        }
        // Get the host id
        public string sHostId {
            get {
                return this.hostIdField;
            }
            set {
                this.hostIdField = value;
            }
        }
        // Get the name of host
        public string sName {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        //Get the W name or Scsi Name according to type of port
        public string sWWNOrScsiName {
            get {
                return this.wwn_scsiField;
            }
            set {
                this.wwn_scsiField = value;
            }
        }
        //Get the type of port
        public string sPortType {
            get {
                return this.portTypeField;
            }
            set {
                this.portTypeField = value;
            }
        }
        //Get the LPID
        public string sPID {
            get {
                return this.lpidField;
            }
            set {
                this.lpidField = value;
            }
        }
    }
    /// <summary>
    /// initiatorObj is an untyped slot that starts null; the host name starts empty.
    /// </summary>
    class HostMappingInfo
    {
        private string inservHostNameField;

        public HostMappingInfo()
        {
            initiatorObj = null;
            this.inservHostNameField =	"";
        }
        // Get the InServ host name
        public string sInServHostName {
            get {
                return this.inservHostNameField;
            }
            set {
                this.inservHostNameField = value;
            }
        }
        public object initiatorObj;
    }
    public class SnapshotInfo
    {
        private string baseNameField;
        private string baseVVIDField;
        private string recoveryParentImageNameField;
        private string recoveryParentImageVVIDField;
        private string roSnapNameField;
        private string roSnapVVIDField;
        private string rwSnapWWNField;
        private string rwSnapNameField;
        private string rwSnapVVIDField;
        private string snapshotCommentsField;
        public ArrayList listRWSnapshotVLunInfo;

        /// <summary>
        /// Values are assigned through the properties, so every backing field ends up empty rather
        /// than null.
        /// </summary>
        public SnapshotInfo()
        {
            sBaseName = "";
            sBaseVVID = "";
            sRecoveryParentImageName = "";
            sRecoveryParentImageVVID = "";
            sROSnapName = "";
            sROSnapVVID = "";
            sRWSnapWWN = "";
            sRWSnapName = "";
            sRWSnapVVID = "";
            sSnapshotComments = "";
            listRWSnapshotVLunInfo = new ArrayList();
        }
        public string sBaseName {
            get {
                return this.baseNameField;
            }
            set {
                this.baseNameField = value;
            }
        }
        public string sBaseVVID {
            get {
                return this.baseVVIDField;
            }
            set {
                this.baseVVIDField = value;
            }
        }
        public string sRecoveryParentImageName {
            get {
                return this.recoveryParentImageNameField;
            }
            set {
                this.recoveryParentImageNameField = value;
            }
        }
        public string sRecoveryParentImageVVID {
            get {
                return this.recoveryParentImageVVIDField;
            }
            set {
                this.recoveryParentImageVVIDField = value;
            }
        }
        public string sROSnapName {
            get {
                return this.roSnapNameField;
            }
            set {
                this.roSnapNameField = value;
            }
        }
        public string sROSnapVVID {
            get {
                return this.roSnapVVIDField;
            }
            set {
                this.roSnapVVIDField = value;
            }
        }
        public string sRWSnapName {
            get {
                return this.rwSnapNameField;
            }
            set {
                this.rwSnapNameField = value;
            }
        }
        public string sRWSnapVVID {
            get {
                return this.rwSnapVVIDField;
            }
            set {
                this.rwSnapVVIDField = value;
            }
        }
        public string sRWSnapWWN {
            get {
                return this.rwSnapWWNField;
            }
            set {
                this.rwSnapWWNField = value;
            }
        }
        public string sSnapshotComments {
            get {
                return this.snapshotCommentsField;
            }
            set {
                this.snapshotCommentsField = value;
            }
        }
    }
}
