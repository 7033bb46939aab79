namespace GALMETRA.DataManagement.Infrastructure.Interface.Constants
{
    /// <summary>
    /// Base of the modules' event topic name constants.
    /// </summary>
    public class EventTopicNames
    {
    }
}
