/*
 * Lays out a trail of gem objects along a path of up to three segments described by GemMakerData.
 * Build samples each segment in 0.01 steps and hands each sample to SetGem, which places a gem
 * only when the sample lies more than gemMinDistance from the last gem, so spacing follows that
 * distance rather than the step. The first segment follows the chosen path type, the second and
 * third follow downward arcs shaped by the jump curve fields, and each later segment is offset by
 * where the previous one stopped. The last gem can then be swapped for a diamond.
 */
using UnityEngine;

[System.Serializable]
public class GemMakerData
{
	public GemPathType gemPathType;
	public float offset1 = 0;
	public float offset2 = 0;
	public float offset3 = 0;
	public bool diamondAtTheEnd = false;
}

public class StageGemMaker : iMono 
{
	public GameObject[] gemPrefabs;
	public GameObject diamondPrefab;

	//debug
	public GameObject debugGemPrefab;
	public GameObject debugDiamondPrefab;
	private bool isDebug = false;

	/// <summary>
	/// Sampling step along each segment.
	/// </summary>
	float testOffset = 0.01f;
	
	public float heightOffset = 1.2f;
	public float gemMinDistance = 1f;
	public float jump1CurveA = 0.2f;
	public float jump1CurveB = 4f;
	public float jump2CurveA = 0.2f;
	public float jump2CurveB = 3f;

