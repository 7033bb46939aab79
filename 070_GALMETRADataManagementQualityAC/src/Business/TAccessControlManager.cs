using System.Runtime.InteropServices;
using GALMETRA.Common;

namespace GALMETRA.DataManagement.QualityAC.Business
{
    ///<summary>
    /// Manages the authorization for the lab quality project.
    ///</summary>
	[ComVisible(false)]
	public class TAccessControlManager
	{
        ///<summary>
        ///Retrieves the singleton instance of this class.
        ///</summary>
        ///<returns>The singleton instance of this class.</returns>
		public static TAccessControlManager GetInstance()
		{
			return accessControlManager;
		}

        #region	  Private Members

        /// <summary>
        /// Created once by the static initializer, so every caller of GetInstance shares the same
        /// rights; no locking guards concurrent setters.
        /// </summary>
        private static readonly TAccessControlManager accessControlManager = new TAccessControlManager();
        #endregion

        #region    Private Constructors

        /// <summary>
        /// Private so the shared instance is the only one; the four rights start false until
        /// something assigns them.
        /// </summary>
        private TAccessControlManager()
        {
        }
        #endregion

        #region	  TAccessControlManager Properties

        ///<summary>
        /// Determines if the user has read access to the lab quality project.
        ///</summary>
		public bool LabQualityReadAccessControl{
			get{ return labQualityReadAccessControl;}
			// Every change of a right is logged at verbose level before it is stored, including
			// assignments that do not change the value.
			set{ 
				Logger.LogVerbose("Lab Quality Read Access Control is now: " + value.ToString());
				labQualityReadAccessControl = value;
			}
		}

        ///<summary>
        /// Determines if the user has write access to the lab quality project.
        ///</summary>
        public bool LabQualityWriteAccessControl
        {
            get {return labQualityWriteAccessControl;}
            set {
                Logger.LogVerbose("Lab Quality Write Access Control is now: " + value.ToString());
                labQualityWriteAccessControl = value;
            }
        }

        ///<summary>
        /// Determines if the user has delete access to the lab quality project.
        ///</summary>
        public bool LabQualityDeleteAccessControl
        {
            get {return labQualityDeleteAccessControl;}
            set {
                Logger.LogVerbose("Lab Quality Delete Access Control is now: " + value.ToString());
                labQualityDeleteAccessControl = value;
            }
        }

        ///<summary>
        /// Determines if the user has access to the lab quality project.
        ///</summary>
        public bool LabQualityAllowAccessControl
        {
            get { return labQualityAllowAccessControl; }
            set
            {
                Logger.LogVerbose("Lab Quality Allow Access Control is now: " + value.ToString());
                labQualityAllowAccessControl = value;
            }
        }
        #endregion
	  

        /// <summary>
        /// All four rights default to false, so a user has no read, write, delete or general access
        /// until each is set explicitly; the flags are independent and none implies another.
        /// </summary>
        private bool labQualityReadAccessControl;
        private bool labQualityWriteAccessControl;
        private bool labQualityDeleteAccessControl;
        private bool labQualityAllowAccessControl;
    }
}
