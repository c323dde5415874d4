/*
 * Normalizes a typed redeem code and splits it into a numeric key and a password. The code
 * property keeps only ASCII letters and digits, uppercases them and caps the result at 24
 * characters, and every other member reads through it.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class GameRedeemCode {
	string _code = string.Empty;
	public GameRedeemCode (string code)
	{
		_code = code;	
	}
	
	public string name
	{
		get   
		{
			// Groups the cleaned code as 8-8-4-4 joined by hyphens and leaves out empty groups;
			// "12345678AB" gives "12345678-AB".
			string[] items = new string[] { string.Empty, string.Empty, string.Empty, string.Empty};
			if (code.Length > 0)
				items[0] = code.Substring(0, Mathf.Clamp(code.Length, 0, 8));
			if (code.Length > 8)
				items[1] = code.Substring(8, Mathf.Clamp(code.Length - items[0].Length, 0, 8));
			if (code.Length > 16)
				items[2] = code.Substring(16, Mathf.Clamp(code.Length - items[0].Length - items[1].Length, 0, 4));
			if (code.Length > 20)
				items[3] = code.Substring(20, Mathf.Clamp(code.Length - items[0].Length - items[1].Length - items[2].Length, 0, 4));
						
			string codeNormalized = items[0];
			if (!string.IsNullOrEmpty(items[1]))
				codeNormalized +=  "-" + items[1];
			if (!string.IsNullOrEmpty(items[2]))
				codeNormalized +=  "-" + items[2];
			if (!string.IsNullOrEmpty(items[3]))
				codeNormalized +=  "-" + items[3];
			return codeNormalized;
		}
	}
	
	public int key
	{
		get
		{
			if (code.Length == 24) 
			{
				int returnKey = 0;
				// The first eight characters must parse as an int, otherwise the key stays 0.
				int.TryParse(code.Substring(0, 8), out returnKey);
				return returnKey;
			}
			return 0;
		}
	}
	
	public string password
	{
		get
		{
			if (code.Length == 24) 
			{
				return code.Substring(8);
			}
			return string.Empty;
		}
	}
	
	public bool isValid
	{
		get
		{
			if (code.Length != 24)
				return false;
			
			// Requires an eight-digit key with no leading zero.
			if (key < 10000000 || key > 99999999)
				return false;
				
			if (string.IsNullOrEmpty(password))
				return false;
				
			return true;
		}
	}
	
	public string code
	{
		get
		{
			string cleanCode = Regex.Replace(_code, "[^0-9a-zA-Z]", string.Empty).ToUpper();
			return cleanCode.Substring(0, Mathf.Min(cleanCode.Length, 24));
		}
	}
}
