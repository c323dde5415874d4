/*
 * Compares game time summed over physics steps with elapsed wall-clock time and kicks the player
 * through PlayerControl when the two keep disagreeing. FixedUpdate adds Time.deltaTime each step.
 * Once at least coolDown seconds have built up, it measures the real seconds since the last
 * ResetTimer, scores the gap against mistake, and starts a new window.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ASH : MonoBehaviour
{
    #region Variables
    public PlayerControl playerControl;
    DateTime lastDateTime;

    ObscuredInt pt = 0;
    ObscuredInt detection = 0;

    ObscuredFloat coolDown = 1f;
    ObscuredFloat mistake = 0.03f;
    ObscuredInt ptMax = 4;

    ObscuredFloat fixedUpdateTimer = 0;
    #endregion

    #region Functions
    void Start() 
    {
        this.pt = 0;
        ResetTimer();
    }
    void ResetTimer()
    {
        this.lastDateTime = System.DateTime.Now;
        this.fixedUpdateTimer = 0;
    }
    void FixedUpdate()
    {
        this.fixedUpdateTimer += Time.deltaTime;

        if(this.fixedUpdateTimer >= this.coolDown)
        {
            float standard = Mathf.Abs((float)(DateTime.Now - lastDateTime).TotalSeconds);
            float diff = Mathf.Abs(fixedUpdateTimer - standard);

            if(diff > mistake)
            {
                this.pt += 1;
            }
            else
            {
                this.pt -= 1;

                if(this.pt < 0)
                {
                    this.pt = 0;
                }
            }
            
            // With ptMax 4, four mismatched windows in a row starting from zero trigger a kick.
            // Each window within 0.03 s cancels one mismatch, and pt never goes below zero.
            if(this.pt >= this.ptMax)
            {
                KickPlayer();
                this.pt = 0;
            }
            
            ResetTimer();
        }
    }

    void KickPlayer()
    {
        playerControl.Kick();
    }
    #endregion
}
