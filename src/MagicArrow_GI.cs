/*
 * Fires one to three magic arrows from a point offset from the owner, depending on reforge, and
 * turns each player they touch into one item hit. _OnFire places the object and enables the arrow
 * children on timers, and detection components report contacts through OnHitPlayer.
 */
using UnityEngine;
using Data;

public class MagicArrow_GI : GameplayItemBase {

    public GameObject arrowMain;
    public GameObject arrowUp;
    public GameObject arrowDown;
    public GameObject arrowAerial;

    #region Complex Render

    public override void _OnFire()
    {
        //ignore self
        ignoredPlayers.Add(owner);

        // Every listed character gets an offset of 2 forward, and the height offset depends on the
        // character; any other id uses the fire position unchanged.
        var position = itemData.GetFirePosition();
        switch (owner.currentCharacter.characterId)
        {
            case CharacterId.DESMOND:
                position = new Vector3(position.x + 2f, position.y + 2f, position.z);
                break;
            case CharacterId.LIZ:
                position = new Vector3(position.x + 2f, position.y + 2f, position.z);
                break;
            case CharacterId.KAPU:
                position = new Vector3(position.x + 2f, position.y + 1.5f, position.z);
                break;
            case CharacterId.PAGO:
                position = new Vector3(position.x + 2f, position.y + 2.5f, position.z);
                break;
        }
        transform.localPosition = position;
        owner.playerControl.PlayAudio(SfxIds.ITEM_MAGICARROW_FIRE);
        // Reforge 1 fires three arrows: up first, main at 0.15 s and down at 0.3 s, each with its
        // own fire sound.
        if (itemData.isReforge && itemData.reforge == 1)
        {
            arrowUp.SetActive(true);
            Common.RunDelayAction(() =>
            {
                // Unity's null check catches an object destroyed before the delay ends, so the
                // delayed action does not touch a dead arrow.
                if (gameObject == null)
                {
                    return;
                }
                owner.playerControl.PlayAudio(SfxIds.ITEM_MAGICARROW_FIRE);
                arrowMain.SetActive(true);
            }, 0.15f);

            Common.RunDelayAction(() =>
            {
                if (gameObject == null)
                {
                    return;
                }
                owner.playerControl.PlayAudio(SfxIds.ITEM_MAGICARROW_FIRE);
                arrowDown.SetActive(true);
            }, 0.3f);

        }
        else if (itemData.isReforge && itemData.reforge == 2)
        {
            // Reforge 2 fires the main arrow now and the aerial one 0.2 s later.
            arrowMain.SetActive(true);
            Common.RunDelayAction(() =>
            {
                if (gameObject == null)
                {
                    return;
                }
                owner.playerControl.PlayAudio(SfxIds.ITEM_MAGICARROW_FIRE);
                arrowAerial.SetActive(true);
            }, 0.2f);
        }
        else
        {
            arrowMain.SetActive(true);
            DestroyObject(arrowUp);
            DestroyObject(arrowDown);
        }
    }

    #endregion

    public void OnHitPlayer(Data.Player targetPlayer)
    {
        // The owner is added at fire time and each hit player is added here, so this instance hits
        // a player at most once even if several arrows reach them.
        if (!ignoredPlayers.Contains(targetPlayer))
        {
            ignoredPlayers.Add(targetPlayer);
            Game.GetActivity().playgroundControl.itemController.OnPlayerHitByItem(
                targetPlayer,
                itemData
                );
        }
    }
}
