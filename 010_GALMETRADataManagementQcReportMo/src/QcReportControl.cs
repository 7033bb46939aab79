/*
 * Shows a QcReportModel as a scrollable white page inside a WinForms control and serves the
 * IPrintPreview export hooks. SetModel stores the model and the ordered section ids.
 * MeasureContent then runs QcReportRenderer.Draw against a throwaway 1×1 bitmap to learn the
 * content height, which sets AutoScrollMinSize. OnPaint draws the page frame and renders again
 * into the real Graphics, shifted by the scroll offset. A resize runs the same
 * measure-then-repaint sequence so the layout follows the new width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALMETRA.DataManagement.Core.Reporting;

namespace GALMETRA.DataManagement.QcReportModule
{
    public class QcReportControl : UserControl, IPrintPreview
    {
        /// <summary>
        /// PageMargin is the grey gap around the page; PagePad is the white space between the page
        /// edge and the content.
        /// </summary>
        private const int PageMargin = 8, PagePad = 12;
        private QcReportModel _model;
        private IReadOnlyList<string> _orderedIds;
        private float _contentHeight = 0;
        private Layout _layout = GALMETRA.DataManagement.Core.Reporting.Layout.Letter;

        public QcReportControl()
        {
            DoubleBuffered = true;
            BackColor = Color.DarkGray;
            AutoScroll = true;
        }

        public void SetModel(QcReportModel model, IReadOnlyList<string> orderedSectionIds = null) { _model = model; _orderedIds = orderedSectionIds; MeasureContent(); Invalidate(); }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            MeasureContent();
            Invalidate();
        }

        private void MeasureContent()
        {
            // Matches the body width OnPaint will use (client width minus margins and padding),
            // with a floor of 50.
            float w = Math.Max(50, ClientSize.Width - (PageMargin * 2 + PagePad * 2));
            using (var bmp = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
            {
                // The bitmap Graphics only supplies text metrics; Draw's returned bottom
                // coordinate is taken as the content height.
                float bottom = QcReportRenderer.Draw(g, new RectangleF(0, 0, w, 1), _model, _orderedIds);
                _contentHeight = bottom;
            }
            // Adds the margins and padding back: content 600 high gives a scroll height of 600 +
            // 16 + 24 = 640.
            AutoScrollMinSize = new Size(0, (int)Math.Ceiling(_contentHeight + PageMargin * 2f + PagePad * 2f));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // AutoScrollPosition is negative when scrolled, so the whole page shifts up with the
            // scrollbar.
            e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            float w = Math.Max(200, ClientSize.Width - PageMargin * 2f);
            // The page at least fills the visible area and grows to fit the measured content plus
            // padding.
            float h = Math.Max(ClientSize.Height - PageMargin * 2f, _contentHeight + PagePad * 2f);
            var page = new RectangleF(PageMargin, PageMargin, w, h);
            e.Graphics.FillRectangle(Brushes.White, page);
            e.Graphics.DrawRectangle(Pens.Gray, page.X, page.Y, page.Width, page.Height);
            var body = new RectangleF(page.X + PagePad, page.Y + PagePad, page.Width - PagePad * 2f, page.Height - PagePad * 2f);
            QcReportRenderer.Draw(e.Graphics, body, _model, _orderedIds);
        }

        /// <summary>
        /// A null layout falls back to Letter.
        /// </summary>
        void IPrintPreview.UpdatePreview(Layout layout) { _layout = layout ?? GALMETRA.DataManagement.Core.Reporting.Layout.Letter; Invalidate(); }

        void IPrintPreview.PrintToImage(ExportSettings settings)
        {
            var res = settings.Resolution;
            using (var bmp = new Bitmap(res.Width, res.Height))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    // Renders across the full bitmap with no page margin or padding.
                    QcReportRenderer.Draw(g, new RectangleF(0, 0, res.Width, res.Height), _model, _orderedIds);
                }
                // Saves as PNG when no image format is set.
                bmp.Save(settings.Path, settings.ImageFormat ?? System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        void IPrintPreview.PrintToPPT(ExportSettings settings)
        {
            throw new NotImplementedException("PPT export: wire to CoreServices.Reports.CreatePowerPointReport (PrintReady).");
        }
    }
}
