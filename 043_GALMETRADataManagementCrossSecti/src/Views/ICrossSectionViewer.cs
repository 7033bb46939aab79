namespace GALMETRA.DataManagement.CrossSectionViewer.Views
{
    /// <summary>
    /// The viewer that hosts the tools and editors: they mark the section changed and redraw it.
    /// </summary>
    public interface ICrossSectionViewer
    {
        bool ShowIntersections { get; set; }

        void MakeDirty();
        void RefreshView();
    }
}
