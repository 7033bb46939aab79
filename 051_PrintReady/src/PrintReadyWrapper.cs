using System.Runtime.InteropServices;

namespace PrintReady
{
    /// <summary>
    /// COM entry for exporting a cross section to PowerPoint, implemented by
    /// <see cref="PrintReadyWrapperImpl"/>.
    /// </summary>
    [ComVisible(true)]
    [Guid("8A4E2B17-D3C9-4E60-A5F2-71B0C9E3D856")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface PrintReadyWrapper
    {
        /// <summary>
        /// Copies the template to the export path and adds a slide with the cross section image
        /// and its legends. Returns a message for the user.
        /// </summary>
        string AddCrossSection(string selectedCrossSection, string templateFile, string exportFilePath);
    }
}
