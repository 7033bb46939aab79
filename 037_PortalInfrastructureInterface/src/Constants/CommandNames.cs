/*
 * Declares a public, non-static class with no members.
 */
namespace Portal.Infrastructure.Interface.Constants
{
    public class CommandNames
    {
    }
}
