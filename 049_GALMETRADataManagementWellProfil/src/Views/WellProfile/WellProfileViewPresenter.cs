/*
 * Shows a BHLP design, set to the active station, in the well profile view and keeps it in step as
 * the template or the station changes. ChangeTemplate loads the design for the view's selected
 * template into m_design, and UpdateStation shares that field to apply the active station.
 * UpdateStation is reached both from template changes and from active-station events. Before the
 * design moves to a different station, it asks whether to save when Dirty is set. The
 * BHLPListModified broker event refreshes the template list, and opening or closing a project
 * loads or clears the view.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.EventBroker;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Services;
using static GALMETRA.DataManagement.Core.Services.BaseServices;
using GALMETRA.DataManagement.Infrastructure.Interface;
using GALMETRA.DataManagement.WellProfiles;
using GALMETRA.DataManagement.WellProfiles.Services;
using GALMETRA.DataManagement.Core.WellProfiles;

namespace GALMETRA.DataManagement.WellProfileModule.Views.WellProfile
{
	public class WellProfileViewPresenter : Presenter<IWellProfileView>
	{
    public IWellProfileSettings WellProfileSettings
    {
      get
      {
        return m_wellProfileSettings;
      }
    }
    private IWellProfileSettings m_wellProfileSettings;
		private IBHLPDesign m_design;

		public WellProfileViewPresenter()
		{
			// Every active-station change runs UpdateStation; exceptions from that path are only
			// logged here, not shown to the user.
			Stations.ActiveStationChanged += Station_ActiveStationChanged;
		}

    /// <summary>
    /// Runs on the UI thread whenever BHLPListModified is fired, including from
    /// ReloadBHLPTemplateList, and reloads the available templates from the service.
    /// </summary>
    [EventSubscription("BHLPListModified", ThreadOption.UserInterface)]
    public void UpdateTreeViewNode(object sender, EventArgs e)
    {
      try
      {
        UpdateBHLPTemplates();
      }
      catch (Exception exception)
      {
        Messaging.LogAndShowErrorMessage(exception, GALMETRA.DataManagement.WellProfileModule.Properties.Resources.msgErrorFaildToRefresh);
      }
    }

		#region Public methods


    /// <summary>
    /// UpdateStation clears this only after its save prompt is answered Yes or No; Cancel leaves it
    /// set.
    /// </summary>
    public bool Dirty { get; set; }

		/// <summary>
		/// Reloads BHLP templatelist in global treeview
		/// </summary>
		public void ReloadBHLPTemplateList()
		{
			// Refresh the tree
			CoreServices.FireEvent(this, "BHLPListModified");
		}
				
		/// <summary>
		/// Changes the template in WellProfiles tree.
		/// </summary>
		/// <param name="template">BHLPTemplate</param>
		public void ChangeTemplate(IBoreholeTemplate template)
		{
			m_wellProfileSettings = WellProfileService.Instance.GetWellProfileSettings();
			// The design is taken from View.SelectedTemplate, not from the template argument, and
			// replaces m_design on every call.
			IBHLPDesign design = WellProfileService.Instance.GetDesign(View.SelectedTemplate);
			m_design = design;

			// Only writers store the selected template's name as a project property.
			if (CoreServices.Data.GetCurrentUser().IsWriter)
			{
        CoreServices.Data.Projects.SetProjectProperty(GALMETRA.DataManagement.WellProfileModule.Constants.ProjectProperties.LastSelectedTemplate, View.SelectedTemplate.Name);
			}

			UpdateStation();
		}
				
    /// <summary>
    /// Updates the station.
    /// </summary>
    public void UpdateStation()
    {
      
			IStation station = Stations.ActiveStation;
			// Save result if current design is dirty and the station has changed
			if (m_design != null && m_design.CurrentStation != null && (station == null || m_design.CurrentStation.Id != station.Id))
			{
				// The prompt appears only when the design already holds a station and the active
				// station is null or has a different Id. Cancel returns at once, so the display
				// still shows the old station.
				if (Dirty)
				{
					DialogResult result = Common.Messaging.ShowYesNoCancelMessage(Properties.Resources.SaveTemplate, false);
					if (result == DialogResult.Yes)
						View.SaveChanges(View.SelectedTemplate);
					else if (result == DialogResult.Cancel)
						return;
					Dirty = false;
				}
			}
			// A hidden view or no active station clears both the station name and the design
			// display.
			if (!View.Visible || station == null)
			{
				View.SetStationName(null);
				View.ShowBHLP(null);
				return;
			}

			View.SetStationName(station.Name);

			// The station name is already shown at this point, but a template without a name or a
			// missing design leaves the design display empty.
			if ((View.SelectedTemplate == null) || String.IsNullOrWhiteSpace(View.SelectedTemplate.Name) || m_design == null)
			{
				View.ShowBHLP(null);
				return;
			}

			try
			{
				// If applying the station throws, the error is shown and the display cleared,
				// while m_design keeps the design.
				m_design.SetStation(station);
				View.ShowBHLP(m_design);
				
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
				View.ShowBHLP(null);
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Updates all bhlp templates
		/// </summary>
		private void UpdateBHLPTemplates()
		{
			List<IBoreholeTemplate> templates = WellProfileService.Instance.GetTemplates();
			View.UpdateAvailableTemplates(templates);
		}				

		#endregion

		#region Event receivers

		/// <summary>
		/// Called when active station is changed
		/// </summary>
		private void Station_ActiveStationChanged(object sender, EventArgs e)
		{
		  try
		  {
		    UpdateStation();
		  }
		  catch (Exception exception)
		  {
        Logger.LogException(exception);
		  }
		}

		#endregion

		#region Protected methods

		protected override void OnProjectOpened()
		{
		  try
		  {
		    var settings = WellProfileService.Instance.GetWellProfileSettings();

		    // Settings that fail verification close the view instead of loading and enabling it.
		    if (WellProfileService.Instance.VerifySettings(settings))
		    {
		      View.LoadControl();
		      View.Enabled = true;
		    }
		    else
		      View.Close();
		  }
		  catch (Exception exception)
		  {
		    Messaging.LogAndShowErrorMessage(exception);
		  }
		}

		protected override void OnProjectClosed()
		{
			try
			{
				// Clearing and disabling here is undone by OnProjectOpened, which loads and
				// re-enables the view.
				View.Clear();
				View.Enabled = false;
			}
			catch (Exception exception)
			{
				Messaging.LogAndShowErrorMessage(exception);
			}
		}

	  #endregion
	}
}
