/*
 * Exposes access-control switches to COM clients by writing four boolean flags on the
 * TAccessControlManager instance returned by GetInstance, so later reads of that instance see the
 * changes.
 */
using System;
using System.Runtime.InteropServices;

using GALMETRA.DataManagement.QualityAC.Business;

namespace GALMETRA.DataManagement.QualityAC
{
	/// <summary>
	/// The fixed Guid gives COM clients a stable class identifier, and ClassInterfaceType.None
	/// means they reach this class only through IQualityACSecurity.
	/// </summary>
	[
	Guid("66437CF4-1EA2-4a04-9906-BDB2F2D2EFD3"),
	System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)
	]
	public class TQualityACSecurity : IQualityACSecurity
	{
		public TQualityACSecurity()
		{
		}

		/// <summary>
		/// Sets all four flags to true, the same state that four calls with grantAccess true would
		/// produce.
		/// </summary>
		public void ClearAllAccessControlSettings()
		{
			TAccessControlManager accessControlManager = TAccessControlManager.GetInstance();

			accessControlManager.LabQualityReadAccessControl = true;
			accessControlManager.LabQualityWriteAccessControl = true;
			accessControlManager.LabQualityDeleteAccessControl = true;
			accessControlManager.LabQualityAllowAccessControl = true;
		}

		public void LabQualityReadAccessControl(	bool grantAccess	)
		{
			TAccessControlManager accessControlManager = TAccessControlManager.GetInstance();

			// Overwrites the flag without checking its earlier value; the other three setters work
			// the same way.
			accessControlManager.LabQualityReadAccessControl = grantAccess;
		}

		public void LabQualityWriteAccessControl(	bool grantAccess	)
		{
			TAccessControlManager accessControlManager = TAccessControlManager.GetInstance();

			accessControlManager.LabQualityWriteAccessControl = grantAccess;
		}

		public void LabQualityDeleteAccessControl(	bool grantAccess	)
		{
			TAccessControlManager accessControlManager = TAccessControlManager.GetInstance();

			accessControlManager.LabQualityDeleteAccessControl = grantAccess;
		}

		public void LabQualityAllowAccessControl(	bool grantAccess	)
		{
			TAccessControlManager accessControlManager = TAccessControlManager.GetInstance();

			accessControlManager.LabQualityAllowAccessControl = grantAccess;
		}

	}
}
