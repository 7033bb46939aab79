using System.Runtime.InteropServices;

namespace GALMETRA.DataManagement.QualityAC
{
	/// <summary>
	/// Provides setting the security for this solution.  The security is local to this library only.
	/// </summary>
	[GuidAttribute( "F475A5C9-93A3-4e8f-A20D-5290993C6739" )] 
	[InterfaceType( System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual )]
	public interface IQualityACSecurity
	{
		/// <summary>
		/// Clears all access control settings.
		/// </summary>
		[DispId(1)] // Original method value 
		void ClearAllAccessControlSettings();

		/// <summary>
		/// Controls whether reading access control is granted
		/// </summary>
		[DispId(2)] // Original method value 
		void LabQualityReadAccessControl( bool grantAccess );

		/// <summary>
		/// Controls whether write access control is granted
		/// </summary>
		[DispId(3)] // Original method value 
		void LabQualityWriteAccessControl( bool grantAccess );


		/// <summary>
		/// Controls whether delete access control is granted
		/// </summary>
		[DispId(4)] // Original method value 
		void LabQualityDeleteAccessControl( bool grantAccess );


		/// <summary>
		/// Controls setting global security.
		/// </summary>
		/// <param name="grantAccess"></param>
		[DispId(5)] // Original method value 
		void LabQualityAllowAccessControl( bool grantAccess );
	}
}
