/*
 * Provides the project page of the online-sharing settings, where the user enters a project name,
 * description and contact and picks a logo image. The chosen logo's path and pixel size are kept
 * in fields shared by the browse, clear, publish and serialization paths. Publish fills
 * placeholders in an HTML template taken from resources, uploads the logo and a Project.xml of
 * display units through the publish process, and then hands over the finished root page. Settings
 * round-trip through JSON, and deserializing reloads the logo from disk.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Web;

using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Controls.UserControls;
using GALMETRA.DataManagement.Core.OnlineSharing;
using GALMETRA.DataManagement.Core.Services;
using GALMETRA.DataManagement.DomainModel.Interface;


using Newtonsoft.Json;
using System.IO.Compression;

namespace GALMETRA.DataManagement.OnlineSharing
{
    public partial class ProjectSettingsControl : OnlineSharingSettingsControl
    {
        public ProjectSettingsControl()
        {
            InitializeComponent();
        }

        public override string Title => Properties.Resources.Project;

        /// <summary>
        /// Path of the current logo, or empty when there is none; Publish tests it with
        /// File.Exists, so an empty path or a deleted file means no logo is published.
        /// </summary>
        string m_imageFile = "";
        /// <summary>
        /// Pixel size of the loaded logo, set only from the loaded image and reset to zero by
        /// Clear; Publish caps these values when it writes the logo size into the page.
        /// </summary>
        int m_widthImage;
        int m_heightImage;

        void ButtonLogo_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    this.LoadLogoImage(this.openFileDialog.FileName);
                }
            }
            catch (Exception exc)
            {
                // LoadLogoImage stores the path before loading, so the message names the file that
                // failed; the path is then cleared so Publish will not use it.
                Messaging.ShowErrorMessage(exc, string.Format(Properties.Resources.Folder_accsess_denied, this.m_imageFile));
                this.m_imageFile = "";
            }
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void ButtonClearLogo_Click(object sender, EventArgs e)
        {
            try
            {
                // Resetting all three fields makes Publish leave out the logo and makes
                // SerializeSettings store an empty path with a zero size.
                this.m_imageFile = "";
                this.m_widthImage = 0;
                this.m_heightImage = 0;
                this.pictureBoxLogo.Image = null;
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        private void PictureBoxLogo_Resize(object sender, EventArgs e)
        {
            try
            {
                // The size mode depends on the box size as well as the image size, so it is chosen
                // again whenever the box resizes.
                this.DecidePicBoxSizeMode(this.pictureBoxLogo.Image, this.pictureBoxLogo);
            }
            catch (Exception ex)
            {
                Messaging.LogAndShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// Uses Zoom when the image is larger than the box in either dimension, and CenterImage at
        /// natural size otherwise. For example, a 300x80 image in a 200x100 box gets Zoom. A null
        /// image leaves the mode unchanged.
        /// </summary>
        void DecidePicBoxSizeMode(Image img, PictureBox picBox)
        {
            if (img == null)
            {
                return;
            }

            if (img.Width > picBox.Width || img.Height > picBox.Height)
            {
                picBox.SizeMode = PictureBoxSizeMode.Zoom;
            }
            else
            {
                picBox.SizeMode = PictureBoxSizeMode.CenterImage;
            }
        }

        void LoadLogoImage(string file)
        {
            // Returns silently, keeping the current logo, so both the browse handler and
            // DeserializeSettings can pass a missing or empty path.
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                this.m_imageFile = file;
                var img = this.LoadImageFromFile(file);
                this.DecidePicBoxSizeMode(img, this.pictureBoxLogo);
                this.pictureBoxLogo.Image = img;
                this.m_widthImage = img.Width;
                this.m_heightImage = img.Height;
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Image.FromStream needs its stream for the life of the image, so the image is copied into
        /// a new Bitmap. The stream and file can then be closed. Returns null when the file does
        /// not exist.
        /// </summary>
        private Image LoadImageFromFile(string file)
        {
            Image img = null;
            if (File.Exists(file))
            {
                using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    using (Image loaded = Image.FromStream(stream))
                    {
                        img = new Bitmap(loaded);
                    }
                }
            }
            return img;
        }

        public override PublishResult Publish(IPublishProcess process)
        {
            string html = Properties.Resources.ProjectPage;
            // Only the name is trimmed. Description and contact are HTML-encoded before newlines
            // become <br>, so the inserted tags are not escaped.
            html = html.Replace("$VAR_PROJECT_NAME$", HttpUtility.HtmlEncode(textBoxProjectName.Text.Trim()));

            html = html.Replace("$VAR_PROJECT_DESCRIPTION$",
                HttpUtility.HtmlEncode(this.textBoxDescription.Text).Replace(Environment.NewLine, "<br>"));

            html = html.Replace("$VAR_PROJECT_CONTACT$",
                HttpUtility.HtmlEncode(this.textBoxContact.Text).Replace(Environment.NewLine, "<br>"));

            var fileExists = File.Exists(m_imageFile);

            // Writes "true" or "false" for the template.
            html = html.Replace("$VAR_INCLUDE_IMAGE$", fileExists.ToString().ToLower());

            html = html.Replace("$VAR_PUBLISH_DATE$", DateTime.Now.ToLongDateString());

            // When there is no logo file, the logo path and size placeholders are left in the page
            // unreplaced.
            if (fileExists)
            {
                process.PublishData(m_imageFile);

                var pathOnline = process.PathFromHtmlToData + "/" + Path.GetFileName(m_imageFile);

                html = html.Replace("$VAR_PROJECT_LOGO_PATH$", pathOnline);

                // Each dimension is capped separately. A 400x300 logo gives 150 and 100, and a
                // 120x50 logo keeps 120 and 50.
                html = html.Replace("$VAR_PROJECT_LOGO_WIDTH$", Math.Min(150, m_widthImage).ToString());
                html = html.Replace("$VAR_PROJECT_LOGO_HEIGHT$", Math.Min(100, m_heightImage).ToString());
            }

            // In-house destinations get an empty value here; any other destination gets the word
            // hidden.
            if (process.DestinationIsInHouse)
            {
                html = html.Replace("$VAR_TERMS_AND_CONDITIONS_HIDDEN$", string.Empty);
            }
            else
            {
                html = html.Replace("$VAR_TERMS_AND_CONDITIONS_HIDDEN$", "hidden");
            }

            process.PublishData(this.GetProjectData(), "Project.xml");
            process.PublishRootHtml(html);

            return PublishResult.Continue;
        }

        /// <summary>
        /// Builds a Project root with one Unit element whose Elevation, TOC and Depth attributes
        /// hold the short names of the display units. A field with no display unit gets "(?)".
        /// </summary>
        string GetProjectData()
        {
            var xmlDoc = new XmlDocument();
            XmlNode root = UtilXML.AppendRootNode(xmlDoc, "Project");

            var ts = BaseServices.TemplateService;
            var tocUnit = "(?)";

            var unit = ts.GetFieldDisplayUnit("station", "TOC");
            if (unit != null)
            {
                tocUnit = unit.ShortName;
            }

            var elevUnit = "(?)";
            unit = ts.GetFieldDisplayUnit("station", "Elevation");
            if (unit != null)
            {
                elevUnit = unit.ShortName;
            }
            var depthUnit = "(?)";
            unit = ts.GetFieldDisplayUnit(TableDefWaterLevel.TableName, TableDefWaterLevel.FieldDepth);
            if (unit != null)
            {
                depthUnit = unit.ShortName;
            }

            // units node
            XmlNode unitNode = UtilXML.AppendChildNode(root, "Unit");
            UtilXML.SaveXMLAttrValue(unitNode, "Elevation", elevUnit);
            UtilXML.SaveXMLAttrValue(unitNode, "TOC", tocUnit);
            UtilXML.SaveXMLAttrValue(unitNode, "Depth", depthUnit);

            return xmlDoc.OuterXml;
        }

        public override string SerializeSettings()
        {
            // The width and height are written out but are not read back; DeserializeSettings gets
            // them again by reloading the file.
            ProjectSettingsData d = new ProjectSettingsData()
            {
                ImageWidth = this.m_widthImage,
                ImageHeight = this.m_heightImage,
                ImageSource = this.m_imageFile,
                ProjectName = this.textBoxProjectName.Text,
                ProjectDescription = this.textBoxDescription.Text,
                ProjectContact = this.textBoxContact.Text,
            };
            return JsonConvert.SerializeObject(d);
        }

        public override void DeserializeSettings(string source)
        {
            var d = JsonConvert.DeserializeObject<ProjectSettingsData>(source);
            this.textBoxProjectName.Text = d.ProjectName;
            this.textBoxDescription.Text = d.ProjectDescription;
            this.textBoxContact.Text = d.ProjectContact;
            // If the stored logo file no longer exists, the logo fields keep their previous
            // values.
            this.LoadLogoImage(d.ImageSource);
        }
    }
}
