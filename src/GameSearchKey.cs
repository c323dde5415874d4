/*
 * Holds a numeric user ID of up to nine digits and formats it in groups of three; isValid accepts
 * exactly nine digits without a leading zero.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class GameSearchKey {
	private int _searchKey;	
	
	public GameSearchKey (string searchKey)
	{
		// Drops non-digits and keeps the first nine digits: "123-456-7890" gives 123456789, while
		// empty input or digits beyond int range leave 0.
		searchKey = Regex.Replace(searchKey, "[^0-9]", string.Empty);
		int key = 0;
		int normalizedKey = 0;
		int.TryParse(searchKey, out key);
		string strKey = key.ToString();
		int.TryParse(strKey.Substring(0, Mathf.Min(9, strKey.Length)), out normalizedKey);
		_searchKey = normalizedKey;
	}
	
	public GameSearchKey (int searchKey)
	{
		_searchKey = searchKey;
	}

	public enum KeyType { NONE }

	/// <summary>
	/// NONE leaves the key at 0, an empty, invalid key.
	/// </summary>
	public GameSearchKey (KeyType keyType)
	{
	}
		
	public string name
	{
		get
		{
			if (key <= 0)
				return string.Empty;
			
			string keyString = key.ToString();
			string ret = string.Empty;	
			
			if (keyString.Length > 9)
				keyString = keyString.Substring(0, 9);
			
			// Splits as 3-3-rest, so 123456789 shows as "123-456-789" and 12345 as "123-45".
			if (keyString.Length > 6)
				ret = String.Format("{0}-{1}-{2}", 
					keyString.Substring(0, 3), 
					keyString.Substring(3, 3), 
					keyString.Substring(6, keyString.Length - 6));
			else if (keyString.Length > 3)
				ret = String.Format("{0}-{1}", 
					keyString.Substring(0, 3), 
					keyString.Substring(3, keyString.Length - 3));
			else if (keyString.Length > 0)
				ret = keyString;
			else
				ret = string.Empty;
			return ret;		
		}
	}
	
	public string displayName
	{
		get
		{
			return "UID: " + name;
		}
	}
	
	public int key
	{
		get
		{
			// Negative values read as 0, which name then shows as empty.
			return Mathf.Clamp(_searchKey, 0, 999999999);
		}
	}
	
	public bool isValid
	{
		get
		{
			if (key < 100000000 || key > 999999999)
				return false;
			return true;
		}
	}
}
