using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RalteLor.Common.Utilities.Encryption
{
	/// <summary>
	/// Rijndael (AES, CBC with PKCS7 padding) over strings: the 256-bit key is derived from the pass
	/// phrase, the 16-character init vector is the IV, and cipher text travels as Base64.
	/// </summary>
	public class RijndaelEnhanced
	{
		private readonly byte[] key;
		private readonly byte[] iv;

		public RijndaelEnhanced(string passPhrase, string initVector)
		{
			iv = Encoding.ASCII.GetBytes(initVector);
			using (var derive = new Rfc2898DeriveBytes(passPhrase, iv, 1000))
			{
				key = derive.GetBytes(32);
			}
		}

		public string Encrypt(string plainText)
		{
			return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(plainText), true));
		}

		/// <summary>
		/// Throws when the text is not Base64, was encrypted under other keys or is not UTF-8 once
		/// decrypted.
		/// </summary>
		public string Decrypt(string cipherText)
		{
			return new UTF8Encoding(false, true).GetString(Transform(Convert.FromBase64String(cipherText), false));
		}

		private byte[] Transform(byte[] data, bool encrypt)
		{
			using (var rijndael = Rijndael.Create())
			{
				rijndael.Mode = CipherMode.CBC;
				rijndael.Padding = PaddingMode.PKCS7;
				using (var transform = encrypt ? rijndael.CreateEncryptor(key, iv) : rijndael.CreateDecryptor(key, iv))
				using (var memory = new MemoryStream())
				{
					using (var crypto = new CryptoStream(memory, transform, CryptoStreamMode.Write))
					{
						crypto.Write(data, 0, data.Length);
					}
					return memory.ToArray();
				}
			}
		}
	}
}
