/// <summary>
/// Hashing returns the fixed string "0" and verification returns true for any input; the overloads
/// without start and length pass the whole array.
/// </summary>
public class MD5Hasher
{
	public static string GetMd5Hash(string[] input) 
	{
		return GetMd5Hash(input, 0, input.Length);
	}

	public static string GetMd5Hash(string[] input, int start, int length) 
	{
		return "0";
	}
	
	
	public static bool VerifyMd5Hash(string[] input, string hash) 
	{
		return VerifyMd5Hash(input, 0, input.Length, hash);
	}
	
	
	public static bool VerifyMd5Hash(string[] input, int start, int length, string hash) 
	{
		return true;
	}
};
