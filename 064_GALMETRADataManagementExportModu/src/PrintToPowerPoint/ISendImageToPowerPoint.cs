namespace GALMETRA.DataManagement.ExportModule.PrintToPowerPoint
{
    /// <summary>
    /// The send-image-to-PowerPoint form as its presenter holds it.
    /// </summary>
    public interface ISendImageToPowerPoint
    {
    }
}
