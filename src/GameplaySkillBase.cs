/*
 * Base class for skill objects. OnFire stores the skill data, resets the per-firing ignore list
 * and mutes or unmutes every child AudioSource from the saved audio setting, then hands off to the
 * subclass's _OnFire. The owner property reads playerSkillData, so it only works once OnFire has
 * assigned it. The match property looks up the current match on every access.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GameplaySkillBase : iMono
{
	protected Data.PlayerSkillData	playerSkillData;

	protected List<Data.Player>     ignoredPlayers		= new List<Data.Player>();

    protected Data.Player owner
    {
        get
        {
			return playerSkillData.player;
        }
    }

    protected Data.Match match
    {
        get
        {
			return Data.Match.GetCurrentMatch();
        }
    }

	public void OnFire(Data.PlayerSkillData playerSkillData)
	{
		this.playerSkillData    = playerSkillData;
		ignoredPlayers			= new List<Data.Player>();

		Common.GetAllChilds<AudioSource>(gameObject, true).ForEach( (audioSource) =>
		{
			audioSource.mute	= !PPs.baseData.playerSetting_IsAudioOn;
		});
		        
		// Called last, so subclasses can rely on owner, playerSkillData and a fresh ignoredPlayers
		// list.
		_OnFire();
	}

	public abstract void _OnFire();
}
