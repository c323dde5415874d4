/*
 * Times an octopus attack that shows a receive effect on every player except the owner after 0.7
 * s, hits each of them once at 2.4 s, and destroys itself 2 s after the hit. FixedUpdate advances
 * one counter and calls the two handlers, whose flags keep each from running more than once.
 */
using UnityEngine;

public class Octopus_GI : GameplayItemBase {

    /// <summary>
    /// Starting at float.MinValue keeps both thresholds out of reach until _OnFire resets the
    /// counter to zero.
    /// </summary>
    private float delayCounter = float.MinValue;
    private float delayReceiveTime = 0.7f;
    private float delayHitTime = 2.4f;
    private bool isRecieved = false;
    private bool isHit = false;

    private float yOffset;

    #region Complex Render

    public override void _OnFire()
    {
        owner.playerControl.visableObjectControl.PlayEffect_OctopusFire();
        delayCounter = 0f;
    }

    #endregion

    private void FixedUpdate()
    {

        #region Logic


        delayCounter += Time.deltaTime;

        if (delayCounter >= delayReceiveTime)
        {
            OnTimesUpRecieve();
        }

        if (delayCounter >= delayHitTime)
        {
            OnTimesUpHit();
        }

        #endregion
    }

    private void OnTimesUpRecieve()
    {
        if (isRecieved)
        {
            return;
        }
        else
        {
            isRecieved = true;
        }

        //Send Event
        Data.Match.GetCurrentMatch().players.ForEach(targetPlayer =>
        {
            if (targetPlayer.searchKey == owner.searchKey)
            {
            }
            else
            {
                targetPlayer.playerControl.visableObjectControl.PlayEffect_OctopusRecieve();
            }
        }
            );
    }

    private void OnTimesUpHit()
    {
        if (isHit)
        {
            return;
        }
        else
        {
            isHit = true;
        }

        //Send Event
        Data.Match.GetCurrentMatch().players.ForEach(targetPlayer =>
        {
            if (targetPlayer.searchKey == owner.searchKey)
            {
            }
            else
            {
                // For this item type, OnPlayerAfterHitByItem hands the result to
                // PlayerControl.AffectedByOctopus instead of applying a knockdown.
                Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(
                    targetPlayer,
                    itemData
                    );
            }
        }
            );

        Common.RunDelayAction(() =>
        {
            if (gameObject == null)
            {
                return;
            }
            DestroyObject(gameObject);
        }, 2f);
    }
}
