/*
 * Document class for this model; its DeclareNamespaces override has an empty body, so it adds
 * nothing to any node.
 */
namespace GALMETRA.DataManagement.QualityAC.Persistence
{
 // Declaration of document class TQualityACDoc
 [global::System.Runtime.InteropServices.ComVisible(false)]
 public class TQualityACDoc : global::Altova.Xml.Document
 {
  #region Overrides
  protected override void DeclareNamespaces(global::Altova.Xml.Node node)
  {
  }

  #endregion // Overrides
  public TQualityACDoc() {
  }
 }
}
