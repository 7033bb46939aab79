using System.IO;
using System.Security.Cryptography;

namespace GALMETRA.Common.Security
{
    /// <summary>
    /// Encrypts a file in place for the current user (Windows data protection) and decrypts it
    /// into another file, so stored settings such as publish links are not kept as plain text.
    /// </summary>
    public static class FileEncrypter
    {
        private static readonly byte[] s_entropy = { 0x47, 0x41, 0x4C, 0x4D, 0x45, 0x54, 0x52, 0x41 };

        public static void EncryptFile(string filePath)
        {
            byte[] plain = File.ReadAllBytes(filePath);
            File.WriteAllBytes(filePath, ProtectedData.Protect(plain, s_entropy, DataProtectionScope.CurrentUser));
        }

        public static void DecryptFile(string encryptedFilePath, string decryptedFilePath)
        {
            byte[] encrypted = File.ReadAllBytes(encryptedFilePath);
            File.WriteAllBytes(decryptedFilePath, ProtectedData.Unprotect(encrypted, s_entropy, DataProtectionScope.CurrentUser));
        }
    }
}
