/*
 * Keeps a timed effect window as start and end times on the PhotonNetwork clock, packed as
 * "start#end" text by GetPackage and read back by the string constructor.
 */
using System;
using UnityEngine;

public class CrowdControl_Base
{
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble startTime = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredDouble endTime = 0;
	
	public CrowdControl_Base()
	{
	}
	
	public CrowdControl_Base(string package)
	{
		// Anything but two parseable '#'-separated numbers leaves both times at zero, which
		// isActivated reads as not started.
		var splited = package.Split('#');
		if (splited.Length == 2)
		{
			double startTime;
			double endTime;
			if (double.TryParse(splited[0], out startTime) && double.TryParse(splited[1], out endTime))
			{
				this.startTime = startTime;
				this.endTime = endTime;
			}
		}
	}
	
	public bool isExpired
	{
		get
		{
			return endTime <= PhotonNetwork.time;
		}
	}
	
	public bool isActivated
	{
		get
		{
			if (startTime <= 0)
			{
				return false;
			}
			if (isExpired)
			{
				return false;
			}
			return PhotonNetwork.time >= startTime;
		}
	}
	
	public string GetPackage()
	{
		return startTime.ToString() + '#' + endTime.ToString();
	}
	
	public float timeLeft
	{
		get
		{
			return (float)((double)endTime - PhotonNetwork.time);
		}
	}
	
	/// <summary>
	/// Simultaneous restarts the window now and keeps the later end: with now 100, end 105 and
	/// duration 3 the end stays 105; otherwise the duration stacks, giving 108.
	/// </summary>
	public void ExtendTime (float duration, bool isSimultaneous = true)
	{
		if (isSimultaneous)
		{
			startTime = PhotonNetwork.time;
			endTime = Math.Max(endTime, startTime + duration);
		}
		else
		{
			if ((double)startTime > PhotonNetwork.time)
			{
				startTime = PhotonNetwork.time;
			}
			endTime = Math.Max(endTime + duration, startTime + duration);
		}
	}
	
	public void ExtendTimeTo (double timeTo)
	{
		startTime = PhotonNetwork.time;
		endTime = Math.Max(endTime, timeTo);
	}
	
	public void Expire()
	{
		endTime = PhotonNetwork.time;
	}
}
