/*
 * Access rights as bit flags; combined values sum distinct bits, so ReadWrite is 1 + 2 = 3.
 */
namespace GALMETRA.DataManagement.Data
{
    [System.Flags]
    public enum Permission
    {
        None = 0,

        Read = 1,

        Write = 2,

        Schema = 4,

        Owner = 8,

        ReadWrite = Read + Write,

        /// <summary>
        /// 1 + 2 + 4 + 8 = 15, every single right set.
        /// </summary>
        Admin = Read + Write + Schema + Owner
    }
}
