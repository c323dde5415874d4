/*
 * Places a decoration from its data: y rotation in degrees is the facing's integer value, position
 * comes from the data, and rounding is switched off.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StageDecoration : iMono 
{	
	public StageDecorationId stageDecorationId;
	public StagePattern parentPattern;
	public FacingId facing;
	public bool isRounding;

	public void Build(PatternThemePreset.DecorationData data)
	{
		facing = data.facing;
		isRounding = false;

		transform.localEulerAngles = new Vector3(0,(int)facing,0);
		transform.localPosition = data.position;
	}
}
