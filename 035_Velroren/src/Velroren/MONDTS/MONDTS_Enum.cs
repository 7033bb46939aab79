// WellDTS Importer
namespace Velroren.MONDTS
{
	/// <summary>
	/// This file defines the Public definition
	/// </summary>
	public delegate void	DelegateShowWait();
	public delegate void	DelegateGetProcessResult(bool bComplete);
	public delegate void	DelegateSetStatus(bool bVisible);
	public delegate void	DelegateShowInfo(string strInfoExternal, string strFileName, string strDataAmount, string strCurCount);

	// diver type of TD200
	public enum	DiverType
	{
		TD = 0,
		TD_al = 1,
		CTD = 2,
		OTD = 3,
		Sewer = 4,
		Rainman = 5,
		Flowman = 6,
		Mini = 7,
		Micro = 8,
		Cera = 9,
		NULL = 10
	}

	/// <summary>
	/// The type of the original data source from which the platform
	/// data madeup
	/// </summary>
	public	enum DSType
	{
		FILE_Type = 2
	}
	
	/// <summary>
	/// Summary description for NavigationResult.
	/// </summary> 
	public	enum NavigationResult
	{
		None = -1,
		Previous = 0,
		Next = 1,
		Cancel = 2
	}

	public interface INavigateForm
	{
		NavigationResult GetResult();
	}
	public interface IWaitProcessResult
	{
		DelegateGetProcessResult GetProcessResult
		{
			get;
		}
		void	OnGetProcessResult(bool bComplete);  
	}
	public interface IMONDTS
	{
		void SetEnvironment(string strConn, string strSysFile);
		bool ImportData();
	}
	public interface IWellDTSEventSender
	{
		void FireEventDoHelp();
	}
}
