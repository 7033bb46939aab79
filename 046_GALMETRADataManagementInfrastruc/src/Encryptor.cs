/*
 * Turns strings into Base64 text of their DES-encrypted UTF-8 bytes and back again, using one
 * fixed key and IV held by a lazily created process-wide instance. Encrypting and then decrypting
 * returns the original text. Null or empty input gives an empty string in both directions.
 */
using System;
using System.Security.Cryptography;

namespace GALMETRA.DataManagement.Infrastructure.Library
{
	/// <summary>
	/// this class provides methods to encrypt and decrypt text
	/// </summary>
	public class Encryptor
	{
		private DESCryptoServiceProvider _des;
		// placeholder key
		private byte[] _key = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
		private byte[] _iv = { 1, 1, 1, 1, 2, 2, 2, 2 };

		private static Encryptor _instance;

		private Encryptor()
		{
			_des = new DESCryptoServiceProvider();
		}

		/// <summary>
		/// The lock ensures that concurrent first calls create only one instance.
		/// </summary>
		public static Encryptor GetInstance()
		{
			lock (typeof(Encryptor))
			{
				if (_instance == null)
				{
					_instance = new Encryptor();
				}
			}
			return _instance;
		}

		public string EncryptString(string text)
		{
			string cryptString = "";
			if (string.IsNullOrEmpty(text))
			{
				return "";
			}
			using (ICryptoTransform enc = _des.CreateEncryptor(_key, _iv))
			{
				byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
				// TransformFinalBlock pads the data to the 8-byte DES block, so the Base64 output
				// always encodes a multiple of eight bytes.
				cryptString = Convert.ToBase64String(enc.TransformFinalBlock(data, 0, data.Length));
			}
			return cryptString;
		}

		public string DecryptString(string text)
		{
			string cryptString = "";
			if (string.IsNullOrEmpty(text))
			{
				return "";
			}
			using (ICryptoTransform desencrypt = _des.CreateDecryptor(_key, _iv))
			{
				// Input that is not valid Base64 throws FormatException before any decryption
				// happens.
				byte[] data = Convert.FromBase64String(text);
				byte[] decodedData = desencrypt.TransformFinalBlock(data, 0, data.Length);
				cryptString = System.Text.Encoding.UTF8.GetString(decodedData);
			}
			return cryptString;
		}
	}
}
