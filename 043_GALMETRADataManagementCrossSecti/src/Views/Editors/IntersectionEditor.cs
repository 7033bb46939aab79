using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core.CrossSections;


namespace GALMETRA.DataManagement.CrossSectionViewer.Views.Editors
{
  public partial class IntersectionEditor : UserControl, IKeyboardListener
  {
    /// <summary>
    /// Host that created this control:
    /// </summary>
    private ICrossSectionViewer m_host = null;
    /// <summary>
    /// Index into the list of all intersections that is currently active:
    /// </summary>
    private int m_activeIntersectionIndex = 0;
    /// <summary>
    /// List of all intersections:
    /// </summary>
    private List<IIntersection> m_intersections = null;


    /// <summary>
    /// Constructor:
    /// </summary>
    /// <param name="viewer">Host viewer instance.</param>
    public IntersectionEditor(ICrossSectionViewer viewer)
    {
      InitializeComponent();
      m_host = viewer;
    }

    /// <summary>
    /// Sets the list of intersections this editor will work with.
    /// </summary>
    /// <param name="intersections">The list of intersections.</param>
    public void SetIntersectionList(List<IIntersection> intersections)
    {
      // The list is kept by reference, not copied.
      m_intersections = intersections;
      m_activeIntersectionIndex = 0;
      ShowIntersectionSettings();
    }

    /// <summary>
    /// Callback for HandleKeyPress in IKeyboardListener interface.
    /// This method is called before the app.-level shortcuts are processed.
    /// </summary>
    /// <returns>true to block the processing of the shortcut, false to do the usual processing.</returns>
    public bool HandleKeyPress()
    {
      // Returning true while the property grid has focus keeps app-level shortcuts from taking
      // keystrokes meant for the grid's editors.
      return (this.ActiveControl == propertyGridIntersection);
    }


    /// <summary>
    /// Shows the settings for the current intersection in the property grid.
    /// </summary>
    private void ShowIntersectionSettings()
    {
      // With no intersections, the grid and label keep whatever they last showed.
      if (m_intersections.Count == 0)
      {
        return;
      }
      IIntersection intersection = m_intersections[m_activeIntersectionIndex];
      propertyGridIntersection.SelectedObject = intersection;
      labelCurrentIntersection.Text = intersection.Text;
    }

    private void ButtonPreviousIntersection_Click(object sender, EventArgs e)
    {
      try
      {
        if (m_intersections.Count == 0)
        {
          return;
        }
        m_activeIntersectionIndex--;
        if (m_activeIntersectionIndex < 0)
        {
          // Wraps around: with 3 intersections, going back from 0 lands on 2.
          m_activeIntersectionIndex = m_intersections.Count - 1;
        }
        ShowIntersectionSettings();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonNextIntersection_Click(object sender, EventArgs e)
    {
      try
      {
        if (m_intersections.Count == 0)
        {
          return;
        }
        m_activeIntersectionIndex++;
        if (m_activeIntersectionIndex >= m_intersections.Count)
        {
          // Wraps around: going forward from the last one lands on 0.
          m_activeIntersectionIndex = 0;
        }
        ShowIntersectionSettings();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonIntersectionLabel_Click(object sender, EventArgs e)
    {
    }

    private void ButtonApplyToAllIntersections_Click(object sender, EventArgs e)
    {
      try
      {
        IIntersection current = m_intersections[m_activeIntersectionIndex];
        // Every other intersection takes the current one's settings, then keeps its own target X
        // with the current target Y. For example, a target at (120, 40) with the current one at
        // (300, 75) ends at (120, 75).
        foreach (IIntersection item in m_intersections)
        {
          // The current intersection is skipped by reference, so it never copies from itself.
          if (item != current)
          {
            // Copy the settings:
            item.CopySettingsFrom(current);
            // Restore the target X location:
            item.Target = new System.Drawing.PointF(
              item.Target.X, current.Target.Y);
          }
        }
        m_host.RefreshView();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonApplyIntersectionDefault_Click(object sender, EventArgs e)
    {
      try
      {
        CrossSectionDefaults.ApplyDefaultsTo(m_intersections[m_activeIntersectionIndex]);
        // The defaults change the object outside the grid, so the grid must re-read it to show the
        // new values.
        propertyGridIntersection.Refresh();
        m_host.RefreshView();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonSetDefaultIntersection_Click(object sender, EventArgs e)
    {
      try
      {
        // This only stores the defaults. Nothing on screen changes, so there is no refresh.
        CrossSectionDefaults.SetDefault(m_intersections[m_activeIntersectionIndex]);
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void ButtonShowHideIntersections_Click(object sender, EventArgs e)
    {
      try
      {
        m_host.ShowIntersections = !m_host.ShowIntersections;
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }

    private void PropertyGridIntersection_PropertyValueChanged(
      object s, PropertyValueChangedEventArgs e)
    {
      try
      {
        // Any edit in the grid marks the document as modified before the view is redrawn.
        m_host.MakeDirty();
        m_host.RefreshView();
      }
      catch (Exception ex)
      {
        Messaging.LogAndShowErrorMessage(ex);
      }
    }
  }
}
