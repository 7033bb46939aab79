using System.Windows.Forms;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Editor panel of the viewer for one object (node, edge, grid or axes settings): a title and a
    /// property grid; every change marks the section changed and redraws it.
    /// </summary>
    public class SimpleObjectEditor : UserControl, IKeyboardListener
    {
        private readonly ICrossSectionViewer m_host;
        protected readonly Label labelTitle = new Label() { Dock = DockStyle.Top, Height = 20, Font = new System.Drawing.Font(Control.DefaultFont, System.Drawing.FontStyle.Bold) };
        protected readonly PropertyGrid propertyGrid = new PropertyGrid() { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };

        public SimpleObjectEditor(ICrossSectionViewer host)
        {
            m_host = host;
            Controls.Add(propertyGrid);
            Controls.Add(labelTitle);
            propertyGrid.PropertyValueChanged += PropertyGrid_PropertyValueChanged;
        }

        protected ICrossSectionViewer Host => m_host;

        public void SetTitle(string title)
        {
            labelTitle.Text = title;
        }

        public void ShowObject(object value)
        {
            propertyGrid.SelectedObject = value;
        }

        public bool HandleKeyPress()
        {
            return ActiveControl == propertyGrid;
        }

        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            m_host.MakeDirty();
            m_host.RefreshView();
        }
    }
}
