/*
 * Measures a name in weighted width units and produces a copy cropped to 15 units. The copy keeps
 * only letters, digits and characters above code 127. isValid holds only when that cropped copy
 * equals the original.
 */
using UnityEngine;
using System;

// Đối tượng tên của User, nó sẽ biết tên không hợp lệ (Quá dài)
// Và cắt tên cho phù hợp để hiển thị ở nơi thích hợp

public class GameName {
	private float maxLength = 15;
	private string orginalName = string.Empty;
	private string _croppedName = string.Empty;

	public GameName ()
	{
		orginalName = string.Empty;	
	}
	
	public GameName (string orginalName)
	{
		this.orginalName = orginalName;	
	}
		
	public string fullName
	{
		get
		{
			return orginalName;
		}
	}

	public string croppedNameWithDot
	{
		get
		{
			if (isTooLong)
				return croppedName + "..";
			else
				return croppedName;
		}
	}
	
	public string croppedName
	{
		get
		{
			// The crop is cached after the first non-empty result; an empty result is recomputed
			// on each read.
			if (!string.IsNullOrEmpty(_croppedName))
				return _croppedName;
				
			float tempLength = 0f;
			bool tempIsTooLong = false;
			char c;
			for (int i = 0, l = fullName.Length; i < l; ++i){
		        c = fullName[i];
				// Rejected characters are dropped without adding width, and the first character
				// that pushes past 15 ends the crop; for "abcdefghijklmnop", adding o reaches
				// 15.5, so the crop is "abcdefghijklmn".
				if (!tempIsTooLong && isAcceptedCharacter(c))
				{
					tempLength += GetLength(c);				
					if (tempLength <= maxLength)
						_croppedName += c; 
					else
						tempIsTooLong = true;
				}
			}
			return _croppedName; 
		}
	}
	
	public bool isTooLong
	{
		get
		{
			return length > maxLength;
		}
	}	
	
	public float length
	{
		get   
		{
			float length = 0f;
			char c;
			for (int i = 0, l = fullName.Length; i < l; ++i){
		        c = fullName[i];
				length += GetLength(c);
			}
			return length;
		}
	}
	/// <summary>
	/// Weights by code point: lowercase letters and digits count 1, m and w count 1.5, and
	/// everything else, including uppercase, counts 2.
	/// </summary>
	private float GetLength (char c)
	{
		float num = Convert.ToInt32(c);
		if (num > 122)
			return 2f;
		if (num == 109)
			return 1.5f;
		if (num == 119)
			return 1.5f;
		if (num >= 97 && num <= 122)
			return 1f;
		if (num >= 48 && num <= 57)
			return 1f;
		return 2f;
	}

	bool isAcceptedCharacter (char c)
	{
		int num = Convert.ToInt32(c);
		if (num > 127)
			return true;
		if (num >= 97 && num <= 122)
			return true;
		if (num >= 48 && num <= 57)
			return true;
		if (num >= 65 && num <= 90)
			return true;
		return false;
	}

	public bool isValid {
		get {
			return orginalName == croppedName;
		}
	}
}
