using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-256 (CBC, PKCS7) with the 32-character key; the text form is Base64 of IV + cipher.
/// A value that cannot be decrypted gives an empty string.
/// </summary>
public class Crypt
{
	private byte[] mKey;

	public Crypt(string key)
	{
		mKey = Encoding.UTF8.GetBytes(key);
	}

	public string AESEncrypt256(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = mKey;
			aes.GenerateIV();
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
			byte[] data = new byte[aes.IV.Length + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, data, 0, aes.IV.Length);
			Buffer.BlockCopy(cipher, 0, data, aes.IV.Length, cipher.Length);
			return Convert.ToBase64String(data);
		}
	}

	public string AESDecrypt256(string text)
	{
		try
		{
			byte[] data = Convert.FromBase64String(text);
			using (Aes aes = Aes.Create())
			{
				aes.Key = mKey;
				byte[] iv = new byte[16];
				Buffer.BlockCopy(data, 0, iv, 0, 16);
				return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), iv));
			}
		}
		catch (Exception)
		{
			return string.Empty;
		}
	}
}
