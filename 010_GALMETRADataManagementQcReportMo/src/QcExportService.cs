namespace GALMETRA.DataManagement.QcReportModule
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// The four report export actions over the SAME composed render the preview
    /// shows: renders the selected section IDs at 2x resolution, slices it into
    /// US Letter portrait pages, and hands the bitmaps to Print / multi-page
    /// PDF / PNG / Word.
    /// </summary>
    public sealed class QcExportService
    {
        // 2x screen scale for crisp output; content sized to the page printable
        // area (7.5" x 10" at 96 dpi).
        private const int Scale = 2;
        /// <summary>
        /// 720 x 960 px at 96 dpi is 7.5" x 10", the Letter page minus 0.5" margins. At Scale 2
        /// each page bitmap is 1440 x 1920.
        /// </summary>
        private const int ContentW = 720, ContentH = 960;

        // US Letter minus 0.5" margins either side.
        private const float ContentWin = 7.5f, ContentHin = 10.0f;

        public void Export(QcExportFormat format, QcReportModel model,
            IReadOnlyList<string> orderedIds, string suggestedName, IWin32Window owner)
        {
            // A null model exports nothing and shows no message.
            if (model == null) return;
            try
            {
                // Any exception from an export is reported in a message box and not rethrown. A
                // format outside these four does nothing.
                switch (format)
                {
                    case QcExportFormat.Print: Print(model, orderedIds); break;
                    case QcExportFormat.Pdf: SavePdf(model, orderedIds, suggestedName); break;
                    case QcExportFormat.Image: SaveImage(model, orderedIds, suggestedName); break;
                    case QcExportFormat.Word: SaveWord(model, orderedIds, suggestedName); break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, "Export failed: " + ex.Message, "QC report export",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ---------------- Actions ----------------

        private void Print(QcReportModel model, IReadOnlyList<string> ids)
        {
            List<Bitmap> pages = RenderPages(model, ids);
            try
            {
                // If the dialog is cancelled nothing prints; the finally still disposes the
                // rendered pages.
                using (PrintDocument doc = BuildDoc(pages))
                using (PrintDialog dlg = new PrintDialog { Document = doc, UseEXDialog = true })
                    if (dlg.ShowDialog() == DialogResult.OK) doc.Print();
            }
            finally { DisposeAll(pages); }
        }

        private void SavePdf(QcReportModel model, IReadOnlyList<string> ids, string name)
        {
            // The path is asked for before rendering, so a cancelled dialog costs no render.
            string file = AskPath(name, "PDF document (*.pdf)|*.pdf", ".pdf");
            if (file == null) return;
            List<Bitmap> pages = RenderPages(model, ids);
            try
            {
                // One page image per pdf print page via the machine PDF printer.
                using (PrintDocument doc = BuildDoc(pages))
                {
                    doc.PrinterSettings.PrinterName = "Microsoft Print to PDF";
                    // IsValid is false when no printer by that name is installed.
                    if (!doc.PrinterSettings.IsValid)
                    {
                        MessageBox.Show("The 'Microsoft Print to PDF' printer isn't available on this machine. Use Print and choose a PDF printer instead.", "QC report export");
                        // Returning here still disposes the document and, through the finally, the
                        // page bitmaps.
                        return;
                    }
                    // Both settings are needed so the PDF is written to the path chosen above.
                    doc.PrinterSettings.PrintToFile = true;
                    doc.PrinterSettings.PrintFileName = file;
                    doc.Print();
                }
            }
            finally { DisposeAll(pages); }
        }

        private void SaveImage(QcReportModel model, IReadOnlyList<string> ids, string name)
        {
            string file = AskPath(name, "PNG image (*.png)|*.png", ".png");
            if (file == null) return;
            // The PNG is not paginated: the whole report is one tall image.
            using (Bitmap whole = RenderWhole(model, ids))
                whole.Save(file, ImageFormat.Png);
        }

        private void SaveWord(QcReportModel model, IReadOnlyList<string> ids, string name)
        {
            string file = AskPath(name, "Word document (*.docx)|*.docx", ".docx");
            if (file == null) return;
            List<Bitmap> pages = RenderPages(model, ids);
            // ContentWin/ContentHin must stay equal to ContentW/ContentH divided by 96, or the
            // Word pages stretch the images.
            try { QcDocxWriter.Write(file, pages, ContentWin, ContentHin); }
            finally { DisposeAll(pages); }
        }

        // ---------------- Render ----------------

        private static PrintDocument BuildDoc(List<Bitmap> pages)
        {
            // Margins are in hundredths of an inch: 50 = 0.5", which leaves a 7.5" x 10"
            // MarginBounds on Letter portrait, the same aspect as the page bitmaps.
            PrintDocument doc = new PrintDocument
            {
                DefaultPageSettings =
                {
                    Landscape = false,
                    Margins = new Margins(50, 50, 50, 50),
                },
            };

            int idx = 0;
            // Resetting on BeginPrint lets the same document print more than once without indexing
            // past the last page.
            doc.BeginPrint += (s, e) => idx = 0;
            doc.PrintPage += (s, e) =>
            {
                // Fit the page image to the printable content area.
                e.Graphics.DrawImage(pages[idx], e.MarginBounds);
                idx++;
                // RenderPages always returns at least one page, so pages[0] exists on the first
                // call.
                e.HasMorePages = idx < pages.Count;
            };
            return doc;
        }

        /// <summary>Renders to one bitmap per page: chunks the content by
        /// composed height so every page gets its own slice (section edges
        /// may cross slices, no content dropped).</summary>
        private static List<Bitmap> RenderPages(QcReportModel model, IReadOnlyList<string> ids)
        {
            float total = Measure(model, ids);
            // At least one page, even for empty content. A total of 2000 gives ceil(2.08) = 3
            // pages.
            int pageCount = Math.Max(1, (int)Math.Ceiling(total / ContentH));
            List<Bitmap> pages = new List<Bitmap>(pageCount);
            for (int p = 0; p < pageCount; p++)
            {
                Bitmap bmp = new Bitmap(ContentW * Scale, ContentH * Scale);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    // Scaling comes first, so the clip and the translation below are in unscaled
                    // content units. The clip is set before the shift, so it always covers the
                    // page area itself.
                    g.ScaleTransform(Scale, Scale);
                    // Clip to the page's slice and draw the whole composed
                    // report shifted up — every page shows a FULL slice,
                    // section edges crossing slice boundaries instead of
                    // dropping the tail of a too-big section.
                    g.SetClip(new RectangleF(0, 0, ContentW, ContentH));
                    // Page p shows content rows p*960 up to (p+1)*960. For example, p = 1 shows
                    // 960–1920.
                    g.TranslateTransform(0, -(p * ContentH));
                    QcReportRenderer.Draw(g, new RectangleF(0, 0, ContentW, total), model, ids);
                }
                pages.Add(bmp);
            }
            return pages;
        }

        /// <summary>Whole composed report as ONE tall bitmap (e.g. PNG).</summary>
        private static Bitmap RenderWhole(QcReportModel model, IReadOnlyList<string> ids)
        {
            float total = Measure(model, ids);
            // At least 1 px, because a zero-height Bitmap throws. A total of 1234.2 gives 1235,
            // then 2470 px after scaling.
            int h = Math.Max(1, (int)Math.Ceiling(total));
            Bitmap bmp = new Bitmap(ContentW * Scale, h * Scale);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.ScaleTransform(Scale, Scale);
                QcReportRenderer.Draw(g, new RectangleF(0, 0, ContentW, total), model, ids);
            }
            return bmp;
        }

        private static float Measure(QcReportModel model, IReadOnlyList<string> ids)
        {
            // No scale transform is applied here, so the height Draw returns is in the same
            // content units as ContentH. The drawing on the scratch bitmap is discarded.
            using (Bitmap scratch = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(scratch))
                return QcReportRenderer.Draw(g, new RectangleF(0, 0, ContentW, 1), model, ids);
        }

        // ---------------- Helpers ----------------

        private static string AskPath(string name, string filter, string ext)
        {
            using (SaveFileDialog dlg = new SaveFileDialog
            {
                FileName = Sanitize(name) + ext,
                Filter = filter,
                DefaultExt = ext,
                AddExtension = true,
                OverwritePrompt = true,
            })
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
        }

        private static string Sanitize(string name)
        {
            // A null or blank name falls back to "QC report".
            if (string.IsNullOrWhiteSpace(name)) return "QC report";
            // Each invalid file-name character becomes an underscore before the trim.
            foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            return name.Trim();
        }

        private static void DisposeAll(List<Bitmap> pages)
        {
            if (pages == null) return;
            foreach (Bitmap b in pages) b?.Dispose();
        }
    }
}
