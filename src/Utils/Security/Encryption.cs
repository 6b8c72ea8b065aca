using System;
using System.Linq;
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
			return cipher.Key;
        }

		/// <summary>
		/// Encrypt is used to encrypt a string using AES encryption.
		/// </summary>
		/// <param name="data"> The string to be encrypted.</param>
		/// <param name="keyArray"> The key to be used for encryption.</param>
		/// <returns>A base64 string of the nonce, the tag and the AES-GCM encrypted string: a fresh
		/// random nonce each time, so the same string never encrypts the same way twice.</returns>
		public static string Encrypt (string data, byte[] keyArray)
	    {
			byte[] toEncryptArray = Encoding.UTF8.GetBytes(data);
		      
			// NonceByteSizes.MaxSize is 12 and TagByteSizes.MaxSize is 16. Decrypt reads the same
			// sizes, so the two methods must change together.
			byte[] nonce = RandomNumberGenerator.GetBytes(AesGcm.NonceByteSizes.MaxSize);
			byte[] tag = new byte[AesGcm.TagByteSizes.MaxSize];
			byte[] encrypted = new byte[toEncryptArray.Length];
			// keyArray must be 16, 24 or 32 bytes long, otherwise the AesGcm constructor throws.
			using (AesGcm aes = new AesGcm(keyArray, tag.Length))
			{
				aes.Encrypt(nonce, toEncryptArray, encrypted, tag);
			}
			// The layout is nonce, then tag, then ciphertext. Example: a 3-byte string gives 12 +
			// 16 + 3 = 31 bytes, which is 44 base64 characters.
			byte[] message = nonce.Concat(tag).Concat(encrypted).ToArray();
			return Convert.ToBase64String (message, 0, message.Length);
	    }
		
		/// <summary>
		/// Decrypt is used to decrypt a base64 string representing an AES encrypted string.
		/// </summary>
		/// <param name="data"> The AES encrypted string to decrypt, as Encrypt returns it.</param>
		/// <param name="keyArray"> The key to be used for decryption.</param>
		/// <returns>The decrypted string; a wrong key or a changed message throws a CryptographicException.</returns>
		public static string Decrypt(string data, byte[] keyArray)
		{
			byte[] toDecryptArray = Convert.FromBase64String(data);
			int nonceSize = AesGcm.NonceByteSizes.MaxSize, tagSize = AesGcm.TagByteSizes.MaxSize;
			// Input shorter than 28 bytes gives a negative length here and throws before any
			// decryption.
			byte[] decrypted = new byte[toDecryptArray.Length - nonceSize - tagSize];
			using (AesGcm aes = new AesGcm(keyArray, tagSize))
			{
				// The arguments are nonce, ciphertext, tag, then output, while in the message the
				// tag sits between the nonce and the ciphertext.
				aes.Decrypt(toDecryptArray.AsSpan(0, nonceSize), toDecryptArray.AsSpan(nonceSize + tagSize), toDecryptArray.AsSpan(nonceSize, tagSize), decrypted);
			}
			return Encoding.UTF8.GetString(decrypted);
		}
	}
}
