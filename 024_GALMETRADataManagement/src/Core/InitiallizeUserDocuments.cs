/*
 * A first-run dialog that asks for a projects folder and a templates folder and acts as the view
 * of InitiallizeUserDocumentsPresenter. The presenter gets this form as its view when the form is
 * created, fills both paths when the form loads, and decides through ValidateSettings whether OK
 * may close the dialog. The form itself only holds the two path boxes, their folder browse buttons
 * and OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Core
{
    /// <summary>
    /// Shown the first time a new build runs: asks for the folders of the user's projects and
    /// templates, creates them and installs the template files there.
    /// </summary>
    public class InitiallizeUserDocuments : BaseForm, IInitiallizeUserDocuments
    {
        private readonly InitiallizeUserDocumentsPresenter m_presenter;
        private readonly TextBox m_projectPath = new TextBox();
        private readonly TextBox m_templatePath = new TextBox();

        public InitiallizeUserDocuments()
        {
            // The presenter gets this form as its view before it is asked for anything, so its
            // reads and writes of ProjectPath and TemplatePath reach the text boxes.
            m_presenter = new InitiallizeUserDocumentsPresenter { View = this };

            // The three columns are the caption, the path box stretched over the free width, and
            // the browse button. The third row holds only OK, in the last column.
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            AddPathRow(layout, 0, "Projects folder:", m_projectPath);
            AddPathRow(layout, 1, "Templates folder:", m_templatePath);

            Button ok = new Button { Text = "OK", Anchor = AnchorStyles.Right };
            ok.Click += ButtonOK_Click;
            layout.Controls.Add(ok, 2, 2);

            Controls.Add(layout);
            AcceptButton = ok;
            ClientSize = new Size(560, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Product.CurrentProduct.ProductName;
        }

        public string ProjectPath
        {
            get { return m_projectPath.Text; }
            set { m_projectPath.Text = value; }
        }

        public string TemplatePath
        {
            get { return m_templatePath.Text; }
            set { m_templatePath.Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The presenter fills the paths before base.OnLoad raises Load, so Load handlers
            // already see them.
            m_presenter.OnViewReady();
            base.OnLoad(e);
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // The dialog stays open while the folders cannot be set up (the presenter shows why).
            if (m_presenter.ValidateSettings())
            {
                DialogResult = DialogResult.OK;
            }
        }

        private static void AddPathRow(TableLayoutPanel layout, int row, string caption, TextBox box)
        {
            box.Dock = DockStyle.Fill;
            Button browse = new Button { Text = "...", Width = 30 };
            browse.Click += (s, e) =>
            {
                // The browser opens at the folder already typed. The box changes only when the
                // user confirms a folder, and the browser is disposed afterwards.
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = box.Text })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        box.Text = dialog.SelectedPath;
                }
            };
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            layout.Controls.Add(box, 1, row);
            layout.Controls.Add(browse, 2, row);
        }
    }
}
