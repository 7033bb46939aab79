namespace GALMETRA.DataManagement.Core.Data
{
    /// <summary>
    /// Carries no state or behaviour of its own; the parameterless constructor is its only member.
    /// </summary>
    public class CoreTemplate
    {
        public CoreTemplate()
        {
        }
    }
}
