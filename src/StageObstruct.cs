/*
 * Holds the id an obstruct was built with; Build only records it.
 */
using UnityEngine;

public class StageObstruct : iMono 
{
	public StageObstructId obstructId;

	public void Build(StageObstructId obstructId)
	{
		this.obstructId = obstructId;
	}
}
