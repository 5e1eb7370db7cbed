using System.Text;
using UnityEngine;

public static class Stringx {
	// \n, \t, \\ and \" become their characters; other backslashes stay.
	public static string InterpretEscapeStrings(string s) {
		StringBuilder result = new StringBuilder(s.Length);
		for(int i = 0; i < s.Length; i++) {
			char c = s[i];
			if(c == '\\' && i + 1 < s.Length && "nt\\\"".IndexOf(s[i + 1]) >= 0) {
				c = s[++i];
				c = c == 'n' ? '\n' : c == 't' ? '\t' : c;
			}
			result.Append(c);
		}
		return result.ToString();
	}
}
