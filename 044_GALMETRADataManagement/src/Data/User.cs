/*
 * Holds a login name, a user name and four role flags, all of which callers can set freely.
 */
namespace GALMETRA.DataManagement.Data
{
    public class User
    {
        public string LoginName { get; set; }
        public string UserName { get; set; }
        public bool IsDBOwner { get; set; }
        public bool IsSchemaEditor { get; set; }
        public bool IsReader { get; set; }
        public bool IsWriter { get; set; }
    }
}
