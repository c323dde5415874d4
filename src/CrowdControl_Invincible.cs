/*
 * Stores a window from Common.timestamp to duration after it.
 */
using UnityEngine;

public class CrowdControl_Invincible
{
	public double startTime;
	public double endTime;
	
	public CrowdControl_Invincible(float duration)
	{
		startTime = Common.timestamp;
		endTime = startTime + duration;
	}
}
