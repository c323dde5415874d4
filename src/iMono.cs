/*
 * Base MonoBehaviour with a prefab id, a GUID string made on demand, and shortcuts for single
 * local-position axes and a uniform scale.
 */
using UnityEngine;
using System;

public class iMono : MonoBehaviour
{
	[HideInInspector]
	public PrefabID prefabId;
	
	string _guid;
	/// <summary>
	/// Generated on first read, then fixed for this object.
	/// </summary>
	public string guid
	{
		get
		{
			if (string.IsNullOrEmpty(_guid))
			{
				_guid = System.Guid.NewGuid().ToString();
			}
			return _guid;
		}
	}
	
	public void SetActive(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}
	
	public float localX
	{
		set
		{
			this.transform.localPosition = new Vector3(value, this.transform.localPosition.y, this.transform.localPosition.z);
		}
		get
		{
			return this.transform.localPosition.x;
		}
	}
	
	public float localY
	{
		set
		{
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, value, this.transform.localPosition.z);
		}
		get
		{
			return this.transform.localPosition.y;
		}
	}
	
	public float localZ
	{
		set
		{
			this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, value);
		}
		get
		{
			return this.transform.localPosition.z;
		}
	}
	
	/// <summary>
	/// Setting writes all three axes; reading returns only x.
	/// </summary>
	public float localScale
	{
		set
		{
			transform.localScale = new Vector3(value, value, value);
		}
		get
		{
			return transform.localScale.x;
		}
	}
}
