/*
 * Three layer diffusion options; None is zero and the default.
 */
namespace GALMETRA.DataManagement.Core.Modeling
{
  public enum LayerDiffusion
  {
    None,
    NoEDL,
    Include
  }
}
