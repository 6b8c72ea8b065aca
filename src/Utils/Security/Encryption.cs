using System;
using System.Text;
using System.Security.Cryptography;

namespace Evlemex.OpenCoop.Utils.Security
{
	public static class Encryption
	{
		
		/// <summary>
		/// Used to generate a random key for AES encryption.
		/// </summary>
		/// <returns>A random 256-bit AES key to be used.</returns>
		public static byte[] GenerateKey()
        {
			RijndaelManaged cipher = new RijndaelManaged();
			cipher.GenerateKey ();
			byte[] key = cipher.Key;
			return key;
        }

		/// <summary>
		/// Encrypt is used to encrypt a string using AES encryption.
		/// </summary>
		/// <param name="data"> The string to be encrypted.</param>
		/// <param name="keyArray"> The key to be used for encryption.</param>
		/// <returns>A base64 string representing the AES encrypted string.</returns>
		public static string Encrypt (string data, byte[] keyArray)
	    {
			byte[] toEncryptArray = Encoding.UTF8.GetBytes(data);
		      
			RijndaelManaged aes = new RijndaelManaged();
			aes.Key = keyArray;
			aes.Mode = CipherMode.ECB; 
			aes.Padding = PaddingMode.PKCS7; 
			ICryptoTransform cryptoTransform = aes.CreateEncryptor();
			byte[] encrypted = cryptoTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
			return Convert.ToBase64String (encrypted, 0, encrypted.Length);
	    }
		
		/// <summary>
		/// Decrypt is used to decrypt a base64 string representing an AES encrypted string.
		/// </summary>
		/// <param name="data"> The AES encrypted string to decrypt.</param>
		/// <param name="keyArray"> The key to be used for decryption.</param>
		/// <returns>The decrypted string.</returns>
		public static string Decrypt(string data, byte[] keyArray)
		{
			byte[] toEncryptArray = Convert.FromBase64String(data);

			RijndaelManaged aes = new RijndaelManaged();
			aes.Key = keyArray;
			aes.Mode = CipherMode.ECB;
			aes.Padding = PaddingMode.PKCS7;
			ICryptoTransform cryptoTransform = aes.CreateDecryptor();
			byte[] decrypted = cryptoTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
			return Encoding.UTF8.GetString(decrypted);
		}
	}
}
