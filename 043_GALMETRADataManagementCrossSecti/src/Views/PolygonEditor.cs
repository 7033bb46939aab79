/*
 * Shows a polygon in the inherited property grid below a drop-down of the interpretation's
 * textures. Choosing a texture assigns it to the polygon, marks the section changed and redraws
 * through the host.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.CrossSections;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// Editor panel for a polygon of the interpretation: its texture, chosen from the
    /// interpretation's textures, and its label settings.
    /// </summary>
    public class PolygonEditor : SimpleObjectEditor
    {
        private readonly ComboBox comboBoxTexture = new ComboBox() { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private IPolygon m_polygon;

        public PolygonEditor(ICrossSectionViewer host) : base(host)
        {
            Controls.Add(comboBoxTexture);
            // These two calls set the docking order: the title docks first, the drop-down below
            // it, and the grid last, so it fills what remains.
            comboBoxTexture.BringToFront();
            propertyGrid.BringToFront();
            comboBoxTexture.SelectedIndexChanged += ComboBoxTexture_SelectedIndexChanged;
            SetTitle("Polygon");
        }

        public void SetPolygon(IPolygon polygon, IInterpretation interpretation)
        {
            // The polygon is cleared first, so the SelectedIndexChanged events raised while the
            // items are refilled and the current texture is selected are ignored. Otherwise they
            // would write a texture to a polygon and mark the section changed.
            m_polygon = null;
            comboBoxTexture.Items.Clear();
            comboBoxTexture.Items.AddRange(interpretation.Textures.Cast<object>().ToArray());
            comboBoxTexture.SelectedItem = polygon.Texture;
            m_polygon = polygon;
            ShowObject(polygon);
        }

        private void ComboBoxTexture_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection arises while the items are cleared; skipping it keeps the polygon's
            // texture.
            if (m_polygon == null || comboBoxTexture.SelectedItem == null)
                return;
            m_polygon.Texture = (ITexture)comboBoxTexture.SelectedItem;
            Host.MakeDirty();
            Host.RefreshView();
        }
    }
}
