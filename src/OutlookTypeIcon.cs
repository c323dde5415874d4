/*
 * Shows a selectable tab icon for one outlook position. Setup stores the position, selection state
 * and draw order, then sets the sprites, hover handlers and sorting layers, and resets the tint to
 * opaque white. isSelected redraws only when it changes, and color tints all three sprites at
 * once.
 */
using UnityEngine;

public class OutlookTypeIcon : Button
{
    OutlookPosition position;

    private bool _isSelected = false;

    [SerializeField]
    public tk2dSprite backgroundSprite;

    [SerializeField]
    public tk2dSprite iconSprite;

    [SerializeField]
    public tk2dSprite borderSprite;

    int drawOrder;



    public static OutlookTypeIcon Create(Transform parent, float scale = 1f)
    {
        var component = UIComponentPool.Load<OutlookTypeIcon>(PrefabID.OutlookTypeIcon_Prefab, parent);
        component.transform.localScale = new Vector3(scale, scale, scale);
        return component;
    }

    public bool isSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            if (value != this._isSelected)
            {
                this._isSelected = value;
                SetupSprites();
                SetupButton();
            }
        }
    }

    public Color color
    {
        set
        {
            this.backgroundSprite.color = value;
            this.iconSprite.color = value;
            this.borderSprite.color = value;
        }
    }

    public void Setup(OutlookPosition position, bool isSelected, int drawOrder)
    {
        this.position = position;
        // Writes the backing field so the setter's change check cannot skip the redraw; the redraw
        // is done explicitly below.
        this._isSelected = isSelected;
        this.drawOrder = drawOrder;
        SetupSprites();
        SetupButton();
        SetupDrawOrder();
        this.color = new Color(1, 1, 1, 1);
    }

    void SetupSprites()
    {
        borderSprite.SetSprite(this.isSelected ? "outlookTypeBorderSelected" : "outlookTypeBorder");
        // A position not listed in the switch leaves the previous icon sprite in place.
        switch (position)
        {
            case OutlookPosition.NONE:
                iconSprite.SetSprite("outlookTypeNone");
                break;
            case OutlookPosition.UPPER:
                iconSprite.SetSprite("outlookTypeUpper");
                break;
            case OutlookPosition.LOWER:
                iconSprite.SetSprite("outlookTypeLower");
                break;
            case OutlookPosition.ACCESSORIE:
                iconSprite.SetSprite("outlookTypeAccessorie");
                break;
            case OutlookPosition.EFFECT:
                iconSprite.SetSprite("outlookTypeEffect");
                break;
        }
    }

    void SetupDrawOrder() {
        // Stacks background, icon and border: drawOrder 5 gives sorting orders 6, 7 and 8.
        this.backgroundSprite.SortingOrder = this.drawOrder + 1;
        this.iconSprite.SortingOrder = this.drawOrder + 2;
        this.borderSprite.SortingOrder = this.drawOrder + 3;
    }

    void SetupButton()
    {
        this.onHover = delegate()
        {
            // Hovering over a selected tab keeps its selected border.
            if (!this.isSelected)
            {
                this.borderSprite.SetSprite("outlookTypeBorderHover");
            }
        };
        this.onLeave = delegate()
        {
            this.borderSprite.SetSprite(this.isSelected ? "outlookTypeBorderSelected" : "outlookTypeBorder");
        };
    }
}
