/*
 * Lets the user export the current view either as images or as a PowerPoint file, with an optional
 * page layout that sets the pixel size. The Load handler fills the combos and calls SetLayout with
 * the layout given through InitialLayout. From then on the paper, unit, orientation, DPI, size and
 * margin handlers keep m_effectiveLayout in step with the controls and push it to Printer through
 * UpdatePreview. Two flags keep the handlers from fighting: m_changingPageType stops the size
 * boxes from switching the paper to Custom while a preset is copied in, and m_loadingLayout holds
 * back previews until SetLayout is done. On Export the choices are written into Settings, each
 * control added with AddExportControl applies its own, and Printer prints; a null Printer skips
 * previews and prints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using GALMETRA.Common;
using GALMETRA.Common.WinForms;
using GALMETRA.DataManagement.Core.Reporting;
using GALMETRA.DataManagement.Core;
using GALMETRA.DataManagement.Core.Properties;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.ExportModule.Views;
using GALMETRA.DataManagement.Infrastructure.Library;
using GALMETRA.DataManagement.Infrastructure.Library.Utility;
using Font = System.Drawing.Font;
using Layout = GALMETRA.DataManagement.Core.Reporting.Layout;
using Orientation = GALMETRA.DataManagement.Core.Reporting.Orientation;

namespace GALMETRA.DataManagement.Core.Controls.UserControls
{
    /// <summary>
    /// User control for exporting a view (plots, cross sections) to an image or a PowerPoint file.
    /// The view's own choices come from the ExportSettingsControls added with AddExportControl;
    /// they copy them into Settings before the Printer exports.
    /// </summary>
    public partial class ExportControl : UserControl
    {
        /// <summary>
        /// Controls added by AddExportControl, in order; they decide SingleImage and
        /// SingleImageName and write into Settings just before each export.
        /// </summary>
        private readonly List<ExportSettingsControl> m_exportControls = new List<ExportSettingsControl>();
        /// <summary>
        /// The layout edited by the page controls and handed to the preview and to the pixel-size
        /// calls. A preset paper choice replaces it, while Custom, None and the up-down handlers
        /// change it in place.
        /// </summary>
        private Layout m_effectiveLayout = Core.Reporting.Layout.Letter;
        /// <summary>
        /// Stays null unless InitialLayout is set; the Load handler passes it to SetLayout.
        /// </summary>
        private Layout m_initialLayout;
        /// <summary>
        /// True only while ComboBoxPaper_SelectedIndexChanged copies a preset's size into the
        /// up-downs, so their handlers neither store the value again nor switch the paper to
        /// Custom.
        /// </summary>
        private bool m_changingPageType = false;
        /// <summary>
        /// True only inside SetLayout; UpdatePreview returns at once while it is set, so SetLayout
        /// sends one preview at the end instead of one per changed control.
        /// </summary>
        private bool m_loadingLayout = false;
        private bool m_showLayout = true;
        private bool m_showFileTypeOption = true;

        /// <summary>
        /// The order matters: index 0, Png, is the default file type, and the save dialog filter
        /// lists the types in this order.
        /// </summary>
        private List<ImageFormat> m_supportedFormats =
            new List<ImageFormat>
            {
                ImageFormat.Png,
                ImageFormat.Bmp,
                ImageFormat.Jpeg,
                ImageFormat.Emf,
            };

        /// <summary>
        /// Constructor
        /// </summary>
        public ExportControl()
        {
            // Creates the controls but leaves the combos empty; they are filled in the Load
            // handler, so properties such as OutputPath can be set before Load, while combo
            // selections cannot.
            InitializeComponent();
        }

        /// <summary>
        /// Fills the selections and applies the initial layout when the control loads.
        /// </summary>
        private void ExportControl_Load(object sender, EventArgs e)
        {
            // Returns early when IsDesignerHosted reports true, leaving every combo empty.
            if (this.IsDesignerHosted())
                return;

            // The items are the enum values themselves, because the handlers cast SelectedItem
            // straight back to LayoutUnit, LayoutType and Orientation.
            comboBoxUnit.Items.Add(LayoutUnit.inch);
            comboBoxUnit.Items.Add(LayoutUnit.cm);
            comboBoxUnit.Items.Add(LayoutUnit.pixel);

            comboBoxPaper.Items.Add(LayoutType.Letter);
            comboBoxPaper.Items.Add(LayoutType.Legal);
            comboBoxPaper.Items.Add(LayoutType.A4);
            comboBoxPaper.Items.Add(LayoutType.Tabloid);
            comboBoxPaper.Items.Add(LayoutType.Custom);
            comboBoxPaper.Items.Add(LayoutType.None);

            comboBoxOrientation.Items.Add(Orientation.Portrait);
            comboBoxOrientation.Items.Add(Orientation.Landscape);

            // The index order is a contract: 0, 1 and 2 map to 72, 150 and 300 DPI in
            // ComboBoxDPI_SelectedIndexChanged and SetLayout, and 3 is the custom entry that
            // enables upDownDPI.
            comboBoxDPI.Items.AddRange(
                new object[] { Resources.DPILow, Resources.DPIMedium, Resources.DPIHigh, Resources.DPICustom });

            // The designer already checks this button before its handler is attached, so this line
            // alone changes nothing.
            radioButtonImage.Checked = true;

            comboBoxResolution.DisplayMember = "Name";
            comboBoxResolution.Items.AddRange(new[]
                                                  {
                                                      new ResolutionCategory
                                                          { Name = Resources.LargeImageSize, Resolution = new Size(1024, 768) },
                                                      new ResolutionCategory
                                                          { Name = Resources.MediumImageSize, Resolution = new Size(800, 600) },
                                                      new ResolutionCategory
                                                          { Name = Resources.SmallImageSize, Resolution = new Size(640, 480) },
                                                      new ResolutionCategory
                                                          { Name = Resources.WideImageSize, Resolution = new Size(1280, 720) },
                                                      new ResolutionCategory
                                                          { Name = Resources.SquareImageSize, Resolution = new Size(500, 500) }
                                                  });
            // Index 1 is the 800 by 600 entry, the size used when the predefined option stays
            // selected.
            comboBoxResolution.SelectedIndex = 1;

            comboBoxFileType.DisplayMember = "Name";
            foreach (var format in m_supportedFormats)
                comboBoxFileType.Items.Add(new ImageType { Name = format.ToString(), Format = format });

            // Png, the first entry of m_supportedFormats.
            comboBoxFileType.SelectedIndex = 0;

            // Templates load here and again after a template is copied in, so labelTemplateWarning
            // reflects the folder as it was at those times.
            ReloadTemplates();

            // InitialLayout must be set before Load; null starts with no paper layout.
            SetLayout(m_initialLayout);
        }

        /// <summary>
        /// Sets the layout to export as.
        /// </summary>
        private void SetLayout(Layout layout)
        {
            // The try and finally make sure m_loadingLayout is cleared and one preview is sent
            // even if a control setter throws.
            try
            {
                m_loadingLayout = true;

                // With no layout the paper is None, which hides the page settings, and the DPI
                // goes to Medium, so upDownDPI becomes 150.
                if (layout == null)
                {
                    comboBoxPaper.SelectedItem = LayoutType.None;
                    comboBoxOrientation.SelectedItem = Orientation.Portrait;
                    comboBoxDPI.SelectedIndex = 1;
                }
                else
                {
                    // Selecting a matching paper runs the paper handler, which swaps in the
                    // preset; if nothing matches, the paper selection is left as it was.
                    foreach (LayoutType typeItem in comboBoxPaper.Items)
                    {
                        if (typeItem.Equals(layout.Name))
                        {
                            comboBoxPaper.SelectedItem = typeItem;
                            break;
                        }
                    }

                    // A DPI of 72, 150 or 300 picks the matching entry; any other value picks
                    // Custom and shows it in upDownDPI, which must then lie within the designer's
                    // 72 to 3600 range or NumericUpDown.Value throws.
                    if (layout.DPI == 72)
                        comboBoxDPI.SelectedIndex = 0;
                    else if (layout.DPI == 150)
                        comboBoxDPI.SelectedIndex = 1;
                    else if (layout.DPI == 300)
                        comboBoxDPI.SelectedIndex = 2;
                    else
                    {
                        comboBoxDPI.SelectedIndex = 3;
                        upDownDPI.Value = Convert.ToDecimal(layout.DPI);
                    }

                    comboBoxOrientation.SelectedItem = layout.Orientation;

                    // The unit is set before the sizes, so the unit handler converts the preset's
                    // size first and the values below land in the layout's own unit.
                    comboBoxUnit.SelectedItem = layout.Unit;

                    // These setters are not guarded by m_changingPageType, so a value that differs
                    // from the one shown is copied into m_effectiveLayout and switches the paper
                    // to Custom.
                    upDownWidth.Value = Convert.ToDecimal(layout.Width);
                    upDownHeight.Value = Convert.ToDecimal(layout.Height);
                    upDownMargins.Value = Convert.ToDecimal(layout.TopMargin);
                }

                // The paper handler has already set this through UpdateUIBasedOnLayout; this line
                // makes it follow the argument.
                panelResolution.Visible = layout == null;
            }
            finally
            {
                m_loadingLayout = false;

                UpdatePreview();
            }
        }

        /// <summary>
        /// Event handler for when the radio button for image export is selected.
        /// </summary>
        private void RadioButtonImage_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // CheckedChanged also fires on the button being unchecked; only the newly checked
                // one acts.
                if (!radioButtonImage.Checked)
                    return;

                panelImageSettings.Visible = true;
                panelReportSettings.Visible = false;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Event handler for when the radio button for PowerPoint export is selected.
        /// </summary>
        private void RadioButtonPPT_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!radioButtonPPT.Checked)
                    return;

                panelImageSettings.Visible = false;
                panelReportSettings.Visible = true;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Event handler for when the paper selection changes.
        /// </summary>
        private void ComboBoxPaper_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The paper handler also runs when code sets SelectedItem, as SetLayout and the size
            // handlers do.
            try
            {
                m_changingPageType = true;

                // Letter, Legal, A4 and Tabloid replace the effective layout with that preset,
                // taking its unit, width and height.
                if (((LayoutType)comboBoxPaper.SelectedItem) == LayoutType.Letter)
                    m_effectiveLayout = Core.Reporting.Layout.Letter;
                else if (((LayoutType)comboBoxPaper.SelectedItem) == LayoutType.Legal)
                    m_effectiveLayout = Core.Reporting.Layout.Legal;
                else if (((LayoutType)comboBoxPaper.SelectedItem) == LayoutType.A4)
                    m_effectiveLayout = Core.Reporting.Layout.A4;
                else if (((LayoutType)comboBoxPaper.SelectedItem) == LayoutType.Tabloid)
                    m_effectiveLayout = Core.Reporting.Layout.Tabloid;
                else if (((LayoutType)comboBoxPaper.SelectedItem) == LayoutType.Custom)
                {
                    // Custom and None only change the type of the layout in place, keeping its
                    // size. The early return still runs the finally block, so the panels and the
                    // preview follow.
                    m_effectiveLayout.Type = LayoutType.Custom;
                    return;
                }
                else //None
                {
                    m_effectiveLayout.Type = LayoutType.None;
                    return;
                }

                // Width and height are read from the preset before the unit combo changes, because
                // that combo's handler writes new values into the up-downs.
                var width = m_effectiveLayout.Width;
                var height = m_effectiveLayout.Height;

                comboBoxUnit.SelectedItem = m_effectiveLayout.Unit;
                // Without m_changingPageType these writes would run the size handlers, which set
                // the paper back to Custom.
                upDownWidth.Value = Convert.ToDecimal(width);
                upDownHeight.Value = Convert.ToDecimal(height);
                // The preset takes the orientation and DPI currently shown, so changing paper
                // keeps the user's choices. Example: A4 while Landscape is shown at 300 DPI gives
                // a landscape A4 layout at 300 DPI.
                m_effectiveLayout.Orientation = (Orientation)comboBoxOrientation.SelectedItem;
                m_effectiveLayout.DPI = Convert.ToInt32(upDownDPI.Value);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
            finally
            {
                m_changingPageType = false;

                UpdateUIBasedOnLayout();

                UpdatePreview();
            }
        }

        /// <summary>
        /// Updates the settings displayed based on the layout changed.
        /// In the absense of a layout the export would be an image. Else a report.
        /// </summary>
        private void UpdateUIBasedOnLayout()
        {
            // None means a plain image export sized by the resolution settings; any other type
            // shows the page settings and uses the layout.
            var hasLayout = m_effectiveLayout.Type != LayoutType.None;

            panelLayoutSettings.Visible = hasLayout;
            panelResolution.Visible = !hasLayout;
            labelNoLayout.Visible = !hasLayout;
        }

        /// <summary>
        /// Updates the orientation selection.
        /// </summary>
        private void ComboBoxOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changes the layout in place; the paper type stays as it is.
                m_effectiveLayout.Orientation = (Orientation)comboBoxOrientation.SelectedItem;

                UpdatePreview();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }
        /// <summary>
        /// Event handler for when the DPI combo box selection changes.
        /// </summary>
        private void ComboBoxDPI_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Setting upDownDPI.Value runs UpDownDPI_ValueChanged, which stores the DPI in the
                // layout and refreshes the preview. The custom entry keeps the current value.
                if (comboBoxDPI.SelectedIndex == 0)
                    upDownDPI.Value = Convert.ToDecimal(72);
                else if (comboBoxDPI.SelectedIndex == 1)
                    upDownDPI.Value = Convert.ToDecimal(150);
                else if (comboBoxDPI.SelectedIndex == 2)
                    upDownDPI.Value = Convert.ToDecimal(300);

                // Only the custom entry lets the user type a DPI.
                upDownDPI.Enabled = comboBoxDPI.SelectedIndex == 3;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Updates the unit display and page size.
        /// </summary>
        private void ComboBoxUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The size and top margin are converted from the layout's old unit to the chosen
                // one with the current DPI, before the unit itself is replaced.
                LayoutUnit selectedUnit = (LayoutUnit)comboBoxUnit.SelectedItem;

                var newWidth = m_effectiveLayout.Unit.ConvertTo(selectedUnit, m_effectiveLayout.Width, m_effectiveLayout.DPI);
                var newHeight = m_effectiveLayout.Unit.ConvertTo(selectedUnit, m_effectiveLayout.Height, m_effectiveLayout.DPI);
                var newTopMargin = m_effectiveLayout.Unit.ConvertTo(selectedUnit, m_effectiveLayout.TopMargin, m_effectiveLayout.DPI);

                // The unit is stored before the up-downs change, so the size handlers they trigger
                // store the converted values in the new unit.
                m_effectiveLayout.Unit = selectedUnit;

                // Pixels are whole numbers with higher limits: 50000 for the size and 10000 for
                // the margin. Inches and centimetres keep two decimals with limits of 75 and 20.
                if (m_effectiveLayout.Unit == LayoutUnit.pixel)
                {
                    upDownWidth.DecimalPlaces = 0;
                    upDownHeight.DecimalPlaces = 0;
                    upDownMargins.DecimalPlaces = 0;

                    upDownMargins.Maximum = 10000;
                    upDownWidth.Maximum = 50000;
                    upDownHeight.Maximum = 50000;
                }
                else
                {
                    upDownWidth.DecimalPlaces = 2;
                    upDownHeight.DecimalPlaces = 2;
                    upDownMargins.DecimalPlaces = 2;

                    upDownWidth.Maximum = 75;
                    upDownHeight.Maximum = 75;
                    upDownMargins.Maximum = 20;
                }

                // The limits are raised first so a converted pixel value fits. As these values
                // change, the size handlers store them and switch the paper to Custom, unless the
                // paper handler is running.
                upDownWidth.Value = Convert.ToDecimal(newWidth);
                upDownHeight.Value = Convert.ToDecimal(newHeight);
                upDownMargins.Value = Convert.ToDecimal(newTopMargin);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Updates the page width.
        /// </summary>
        private void UpDownWidth_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped while the paper handler copies in a preset; any other change means the
                // user edited the size.
                if (m_changingPageType)
                    return;

                m_effectiveLayout.Width = Convert.ToSingle(upDownWidth.Value);
                // Any size edit makes the paper Custom; the paper handler then refreshes the
                // panels and the preview before this handler sends its own preview.
                comboBoxPaper.SelectedItem = LayoutType.Custom;

                UpdatePreview();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Updates the page height.
        /// </summary>
        private void UpDownHeight_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_changingPageType)
                    return;

                m_effectiveLayout.Height = Convert.ToSingle(upDownHeight.Value);
                comboBoxPaper.SelectedItem = LayoutType.Custom;

                UpdatePreview();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Updates the page margin.
        /// </summary>
        private void UpDownMargins_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_changingPageType)
                    return;

                // The up-down writes Margins, while SetLayout and the unit handler read TopMargin
                // from the layout.
                m_effectiveLayout.Margins = Convert.ToSingle(upDownMargins.Value);
                comboBoxPaper.SelectedItem = LayoutType.Custom;

                UpdatePreview();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Updates the DPI.
        /// </summary>
        private void UpDownDPI_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // No m_changingPageType check here: the paper handler itself copies the DPI from
                // this control into the preset.
                m_effectiveLayout.DPI = Convert.ToInt32(upDownDPI.Value);

                UpdatePreview();
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Checks whether the settings are valid for an image export.
        /// </summary>
        private bool AreImageSettingsValid()
        {
            // Image export needs a target. SingleImage decides whether textBoxFolder holds a file
            // path or a folder.
            if (radioButtonImage.Checked)
            {
                if (SingleImage)
                {
                    if (string.IsNullOrWhiteSpace(textBoxFolder.Text))
                    {
                        Messaging.ShowInformationMessage(Resources.EnterFileName);
                        return false;
                    }

                    // For an existing file the user's answer decides the result and the remaining
                    // checks are skipped; the save dialog does not ask, as its OverwritePrompt is
                    // off.
                    if (File.Exists(textBoxFolder.Text))
                    {
                        var result = Messaging.ShowYesNoMessage(string.Format(Resources.PromptToOverwriteFile, textBoxFolder.Text),
                            false);

                        return result == DialogResult.Yes;
                    }
                }

                // In folder mode only an empty entry is refused; whether the folder exists is not
                // checked here.
                if (!SingleImage && string.IsNullOrWhiteSpace(textBoxFolder.Text))
                {
                    Messaging.ShowInformationMessage(Resources.EnterFolder);
                    return false;
                }
            }
            else
            {
                // For PowerPoint the warning label is the only check; ReloadTemplates shows it
                // when no template was found.
                if (labelTemplateWarning.Visible)
                    return false; //could not export without a valid template
            }

            return true;
        }

        /// <summary>
        /// Lets the user choose the image file or the folder to export to.
        /// </summary>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // In single-image mode the user picks a file, otherwise a folder.
                if (SingleImage)
                {
                    var imageFormatList = string.Empty;

                    // Builds one filter pair per supported format, such as an upper-case "PNG"
                    // label with the pattern "*.Png", then trims the trailing bar so the filter
                    // string has no empty pair.
                    foreach (var format in m_supportedFormats)
                        imageFormatList += string.Format("{0} {1}|*.{2}|", format.ToString().ToUpper(), Resources.Image, format);

                    imageFormatList = imageFormatList.TrimEnd('|');

                    using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                    {
                        saveFileDialog.OverwritePrompt = false;
                        // The suggested name uses SingleImageName with a .png extension, matching
                        // the first filter entry.
                        saveFileDialog.FileName = SingleImageName + ".png";
                        saveFileDialog.Filter = imageFormatList;

                        if (saveFileDialog.ShowDialog() != DialogResult.OK)
                            return;

                        textBoxFolder.Text = saveFileDialog.FileName;

                        // Png is reset first and then replaced by the type whose name matches the
                        // extension, ignoring case. "plot.jpeg" gives Jpeg, while "plot.jpg"
                        // matches nothing and leaves Png. A cancelled dialog leaves the type as it
                        // was.
                        comboBoxFileType.SelectedIndex = 0;
                        // The extension is upper-cased and compared with each type's upper-cased
                        // name, as in the comment above.
                        var extension = Path.GetExtension(saveFileDialog.FileName).TrimStart('.').ToUpper();

                        foreach (ImageType item in comboBoxFileType.Items)
                        {
                            if (item.Name.ToUpper().Equals(extension))
                                comboBoxFileType.SelectedItem = item;
                        }
                    }
                }
                else
                {
                    // Cancelling either dialog leaves textBoxFolder unchanged.
                    using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                    {
                        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                            textBoxFolder.Text = folderBrowserDialog.SelectedPath;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Event handler for when resolution settings change.
        /// </summary>
        private void RadioButtonResolution_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the predefined button is wired; the two buttons share a panel, so checking
                // the custom one unchecks the predefined one and this handler still runs.
                comboBoxResolution.Enabled = radioButtonPredefinedResolution.Checked;
                upDownImageHeight.Enabled = radioButtonCustomResolution.Checked;
                upDownImageWidth.Enabled = radioButtonCustomResolution.Checked;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Shows a dialog for which browse for a PowerPoint save location.
        /// </summary>
        private void ButtonBrowsePPT_Click(object sender, EventArgs e)
        {
            try
            {
                // On OK the chosen path is copied into the text box; the export later forces its
                // extension to match the template.
                using (var dialog = new SaveReportDialog(".pptx"))
                {
                    var result = dialog.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        textBoxPowerPointFilePath.Text = dialog.FilePath;
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Gets a new PowerPoint template file.
        /// </summary>
        private void ButtonBrowseTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                var dialog = new OpenFileDialog();
                dialog.Filter = "PowerPoint files|*.pptx;*.pptm";

                using (dialog)
                {
                    var result = dialog.ShowDialog();

                    if (result != DialogResult.OK)
                        return;

                    // TemplateSourceFolder must be set by the host; the folder is created when
                    // missing.
                    var folder = TemplateSourceFolder;

                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);

                    // File.Copy does not overwrite, so a template with the same file name throws,
                    // the catch shows the error and the list is not reloaded.
                    File.Copy(dialog.FileName, Path.Combine(Path.Combine(folder, Path.GetFileName(dialog.FileName))));

                    ReloadTemplates();

                    // Selects the copied template by file name, the Text each combo item is given
                    // in ReloadTemplates.
                    foreach (ComboBoxItem<string> item in comboTemplates.Items)
                    {
                        if (item.Text.Equals(Path.GetFileName(dialog.FileName)))
                        {
                            comboTemplates.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Loads all of the available templates.
        /// </summary>
        private void ReloadTemplates()
        {
            // Each item shows the file name and carries the full path as its Value, which the
            // export reads as the template path.
            var files = FilesAndFolders.GetPowerPointTemplates(TemplateSourceFolder);

            comboTemplates.DisplayMember = "Text";
            comboTemplates.ValueMember = "Value";

            comboTemplates.Items.Clear();

            foreach (string ppt in files)
            {
                var templateItem = new ComboBoxItem<string>(Path.GetFileName(ppt), ppt);
                comboTemplates.Items.Add(templateItem);
            }

            // The first template is selected when any exist; an empty list shows the warning that
            // blocks PowerPoint export.
            if (comboTemplates.Items.Count > 0)
            {
                comboTemplates.SelectedIndex = 0;
                labelTemplateWarning.Visible = false;
            }
            else
            {
                labelTemplateWarning.Visible = true;
            }
        }

        /// <summary>
        /// Updates the printer in the parent form.
        /// </summary>
        private void UpdatePreview()
        {
            // Held back during SetLayout, which sends one preview when it finishes.
            if (m_loadingLayout)
                return;

            // A paper of None sends a null layout, so the preview shows no page.
            if (((LayoutType)comboBoxPaper.SelectedItem) == LayoutType.None)
                Printer?.UpdatePreview(null);
            else
                Printer?.UpdatePreview(m_effectiveLayout);
        }

        /// <summary>
        /// Exports either to an image or to a report based on the user settings.
        /// </summary>
        private void ButtonExport_Click(object sender, EventArgs e)
        {
            try
            {
                if (radioButtonImage.Checked)
                {
                    // Stops here if a path is missing or the user declines to overwrite.
                    if (!AreImageSettingsValid())
                        return;

                    Settings.Path = textBoxFolder.Text;

                    // With a paper layout the image size comes from the layout's pixel size;
                    // without one, from the custom up-downs (100 to 100000, default 300 by 300) or
                    // from the chosen preset, 800 by 600 by default.
                    if (UseLayout)
                    {
                        Settings.Resolution = new Size(
                            m_effectiveLayout.GetEffectivePixelWidth(false),
                            m_effectiveLayout.GetEffectivePixelHeight(false));

                        // When Margins is unchecked both sizes are the same, so no separate margin
                        // size is passed on.
                        if (checkBoxMargins.Checked)
                        {
                            Settings.ResolutionWithMargins = new Size(
                                m_effectiveLayout.GetEffectivePixelWidth(true),
                                m_effectiveLayout.GetEffectivePixelHeight(true));
                        }
                        else
                        {
                            Settings.ResolutionWithMargins = Settings.Resolution;
                        }
                    }
                    else
                    {
                        if (radioButtonCustomResolution.Checked)
                        {
                            Settings.Resolution = new Size(
                                Convert.ToInt32(upDownImageWidth.Value), Convert.ToInt32(upDownImageHeight.Value));

                            Settings.ResolutionWithMargins = Settings.Resolution;
                        }
                        else
                        {
                            var resolution = comboBoxResolution.SelectedItem as ResolutionCategory;

                            Settings.Resolution = new Size(resolution.Resolution.Width, resolution.Resolution.Height);

                            Settings.ResolutionWithMargins = Settings.Resolution;
                        }
                    }

                    // Read even when the file type combo is hidden, so the default Png or the type
                    // matched from the file extension is used.
                    Settings.ImageFormat = (comboBoxFileType.SelectedItem as ImageType).Format;

                    // The added controls run after every value above is set, so anything they
                    // write into Settings replaces it.
                    ApplyExportControlSettings();

                    Printer?.PrintToImage(Settings);

                    // The usage action is sent even when Printer is null and nothing is printed.
                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "ExportImage");
                }
                else
                {
                    var templatePath = ((ComboBoxItem<string>)comboTemplates.SelectedItem).Value;
                    var filePath = textBoxPowerPointFilePath.Text;

                    try
                    {
                        if (string.IsNullOrWhiteSpace(filePath))
                        {
                            Messaging.ShowInformationMessage(Resources.EnterFileName);
                            return;
                        }

                        // The file takes the template's extension. Example: "report" with a .pptm
                        // template becomes "report.pptm", and "report.pptx" becomes "report.pptm".
                        if (!Path.HasExtension(filePath))
                            filePath += Path.GetExtension(templatePath);
                        else
                            filePath = Path.ChangeExtension(filePath, Path.GetExtension(templatePath));

                        // Creating and deleting the file tests that the path can be written; any
                        // failure shows the invalid file message. File.Create truncates an
                        // existing file and File.Delete then removes it, so an older file at that
                        // path is gone before PrintToPPT runs.
                        File.Create(filePath).Close();
                        File.Delete(filePath);
                    }
                    catch
                    {
                        Messaging.ShowInformationMessage(Resources.InvalidFileMessage);
                        return;
                    }

                    Settings.Path = filePath;
                    Settings.TemplatePath = templatePath;
                    // 800 by 600 is used when no paper layout is chosen; otherwise the layout's
                    // pixel sizes replace it.
                    Settings.Resolution = new Size(800, 600);
                    Settings.ResolutionWithMargins = new Size(800, 600);

                    if (UseLayout)
                    {
                        Settings.Resolution = new Size(
                            m_effectiveLayout.GetEffectivePixelWidth(false),
                            m_effectiveLayout.GetEffectivePixelHeight(false));

                        if (checkBoxMargins.Checked)
                        {
                            Settings.ResolutionWithMargins = new Size(
                                m_effectiveLayout.GetEffectivePixelWidth(true),
                                m_effectiveLayout.GetEffectivePixelHeight(true));
                        }
                        else
                        {
                            Settings.ResolutionWithMargins = Settings.Resolution;
                        }
                    }

                    ApplyExportControlSettings();

                    Printer?.PrintToPPT(Settings);

                    AnonymousUsageAPI.SendUserAction(AnonymousUsageAPI.Module.Plot, "ExportPPT");
                }
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Sets the initial layout to show to the user.
        /// </summary>
        public Layout InitialLayout
        {
            // Write-only and read only in the Load handler, so it must be set before the control
            // loads; a later value is never shown.
            set
            {
                m_initialLayout = value;
            }
        }

        /// <summary>
        /// Gets or sets the printer to update.
        /// </summary>
        public IPrintPreview Printer { get; set; }

        /// <summary>
        /// Adds the view's own export choices below the export settings.
        /// </summary>
        public void AddExportControl(ExportSettingsControl control)
        {
            // ExportParent gives the added control a reference back to this control.
            control.ExportParent = this;
            control.Dock = DockStyle.Top;
            m_exportControls.Add(control);
            panelAllSettings.Controls.Add(control);
            // Docked last, so it stands below the settings already shown.
            panelAllSettings.Controls.SetChildIndex(control, 0);
        }

        /// <summary>
        /// Lets each added control copy its choices into Settings.
        /// </summary>
        private void ApplyExportControlSettings()
        {
            // Runs just before each print, after this control has filled Settings.
            foreach (var control in m_exportControls)
                control.ApplySettings(Settings);
        }

        /// <summary>
        /// Gets whether an added control asks for one image only: the path is then a file.
        /// </summary>
        private bool SingleImage => m_exportControls.Any(c => c.SingleImage);

        /// <summary>
        /// Gets the name offered for the single image.
        /// </summary>
        private string SingleImageName => m_exportControls.FirstOrDefault(c => c.SingleImage)?.SingleImageName ?? Resources.Image;

        /// <summary>
        /// Gets or sets the folder the PowerPoint templates are read from and copied to.
        /// </summary>
        public string TemplateSourceFolder { get; set; }

        /// <summary>
        /// Gets or sets whether the page layout settings are shown.
        /// </summary>
        public bool ShowLayout
        {
            get { return m_showLayout; }
            // Only hides or shows the panel; UseLayout still follows the paper combo, which
            // SetLayout puts on None when no InitialLayout was given.
            set
            {
                m_showLayout = value;
                panelLayout.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the image file type can be chosen.
        /// </summary>
        public bool ShowFileTypeOption
        {
            get { return m_showFileTypeOption; }
            // Only the visibility changes; the export still reads the file type combo.
            set
            {
                m_showFileTypeOption = value;
                panelFileType.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets the image file or folder to export to.
        /// </summary>
        public string OutputPath
        {
            // Holds a file path or a folder, depending on SingleImage.
            get { return textBoxFolder.Text; }
            set { textBoxFolder.Text = value; }
        }

        /// <summary>
        /// Gets whether a layout will be used or just the image resolution settings.
        /// </summary>
        private bool UseLayout => ((LayoutType)comboBoxPaper.SelectedItem) != LayoutType.None;

        /// <summary>
        /// Gets or sets the export settings the user's choices are copied into; the view sets
        /// its own kind of settings.
        /// </summary>
        public ExportSettings Settings { get; set; }
    }
}
