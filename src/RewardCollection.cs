/*
 * Stacks one row per reward downward from mainJoint_T and sizes the box collider to cover the
 * stack.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardCollection : UIComponent {
	public BoxCollider boxCollider;
	public Transform mainJoint_T;
	public GameObject rewardRow_Prefab;
	List<RewardCollection_Row> rows = new List<RewardCollection_Row>();
	float rowHeight = 70f;
	
	public static RewardCollection Create(Transform parent, Data.Reward[] rewards)
	{
		RewardCollection instance = UIComponentPool.Load<RewardCollection>(PrefabID.RewardCollection_Prefab, parent);
		instance.Setup(rewards);
		return instance;
	}
	
	public int drawOrder{
		set{
			foreach (RewardCollection_Row row in rows)
			{
				row.drawOrder = value;
			}
		}
	}
	
	
	/// <summary>
	/// Rows are 70 apart going down; three rewards sit at y 0, -70 and -140, giving a height of 210
	/// and a collider centred at -105.
	/// </summary>
	public void Setup(Data.Reward[] rewards)
	{
		if (rewards != null)
		for (int i = 0; i < rewards.Length; i++)
		{
			RewardCollection_Row instance = InstantiateAt<RewardCollection_Row>(rewardRow_Prefab, mainJoint_T);
			instance.Setup(rewards[i]);
			instance.localY = i * -rowHeight;
			
			rows.Add(instance);
		}
		
		// With null rewards, no rows are added and the collider height becomes 0.
		float height = (rewards != null ? rewards.Length : 0) * rowHeight;
		boxCollider.size = new Vector3(boxCollider.size.x, height, 0);
		boxCollider.center = new Vector3(0, height/-2f, 0);
	}
}
