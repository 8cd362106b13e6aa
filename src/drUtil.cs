using System;
using System.Security.Cryptography;
using System.Text;

// Hashing for the platform requests' _sig.
public class drUtil
{
	public static string Sha1(string text)
	{
		return Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
