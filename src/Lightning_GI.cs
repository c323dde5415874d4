/*
 * Runs a lightning strike that hangs above its owner, fades in, darkens the camera and then hits
 * every other player in the match once. _OnFire sets the height for the owner's character, starts
 * the fade and the chained camera darkening, and either strikes at once for reforge 1 or starts a
 * countdown. Update keeps the object over the owner and calls OnTimesUP when delayTime passes.
 * OnTimesUP applies the hits and destroys the object 3 seconds later.
 */
using UnityEngine;

public class Lightning_GI : GameplayItemBase {

    /// <summary>
    /// Starts at float.MinValue so it can reach delayTime only after _OnFire resets it to zero.
    /// </summary>
    private float delayCounter = float.MinValue;
    private float delayTime = 1f;
    private bool isStartCounter = false;
    private bool isFired = false;

    public GameObject mainObject;
    public Renderer mainObjectRenderer;

    private float yOffset;

    #region Complex Render

    public override void _OnFire()
    {
        // Sets the height above the owner by character; any other id leaves yOffset at 0.
        switch (owner.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                yOffset = 3.5f;
                break;
            case CharacterId.LIZ:
                yOffset = 3.5f;
                break;
            case CharacterId.KAPU:
                yOffset = 3f;
                break;
            case CharacterId.PAGO:
                yOffset = 4f;
                break;
        }

        delayCounter = 0f;

        Common.iTweenChange(
            gameObject,
            delayTime,
            offset =>
            {
                // Alpha rises from 0 to 1 along an ease-out-expo curve over delayTime. After that
                // the visual object is destroyed, while this component keeps running.
                mainObjectRenderer.material.color = new Color(1f, 1f, 1f, Easing.EaseOutExpo(0f, 1f, offset));
            },
            () =>
            {
                DestroyObject(mainObject);
            }
            );

        // Reforge 1 strikes at once instead of waiting for the countdown.
        if (itemData.isReforge && itemData.reforge == 1)
        {
            Game.GetActivity().playgroundControl.gamePlayerCameraControl.DarkenChange(
                0f,
                0.4f,
                0.3f,
                () =>
                {
                    Game.GetActivity().playgroundControl.gamePlayerCameraControl.DarkenChange(
                        0.5f,
                        0f,
                        0.4f
                        );
                }
                );
            GameEffects.LoadEffect(GameEffects.instance.Lightning_Reforge1_Active, mainObject.transform);
            OnTimesUP();
        }
        else
        {
            Game.GetActivity().playgroundControl.gamePlayerCameraControl.DarkenChange(
            0f,
            0.4f,
            delayTime,
            () =>
            {
                Game.GetActivity().playgroundControl.gamePlayerCameraControl.DarkenChange(
                0.5f,
                0f,
                0.3f
                );
            }
            );
            match.me.playerControl.PlayAudio(SfxIds.ITEM_LIGHTEN_LOAD);
            GameEffects.LoadEffect(GameEffects.instance.Lightning_Active, mainObject.transform);
            isStartCounter = true;
        }

        owner.playerControl.PlayAudio(SfxIds.ITEM_LIGHTEN_FIRE);
        
    }

    #endregion

    private void Update()
    {
        var localPos = owner.playerControl.physicsControl.transform.position;
        // Repositioned every frame, before the counter check, so the object follows the owner both
        // before and after the strike.
        transform.position = new Vector3(localPos.x, localPos.y + yOffset, localPos.z);
        #region Logic

        if (!isStartCounter)
        {
            return;
        }

        delayCounter += Time.deltaTime;

        if (delayCounter >= delayTime)
        {
            OnTimesUP();
        }

        #endregion
    }

    private void OnTimesUP()
    {
        // This guard makes the strike happen once, even though Update keeps calling after the
        // delay.
        if (isFired)
        {
            return;
        }
        else
        {
            isFired = true;
        }

        //Send Event
        Data.Match.GetCurrentMatch().players.ForEach(targetPlayer =>
        {
            // The local player hears the hit sound even when it is the owner, but only players
            // other than the owner receive the hit.
            if (targetPlayer.isMe)
            {
                targetPlayer.playerControl.PlayAudio(SfxIds.ITEM_LIGHTEN_HIT);
            }
            if (targetPlayer.searchKey == owner.searchKey)
            {
            }
            else
            {
                targetPlayer.playerControl.visableObjectControl.PlayEffect_FireByLighten();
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
        }, 3f);
    }
}
