/*
 * Mutes the assigned AudioSource on Awake when the player's audio setting is off.
 */
using UnityEngine;

public class AudioSourceHandler : iMono 
{
    public AudioSource audioSource;

	public void Awake() 
    {
        this.audioSource.mute = !PPs.baseData.playerSetting_IsAudioOn;
	}
}
