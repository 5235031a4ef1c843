/*
 * The cipher of the server calls: AES (CBC, PKCS7) over UTF-8 text, base64 on the wire. The AES
 * key is the SHA-256 of the key text and the IV its MD5, so both ends derive them from one string.
 * Text that does not decrypt gives null, which APIResponse.parseResponse reports as empty.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class SecurityService {
	public static string EncryptStringToBase64(string plain, string key) {
		using (Aes aes = Create(key)) {
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV));
		}
	}

	public static string DecryptStringFromBase64(string b64, string key) {
		try {
			using (Aes aes = Create(key)) {
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(b64), aes.IV));
			}
		} catch (Exception) {
			return null;
		}
	}

	private static Aes Create(string key) {
		byte[] k = Encoding.UTF8.GetBytes(key);
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(k);
		aes.IV = MD5.HashData(k);
		return aes;
	}
}
