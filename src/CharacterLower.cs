/*
 * Holds the limb transforms of a lower-body model and lazily makes an item container on the right
 * hand.
 */
using UnityEngine;

public class CharacterLower : iMono
{
    public Transform leftHand, rightHand;
    public Transform leftLeg, rightLeg;

    private Transform _itemContainer;
    public Transform itemContainer
    {
        get
        {
            // The first read creates it under rightHand at zero offset, unit scale and -180
            // degrees about z; later reads reuse it.
            if (_itemContainer == null)
            {
                GameObject go = new GameObject("ItemContainer");
                go.transform.parent = rightHand;
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.localEulerAngles = new Vector3(0, 0, -180);
                _itemContainer = go.transform;
            }
            return _itemContainer;
        }
    }
}
