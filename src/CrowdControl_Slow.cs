/*
 * Same start and end window, starting at Common.timestamp.
 */
using UnityEngine;

public class CrowdControl_Slow
{
	public double startTime;
	public double endTime;
	
	public CrowdControl_Slow(float duration)
	{
		startTime = Common.timestamp;
		endTime = startTime + duration;
	}
	
}
