/*
 * Shows the player's current item as a model spinning on a joint, kept in step with the character
 * data on each physics tick. Create loads the prefab and sets playerControl, and FixedUpdate does
 * nothing until that is set. From then on it adds, swaps or removes the model as the held item
 * changes.
 */
using Data;
using UnityEngine;

public class HoldItemContainer : iMono
{
    public PlayerControl playerControl;

    private GameObject holdingItem;

    private int currentItemId = -1;

    public Transform mainJoint_T;
    public GameObject theBoxPrefab;
    public float rotation = 160f;

    /// <summary>
    /// Relies on Unity's overloaded null check, so this turns false once a destroyed model is
    /// actually gone.
    /// </summary>
    private bool isHoldingItem
    {
        get { return (holdingItem != null); }
    }

    public static HoldItemContainer Create(PlayerControl playerControl, Transform parent)
    {
        var holdItemContainer = PrefabLoader.Load<HoldItemContainer>(PrefabID.HoldItemContainer_Prefab, parent);
        holdItemContainer.playerControl = playerControl;
        return holdItemContainer;
    }

    #region Public Control Methods

    public void RemoveItem(bool isInstant = true)
    {
        if (holdingItem != null)
        {
            DestroyObject(holdingItem.gameObject);
        }
    }

    public void AddItem(ItemData itemData)
    {
        currentItemId = itemData.itemId;
        // When the holding player has talent 4, every client except that player's own shows the
        // generic box prefab instead of the real item.
        if (playerControl.player.userTalentManager.talentDataDict[4].isLearnt && !playerControl.player.isMe)
        {
            holdingItem = Instantiate(theBoxPrefab) as GameObject;
            
        }
        else
        {
            holdingItem = Instantiate(itemData.holdingItemPrefab) as GameObject;
            
        }
        holdingItem.transform.parent = mainJoint_T;
        holdingItem.transform.localPosition = Vector3.zero;
        holdingItem.transform.localScale = new Vector3(0.25f,0.25f,0.25f);
        holdingItem.transform.localEulerAngles = Vector3.zero;
    }

    #endregion

    #region Unity Logic Methods

    private void FixedUpdate()
    {
        if(playerControl == null)
        {
            return;
        }
        // Spins the joint at rotation degrees per second, so 160 gives one turn about every 2.25
        // s. It then keeps only the yaw so the model never tilts.
        mainJoint_T.Rotate(0, rotation * Time.deltaTime, 0);
        mainJoint_T.eulerAngles = new Vector3(0, mainJoint_T.eulerAngles.y, 0);

        if (playerControl.player.characterData.haveItem && playerControl.player.characterData.currentItem.isItemReady)
        {
            if (!isHoldingItem)
            {
                AddItem(playerControl.player.characterData.currentItem);
            }
            else
            {
                // A changed item only removes the old model here. The new one is added on a later
                // tick, once the destroyed object tests as null.
                if (currentItemId != playerControl.player.characterData.currentItem.itemId)
                {
                    RemoveItem();
                }
            }
        }
        else
        {
            if (isHoldingItem)
            {
                RemoveItem();
            }
        }
    }

    #endregion
}
