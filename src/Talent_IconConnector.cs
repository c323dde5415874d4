/*
 * Draws a vertical connector bar between two talent icons. Create takes a pooled instance,
 * stretches its three sprites to the given length and picks which bar shows from the user's talent
 * state. Refresh can run again whenever that state changes, and alpha fades all three sprites
 * together.
 */
using UnityEngine;

#pragma warning disable 0090

public class Talent_IconConnector : UIComponent
{
	private Data.Talent talent;
	private float length;
	public tk2dSlicedSprite backgroundSprite;
	public tk2dSlicedSprite barAvailableSprite;
	public tk2dSlicedSprite barAddedSprite;

	/// <summary>
	/// Starts at -1 so that the first assignment of any alpha from 0 to 1 always recolors the
	/// sprites.
	/// </summary>
	float _alpha = -1;

	public static Talent_IconConnector Create (Transform parent, Data.Talent talent, float length) {
		Talent_IconConnector connector = UIComponentPool.Load<Talent_IconConnector> (PrefabID.Talent_IconConnector_Prefab, parent);
		connector.length = length;
		connector.talent = talent;
		connector.Setup ();
		connector.Refresh ();
		return connector;
	}

	private void Setup () {
		backgroundSprite.dimensions = new Vector2 (backgroundSprite.dimensions.x, length);
		barAvailableSprite.dimensions = new Vector2 (barAvailableSprite.dimensions.x, length);
		barAddedSprite.dimensions = new Vector2 (barAddedSprite.dimensions.x, length);
	}

	public void Refresh () {
		// A learnt talent shows the added bar and an unlearnt talent whose requirement is met
		// shows the available bar. Otherwise only the background remains.
		if (Game.runtimeData.user.userTalentManager.GetTalent(talent.id).isLearnt) {
			barAddedSprite.gameObject.SetActive (true);
			barAvailableSprite.gameObject.SetActive (false);
		} else if (Game.runtimeData.user.userTalentManager.isFulfillRequirement(talent.id)) {
			barAddedSprite.gameObject.SetActive (false);
			barAvailableSprite.gameObject.SetActive (true);
		} else {
			barAddedSprite.gameObject.SetActive (false);
			barAvailableSprite.gameObject.SetActive (false);
		}
	}

	public float alpha {
		set {
			if (_alpha != value) {
				_alpha = value;
				backgroundSprite.color = new Color (1f, 1f, 1f, value);
				barAvailableSprite.color = new Color (1f, 1f, 1f, value);
				barAddedSprite.color = new Color (1f, 1f, 1f, value);
			}
		}
	}
}
