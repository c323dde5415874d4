/*
 * Base for fired items. OnFire stores the item data, clears the ignored-player list, and mutes
 * child audio sources when player audio is off. It then calls the subclass's _OnFire.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GameplayItemBase : iMono 
{
	protected bool isBusy;

	protected List<Data.Player> ignoredPlayers = new List<Data.Player> ();

	protected Data.PlayerItemData itemData;

	/// <summary>
	/// Reads through itemData, so it is only valid after OnFire.
	/// </summary>
	protected Data.Player owner { get { return itemData.owner; } }

	protected Data.Match match { get { return Data.Match.GetCurrentMatch (); } }

	public void OnFire(Data.PlayerItemData playerItemData)
	{
		itemData = playerItemData;

		ignoredPlayers = new List<Data.Player>();

		Common.GetAllChilds <AudioSource>(gameObject).ForEach(
            			(audioSource)=>{ 
                audioSource.mute = !PPs.baseData.playerSetting_IsAudioOn;
            });
				
		_OnFire ();
	}

	public abstract void _OnFire ();

}
