/*
 * Computes a 32-bit FNV-1a string hash.
 */
namespace Velroren.welnenex.Util
{
    /// <summary>
    /// <para>Provide a FNV1A hashing algorithm for strings.</para>
    /// </summary>
    internal sealed class SBStringComparer
    {
        internal static uint ComputeStringHash(string s)
        {
            uint hashResult = 0;
            // Null hashes to 0, while an empty string returns the offset basis 2166136261.
            if (null != s)
            {
                hashResult = 2166136261;
                for (int i = 0; i < s.Length; i++)
                {
                    // Each UTF-16 char is XORed in before multiplying by the FNV prime; overflow
                    // wraps modulo 2^32 unless checked arithmetic is on.
                    hashResult = (s[i] ^ hashResult) * 16777619;
                }
            }
            return hashResult;
        }
    }
}
