using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Hashes the lines from start for length as the MD5 of their UTF-8 text, each line ended by a
/// newline, in lowercase hex; verification compares that with the given hash, ignoring case. The
/// overloads without start and length pass the whole array.
/// </summary>
public class MD5Hasher
{
	public static string GetMd5Hash(string[] input) 
	{
		return GetMd5Hash(input, 0, input.Length);
	}

	public static string GetMd5Hash(string[] input, int start, int length) 
	{
		StringBuilder text = new StringBuilder();
		for (int i = start; i < start + length; i++)
		{
			text.Append(input[i]).Append('\n');
		}
		using (MD5 md5 = MD5.Create())
		{
			byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
			return BitConverter.ToString(data).Replace("-", "").ToLowerInvariant();
		}
	}
	
	
	public static bool VerifyMd5Hash(string[] input, string hash) 
	{
		return VerifyMd5Hash(input, 0, input.Length, hash);
	}
	
	
	public static bool VerifyMd5Hash(string[] input, int start, int length, string hash) 
	{
		return string.Equals(GetMd5Hash(input, start, length), hash, StringComparison.OrdinalIgnoreCase);
	}
};
