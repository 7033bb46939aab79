namespace Velroren.WellDTS {
	/// <summary>
	/// 1 is the only value defined, and it is the type stored in the DSType column.
	/// </summary>
	public enum	DSType{
        LAS_FILE	= 1
    };

	/// <summary>
	/// 0 means the record passed. Higher values are warnings or errors.
	/// </summary>
	public enum RecordErrorCode{
		OK = 0,
		WarningCoord = 1,
		ErrPrimaryKey = 2,
		ErrType = 3
	};

	public enum	NavigationResult{
		/// <summary>
		/// -1 means no navigation choice has been made yet.
		/// </summary>
		None = -1,
		Previous = 0,
		Next = 1,
		Cancel = 2
	}

	/// <summary>
	/// INavigateForm interface.
	/// </summary>
	public interface INavigateForm{
		NavigationResult GetResult();
		bool DataChanged{get;}
		bool NeedUpdateGui{set;}
        bool VoteOnShow();
	}

    /// <summary>
    /// Starts at 1, so the later members are numbered 2 through 5.
    /// </summary>
    public enum CoordType{
        COORD_GEOGRAPHIC = 1,
        COORD_UTM,
        COORD_STATE,
        COORD_PROJECTED,
        COORD_NONEARTH,
    };

    /// <summary>
    /// This is the interface the host sees. SetEnvironment is meant to be called before ImportData.
    /// </summary>
    public interface IWellDTS {
        /// <summary>
        /// setup the event settings
        /// </summary>
        /// <param name="strConn"></param>
        /// <param name="strSysFile"></param>
        /// <param name="coordType"></param>
        /// <param name="idCoord"></param>
        /// <param name="idUnit"></param>
        void SetEnvironment(string strConn, string strSysFile, int coordType, int idCoord, int idUnit);

        /// <summary>
        /// start the data import
        /// </summary>
        void ImportData();

    }

    public interface IWellDTSEventSender{
        void FireEventDoHelp();
    }

    /// <summary>
    /// events raised to COM clients
    /// </summary>
    public interface _DWellDTSEvent{
        void OnHelp();
    }

    public delegate void DelegateGetProcessResult(bool bComplete);
    public delegate void DelegateSetStatus(bool bVisible);
    public delegate void DelegateShowInfo(string strInfoExternal);

    /// <summary>
    /// Interface IWaitProcessResult
    /// </summary>
    public interface IWaitProcessResult {
        /// <summary>
        /// retrieve the delegate for showing the process result
        /// </summary>
        DelegateGetProcessResult GetProcessResult{get;}
        /// <summary>
        /// called when the process completed
        /// </summary>
        /// <param name="bComplete"></param>
        void OnGetProcessResult(bool bComplete);
    }
}