	public void Build(GemMakerData gemMakerData, bool isDebug=false)
	{
		if(gemMakerData==null)
			return;
		this.isDebug = isDebug;
		
		float offsetX = 0;
		float offsetY = heightOffset;
		// Both curve heights are lowered by heightOffset on every call, so a second Build on the
		// same object starts from the already lowered values.
		jump1CurveB = jump1CurveB - heightOffset;
		jump2CurveB = jump2CurveB - heightOffset;
		
		GameObject lastObject = null;
		Vector2 vector2Ref = new Vector2(0,0);
		
		if(gemMakerData.offset1 > 0)
		{
			// Horizontal runs x from 0 to offset1 at height heightOffset; with step 0.01 and
			// gemMinDistance 1, a gem lands about every 1.01 units.
			if(gemMakerData.gemPathType == GemPathType.HORIZONTAL)
			{
				while(offsetX < gemMakerData.offset1)
				{
					GameObject tempLastObject = SetGem(new Vector2(offsetX, offsetY), ref vector2Ref);
					if(tempLastObject!=null)
						lastObject = tempLastObject;

					offsetX += testOffset;
				}
			}
			else
			if(gemMakerData.gemPathType == GemPathType.VERTICAL)
			{
				// Vertical climbs y from heightOffset to offset1 at x 0, so an offset1 at or below
				// heightOffset places nothing.
				while(offsetY < gemMakerData.offset1)
				{
					GameObject tempLastObject = SetGem(new Vector2(offsetX, offsetY), ref vector2Ref);
					if(tempLastObject!=null)
						lastObject = tempLastObject;
					
					offsetY += testOffset;
				}
			}
			else
			if(gemMakerData.gemPathType == GemPathType.SLOPE_DOWN)
			{
				// Slopes move y by half of x, down or up; the final height is carried in offsetY
				// to the next segment, and offsetX already ends at the run's end.
				float v = 0;
				while(offsetX < gemMakerData.offset1)
				{
					v = offsetY + (offsetX * (-0.5f));

					GameObject tempLastObject = SetGem(new Vector2(offsetX, v), ref vector2Ref);
					if(tempLastObject!=null)
						lastObject = tempLastObject;

					offsetX += testOffset;
				}
				offsetY = v;
			}
			else
			if(gemMakerData.gemPathType == GemPathType.SLOPE_UP)
			{
				float v = 0;
				while(offsetX < gemMakerData.offset1)
				{
					v = offsetY + (offsetX * 0.5f);
					
					GameObject tempLastObject = SetGem(new Vector2(offsetX, v), ref vector2Ref);
					if(tempLastObject!=null)
						lastObject = tempLastObject;
					
					offsetX += testOffset;
				}
				offsetY = v;
			}
			else
			if(gemMakerData.gemPathType == GemPathType.FREE_FALL)
			{
				// Falls along y = jump1CurveB - jump1CurveA * x^2 from the peak; with defaults A
				// 0.2 and B 4 lowered to 2.8 it starts 2.8 above offsetY and returns to offsetY at
				// x about 3.74.
				float v1 = 0;
				float v2 = 0;
				while(v1 < gemMakerData.offset1)
				{
					v2 = -jump1CurveA * Mathf.Pow(v1, 2) + jump1CurveB;

					GameObject tempLastObject = SetGem(new Vector2(v1+offsetX, v2+offsetY), ref vector2Ref);
					if(tempLastObject!=null)
						lastObject = tempLastObject;

					v1 += testOffset;
				}
				offsetX = v1 + offsetX;
				offsetY = v2 + offsetY;
			}
		}
		
		if(gemMakerData.offset2 > 0)
		{
			// Shifting by x makes v1 = 0 the arc's left root, so y starts at 0, peaks at
			// jump1CurveB at v1 = -x and lands at twice that; A 0.2 and B 2.8 peak at about 3.74
			// and land at about 7.48.
			float x = -Mathf.Sqrt(jump1CurveB/jump1CurveA);
			float v1 = 0;
			float v2 = 0;
			
			while(v1<gemMakerData.offset2)
			{
				v2 = -jump1CurveA*Mathf.Pow((v1+x), 2) + jump1CurveB;

				GameObject tempLastObject = SetGem(new Vector2(v1+offsetX, v2+offsetY), ref vector2Ref);
				if(tempLastObject!=null)
					lastObject = tempLastObject;

				v1 += testOffset;
			}

			offsetX = v1 + offsetX;
			offsetY = v2 + offsetY;
		}
		
		if(gemMakerData.offset3 > 0)
		{
			// Same arc with the second curve; defaults A 0.2 and B 3 lowered to 1.8 peak at v1 = 3
			// and land at 6.
			float x = -Mathf.Sqrt(jump2CurveB/jump2CurveA);
			float v1 = 0;
			float v2 = 0;
			
			while(v1<gemMakerData.offset3)
			{
				v2 = -jump2CurveA*Mathf.Pow((v1+x), 2) + jump2CurveB;

				GameObject tempLastObject = SetGem(new Vector2(v1+offsetX, v2+offsetY), ref vector2Ref);
				if(tempLastObject!=null)
					lastObject = tempLastObject;

				v1 += testOffset;
			}
		}
		
		// Only the last gem actually placed is replaced, keeping its local position.
		if(gemMakerData.diamondAtTheEnd && lastObject!=null)
		{
			ReplaceAsDiamond(lastObject);
		}

	}

	
	/// <summary>
	/// Creates the diamond, or its debug prefab, under this object at the gem's local position and
	/// destroys the gem at once.
	/// </summary>
	private GameObject ReplaceAsDiamond(GameObject lastObject)
	{
		GameObject diamond = Instantiate(isDebug ? debugDiamondPrefab : diamondPrefab) as GameObject;
		diamond.transform.parent = transform;
		diamond.transform.localScale = Vector3.one;
		diamond.transform.eulerAngles = Vector3.zero;
		diamond.transform.localPosition = lastObject.transform.localPosition;
		DestroyImmediate(lastObject);

		return diamond;
	}

	private GameObject SetGem(Vector2 position, ref Vector2 lastPosition)
	{
		// Straight-line distance from the last placed gem; a placement updates lastPosition
		// through the ref so the next check measures from it.
		float distanceX = Mathf.Abs(Vector2.Distance(position, lastPosition));

		if(distanceX > gemMinDistance)
		{
			lastPosition = new Vector3(position.x, position.y);

			GameObject temp = GetGem(); 
			temp.transform.localPosition = new Vector3(lastPosition.x, lastPosition.y, 0);
			
			return temp;
		}
		return null;
	}
	
	private GameObject GetGem()
	{
		if(isDebug)
		{
			GameObject temp = Instantiate(debugGemPrefab) as GameObject;
			temp.transform.parent = transform;
			temp.transform.localScale = Vector3.one;
			temp.transform.eulerAngles = Vector3.zero;
			return temp;
		}
		else
		{
			// Random.Range with ints excludes its upper bound, so every pick is a valid index, but
			// gemPrefabs must not be empty.
			GameObject temp = Instantiate(gemPrefabs[Random.Range(0,gemPrefabs.Length)]) as GameObject;
			temp.transform.parent = transform;
			temp.transform.localScale = Vector3.one;
			temp.transform.eulerAngles = Vector3.zero;
			return temp;
		}
	}
}
