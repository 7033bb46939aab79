// Stands in for Infragistics.Win's embeddable editors (EmbeddableEditorBase, EditorWithText,
// DefaultEditorOwner(Settings), ColorPickerEditor): the editor a grid cell is shown and edited with.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>What an editor is editing right now: the owner (a grid) supplies it.</summary>
    public interface IEditSite
    {
        bool IsInEditMode { get; }
        object Value { get; set; }
        bool ExitEditMode(bool forceExit, bool applyChanges);
    }

    public abstract partial class EmbeddableEditorBase
    {
        protected EmbeddableEditorBase() { }
        protected EmbeddableEditorBase(DefaultEditorOwner owner) { Owner = owner; }
        public DefaultEditorOwner Owner { get; }
        /// <summary>Set by the control that is editing with this editor.</summary>
        public IEditSite EditSite { get; set; }
        public bool IsInEditMode => EditSite != null && EditSite.IsInEditMode;
        public object Value
        {
            get => EditSite == null ? throw new InvalidOperationException("The editor is not in edit mode.") : EditSite.Value;
            set { if (EditSite != null) EditSite.Value = value; }
        }
        public bool ExitEditMode(bool forceExit, bool applyChanges) => EditSite == null || EditSite.ExitEditMode(forceExit, applyChanges);
    }

    public partial class EditorWithText : EmbeddableEditorBase
    {
        public EditorWithText() { }
        public EditorWithText(DefaultEditorOwner owner) : base(owner) { }
    }

    public partial class ColorPickerEditor : EmbeddableEditorBase
    {
        public Color Color => Value is Color c ? c : Value is string s && s.Length > 0 ? ColorTranslator.FromHtml(s) : Color.Empty;
    }

    public partial class DefaultEditorOwner
    {
        public DefaultEditorOwner(DefaultEditorOwnerSettings settings) { Settings = settings; }
        public DefaultEditorOwnerSettings Settings { get; }
    }

    public partial class DefaultEditorOwnerSettings
    {
        public string Format { get; set; }
        public Type DataType { get; set; }
        public string MaskInput { get; set; }
    }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    /// <summary>Stands in for the formatted-text editor of a hyperlink cell: raises LinkClicked.</summary>
    public partial class FormattedLinkEditor : EmbeddableEditorBase
    {
        public event LinkClickedEventHandler LinkClicked;
        /// <summary>Raises LinkClicked for a link; opens it unless a handler sets OpenLink false.</summary>
        public void OnLinkClicked(string linkRef)
        {
            var e = new LinkClickedEventArgs(linkRef);
            LinkClicked?.Invoke(this, e);
            if (e.OpenLink) System.Diagnostics.Process.Start(linkRef);
        }
    }

    public partial class LinkClickedEventArgs : EventArgs
    {
        public LinkClickedEventArgs(string linkRef) { LinkRef = linkRef; }
        public string LinkRef { get; }
        public bool OpenLink { get; set; } = true;
    }
    public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);
}
