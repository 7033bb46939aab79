using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALMETRA.Common.Controls
{
    /// <summary>
    /// Puts an OK and a Cancel button into the ButtonPanel given and raises OkClicked or
    /// CancelClicked when they are pressed. UseAcceptButton/UseCancelButton also make them the
    /// form's AcceptButton/CancelButton (Enter/Escape).
    /// </summary>
    public class DialogButtonStripManager : Component
    {
        private Control m_buttonPanel;
        private bool m_useAcceptButton = true;
        private bool m_useCancelButton = true;

        public event EventHandler OkClicked;
        public event EventHandler CancelClicked;

        public DialogButtonStripManager()
        {
            OkButton = new Button { Text = "OK", Name = "buttonOK", UseVisualStyleBackColor = true };
            CancelButton = new Button { Text = "Cancel", Name = "buttonCancel", UseVisualStyleBackColor = true };
            OkButton.Click += (s, e) => OkClicked?.Invoke(this, e);
            CancelButton.Click += (s, e) => CancelClicked?.Invoke(this, e);
        }

        public DialogButtonStripManager(IContainer container)
            : this()
        {
            container?.Add(this);
        }

        [Browsable(false)]
        public Button OkButton { get; private set; }

        [Browsable(false)]
        public Button CancelButton { get; private set; }

        /// <summary>
        /// Gets or sets the panel that holds the buttons; Cancel goes in first, so a right-to-left
        /// flow shows it rightmost.
        /// </summary>
        public Control ButtonPanel
        {
            get { return m_buttonPanel; }
            set
            {
                if (m_buttonPanel != null)
                {
                    m_buttonPanel.Controls.Remove(CancelButton);
                    m_buttonPanel.Controls.Remove(OkButton);
                    m_buttonPanel.ParentChanged -= ButtonPanel_ParentChanged;
                }
                m_buttonPanel = value;
                if (m_buttonPanel != null)
                {
                    m_buttonPanel.Controls.Add(CancelButton);
                    m_buttonPanel.Controls.Add(OkButton);
                    m_buttonPanel.ParentChanged += ButtonPanel_ParentChanged;
                }
                UpdateFormButtons();
            }
        }

        [DefaultValue(true)]
        public bool UseAcceptButton
        {
            get { return m_useAcceptButton; }
            set { m_useAcceptButton = value; UpdateFormButtons(); }
        }

        [DefaultValue(true)]
        public bool UseCancelButton
        {
            get { return m_useCancelButton; }
            set { m_useCancelButton = value; UpdateFormButtons(); }
        }

        private void ButtonPanel_ParentChanged(object sender, EventArgs e)
        {
            UpdateFormButtons();
        }

        private void UpdateFormButtons()
        {
            Form form = m_buttonPanel?.FindForm();
            if (form == null)
                return;
            if (m_useAcceptButton)
                form.AcceptButton = OkButton;
            else if (form.AcceptButton == OkButton)
                form.AcceptButton = null;
            if (m_useCancelButton)
                form.CancelButton = CancelButton;
            else if (form.CancelButton == CancelButton)
                form.CancelButton = null;
        }
    }
}
