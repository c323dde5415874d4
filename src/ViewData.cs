/*
 * Carries a view switch request: a target index that defaults to EMPTY, plus named parameters of
 * any type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ViewData
{
	public ViewIndex fromView;
	public ViewIndex toView = ViewIndex.EMPTY;
	Dictionary<string, object> parameters = new Dictionary<string, object>();
	
	public ViewData()
	{
		toView = ViewIndex.EMPTY;
	}
	
	public ViewData(ViewIndex toView)
	{
		this.toView = toView;
	}
	
	public ViewData AddParam(string key, object content)
	{
		parameters[key] = content;
		return this;
	}
	
	/// <summary>
	/// A missing key yields default(T); a value of another type throws on the cast.
	/// </summary>
	public T GetParam<T>(string key)
	{
		if (parameters.ContainsKey(key))
			return (T)parameters[key];
		return default(T);
	}
}

/// <summary>
/// Per-view configuration; it is used only when its viewIndex matches its dictionary key.
/// </summary>
[System.Serializable]
public class ViewSetting
{
	public ViewIndex viewIndex;
	public BackgroundId backgroundId;
	public CharacterPlatformControl.Position characterPlatformPosition;
	public bool haveWalkInAnimation = true;
	public bool haveWalkOutAnimation = true;
	public GameObject viewPrefab;
}
