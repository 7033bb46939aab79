/*
 * Opens a modal dialog for editing a projected coordinate system. ProjCoordConfigController asks
 * ProjCoordCreator for a MapObjects2 ProjCoordSys by id and hands it, with an EnumConstants, to
 * FormConfigProjCoord. Positive ids give a standard system, and other ids go to the custom path,
 * which yields null.
 */
using ESRI.MapObjects2.Core;
using System;
using System.Windows.Forms;

namespace Welnenex.CoordUtil
{
	internal class ProjCoordConfigController
	{
		public ProjCoordConfigController()
		{
			m_creator = new ProjCoordCreator();
			m_enumConstants = new EnumConstants();
		}

		public void ModifyProjCoord(int id)
		{
			ProjCoordSys proj = m_creator.CreateProjCoord(id);
			FormConfigProjCoord form = new FormConfigProjCoord();
			form.ProjCoord = proj;
			form.Init(m_enumConstants);

			form.ShowDialog();
		}

		private ProjCoordCreator m_creator = null;
		private EnumConstants m_enumConstants = null;
	}


	internal class ProjCoordCreator
	{
		public ProjCoordSys CreateProjCoord(int id)
		{
			ProjCoordSys proj = null;
			if (id > 0)
			{
				proj = this.CreateProjCoordStandard(id);
			}
			else
			{
				proj = this.CreateProjCoordCustom(id);
			}
			return proj;
		}

		public ProjCoordSys CreateProjCoordStandard(int id)
		{
			ProjCoordSys pj = null;
			try
			{
				// A failure in COM creation or in setting Type is swallowed, so pj comes back null
				// or with the object's default type.
				pj = (ProjCoordSys)Activator.CreateInstance(
					System.Runtime.InteropServices.Marshal.GetTypeFromCLSID(new Guid("F9C06024-DA8D-11D1-AF16-006097DA3688")));
				pj.Type = (ProjectedCoordSysConstants)id;
			}
			catch
			{ }
			return pj;
		}

		public ProjCoordSys CreateProjCoordCustom(int id)
		{
			return null;
		}
	}

}
