/*
 * Renders a cross section to an image file without showing it on screen. The constructor sizes a
 * private CrossSectionPanel; CreateImage loads the section's data through CrossSectionService,
 * hands it to the panel, applies scale, zoom and pan, then writes the file. The offset, scale and
 * zoom properties reach the panel only inside CreateImage, so set them before calling it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GALMETRA.DataManagement.CrossSectionViewer.Services;
using GALMETRA.DataManagement.Core.CrossSections;
using GALMETRA.DataManagement.WellProfiles;

namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    public class ImageCreator
    {
        CrossSectionPanel m_panel;

        public float XOffset { get; set; }
        public float YOffset { get; set; }
        public bool AutoScale { get; set; }
        public int Width
        {
            get
            {
                return m_panel.Width;
            }
        }
        public int Height
        {
            get
            {
                return m_panel.Height;
            }
        }
        public float VerticalExaggeration { get; set; } = 1;
        public float Zoom { get; set; } = 1;

        public ImageCreator(int width, int height)
        {
            m_panel = new CrossSectionPanel();
            m_panel.Width = width;
            m_panel.Height = height;
        }
        public void CreateImage(ICrossSection crossSection, string imagePath)
        {            
            CrossSectionViewData data = new CrossSectionViewData();
            /// Fetch data for cross section and setup for display.
            List<string> errors;
            data.SourceData = CrossSectionService.Instance.GetCrossSectionData(crossSection, out errors);
            // First() throws if the fetched data has no interpretations.
            data.ActiveInterpretation = data.SourceData.Interpretations.First();
            data.Update();

            /// Setup CrossSectionPanel for rendering.
            m_panel.SourceData = data;
            m_panel.EnterViewMode();            
            m_panel.AutoScale = AutoScale;
            // When AutoScale is on, the panel keeps its own vertical exaggeration.
            if (!AutoScale)
            {
                m_panel.VerticalExaggeration = VerticalExaggeration;
            }
            /// Apply the requested Zoom value.
            m_panel.Zoom = Zoom;
            // Offsets are negated, so an XOffset of 50 pans the panel by -50.
            m_panel.Pan(-XOffset, -YOffset);

            // The extension match ignores case, so "out.EMF" is written as a vector file; any
            // other extension gives a bitmap.
            if (imagePath.EndsWith(".emf", StringComparison.InvariantCultureIgnoreCase))
            {
                m_panel.DrawToVectorFile(imagePath);
            }
            else
            {
                m_panel.DrawToBitmapFile(imagePath);
            }

        }

        public void ForceScale(float scale)
        {
            m_panel.ForceScale(scale);
        }
    }
}
