/*
 * Shows one outlook part as a pooled icon. Setup looks up the part by id and runs SetupIcon,
 * SetupButton, SetupStatus and SetupSpecial, which set the icon sprite and border, hover
 * behaviour, status overlay, and a discount or hot ribbon. ICON type is display-only with input
 * disabled, while BUTTON type reacts to hover and shows a selected border. The status and
 * isSelected setters redraw only when the value actually changes. alpha and drawOrder push their
 * values to the sprites and to the lazily created ribbon label.
 */
using UnityEngine;
using System;

public class OutlookIcon : Button
{
    public enum Type
    {
        ICON,
        BUTTON
    }
    public enum Status
    {
        NORMAL,
        USING,
        LOCKED,
        BLOCKED,
        EVENT
    }

    Type type;

    private Status _status = Status.NORMAL;

    private bool _isSelected = false;

    /// <summary>
    /// Null when the id is not in outlookDb; the icon then shows "outlookEmpty" and no ribbon.
    /// </summary>
    public OutlookData.PartsData partData { get; private set; }

    [SerializeField]
    public tk2dSprite backgroundSprite;

    [SerializeField]
    public tk2dSprite iconSprite;

    [SerializeField]
    public tk2dSlicedSprite statusBackgroundSprite;
    [SerializeField]
    public tk2dSprite statusSprite;

    [SerializeField]
    public tk2dSprite borderSprite;

    /// <summary>
    /// Created on first use of specialLabel, so the alpha and drawOrder setters create it even when
    /// no ribbon is shown.
    /// </summary>
    Label _specialLabel;
    
    [SerializeField]
    public tk2dBaseSprite specialSprite;

    [SerializeField]
    public Transform SpecialJoint_T;

    public float alpha
    {
        set
        {
            spritesAlpha = value;
            // The status tint's alpha is scaled by the icon alpha: LOCKED (0.5) at alpha 0.5 gives
            // 0.25.
            statusBackgroundSprite.color = statusBackgroundColor * new Color(1f, 1f, 1f, value);
            specialLabel.alpha = value;
        }
    }

    /// <summary>
    /// Stronger restriction gives a darker overlay; NORMAL is fully transparent, so the overlay
    /// disappears.
    /// </summary>
    private Color statusBackgroundColor
    {
        get
        {
            switch (status)
            {
                case Status.BLOCKED:
                    return new Color(0, 0, 0, 0.85f);
                case Status.EVENT:
                    return new Color(0, 0, 0, 0.70f);
                case Status.LOCKED:
                    return new Color(0, 0, 0, 0.50f);
                case Status.USING:
                    return new Color(0, 0, 0, 0.20f);
                default:
                    return new Color(0, 0, 0, 0f);
            }
        }
    }

    private Label specialLabel
    {
        get
        {
            if (_specialLabel == null)
            {
                _specialLabel = Label.Create(SpecialJoint_T)
                    .SetColor(Common.HexToColor("#ffffff"))
                    .SetSize(5.5f)
                    .SetTextAnchor(TextAnchor.MiddleCenter)
                    .SetBorder(true, Common.HexToColor("#885638"))
                    .SetBold(true);
                _specialLabel.localY = -3f;
            }
            return _specialLabel;
        }
    }

    public static OutlookIcon Create(Transform parent, float scale = 1f)
    {
        var component = UIComponentPool.Load<OutlookIcon>(PrefabID.OutlookIcon_Prefab, parent);
        component.transform.localScale = new Vector3(scale, scale, scale);
        return component;
    }

    public void Setup(Type type, int partId, int drawOrder = 0)
    {
        this.type = type;
        this.partData = Game.runtimeData.outlookDb.ContainsKey(partId) ? Game.runtimeData.outlookDb[partId] : null;
        this.drawOrder = drawOrder;

        SetupIcon();
        SetupButton();
        SetupStatus();
        SetupSpecial();

        // Status is reset to NORMAL after the Setup steps, because a pooled icon may still carry
        // the status of its last use; alpha then applies the NORMAL tint.
        this.isSelected = false;
        this.status = Status.NORMAL;
        this.alpha = 1f;
        this.drawOrder = drawOrder;
    }

    public void Refresh()
    {
        SetupIcon();
        SetupButton();
        SetupStatus();
        SetupSpecial();
        // Unlike the alpha setter, this applies the status tint at full strength without any
        // earlier alpha factor.
        statusBackgroundSprite.color = statusBackgroundColor;
    }

    void SetupSpecial()
    {
        // A missing or already owned part gets no ribbon.
        if (partData == null || Game.runtimeData.user.HaveOutlooks(partData.id))
        {
            SpecialJoint_T.gameObject.SetActive(false);
            return;
        }

        // A discount wins over hot when both apply, because each branch returns.
        if (partData.isDiscounting)
        {
            SpecialJoint_T.gameObject.SetActive(true);
            // The percentage is rounded to a whole number (29.6 becomes 30) and passed as a
            // parameter of the localized text.
            specialLabel.SetText("@ui.outlook.discounted.off#@percent#" + Mathf.RoundToInt(partData.discountData.discountedPercentage) + "#").Commit();
            specialSprite.SetSprite("ribbonTypeA");
            return;
        }

        if (partData.isHot)
        {
            SpecialJoint_T.gameObject.SetActive(true);
            specialLabel.SetText("@ui.outlook.hot.short").Commit();
            specialSprite.SetSprite("ribbonTypeB");
            return;
        }

        SpecialJoint_T.gameObject.SetActive(false);
    }

    void SetupStatus()
    {
        // The status sprite is hidden for NORMAL; the switch has no NORMAL case, so the sprite
        // keeps its previous image while hidden.
        statusSprite.GetComponent<Renderer>().enabled = status != Status.NORMAL;
        switch (status)
        {
            case Status.USING:
                statusSprite.SetSprite("outlookIconUsed");
                break;
            case Status.LOCKED:
                statusSprite.SetSprite("outlookIconLocked");
                break;
            case Status.BLOCKED:
                statusSprite.SetSprite("outlookIconBlocked");
                break;
            case Status.EVENT:
                statusSprite.SetSprite("outlookIconEvent");
                break;
        }
    }

    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            // Adding 10 keeps the ribbon text above the icon's sprites.
            specialLabel.drawOrder = value + 10;
        }
    }

    void SetupIcon()
    {
        if (partData != null)
        {
            iconSprite.SetSprite(partData.spriteName);
        }
        else
        {
            iconSprite.SetSprite("outlookEmpty");
        }

        // ICON type never shows a selected border.
        if (type == Type.ICON)
        {
            borderSprite.SetSprite("outlookBorder");
        }
        else
        {
            borderSprite.SetSprite(this._isSelected ? "outlookBorderSelected" : "outlookBorder");
        }
    }

    void SetupButton()
    {
        if (type == Type.ICON)
        {
            // The empty handlers replace any hover handlers left from an earlier BUTTON use of
            // this pooled icon.
            this.isEnable = false;
            this.onHover = delegate()
            {
            };
            this.onLeave = delegate()
            {
            };
        }
        else
        {
            this.isEnable = true;
            this.onHover = delegate()
            {
                // Hovering does not replace the selected border.
                if (!this.isSelected)
                {
                    this.borderSprite.SetSprite("outlookBorderHover");
                }
            };
            this.onLeave = delegate()
            {
                this.borderSprite.SetSprite(this.isSelected ? "outlookBorderSelected" : "outlookBorder");
            };
        }
    }

    public Status status
    {
        get
        {
            return _status;
        }
        set
        {
            // No redraw happens when the value is unchanged, which is why Setup and Refresh call
            // SetupStatus directly.
            if (this._status != value)
            {
                this._status = value;
                this.SetupStatus();
            }
        }
    }

    public bool isSelected
    {
        get
        {
            return this._isSelected;
        }
        set
        {
            if (this._isSelected != value)
            {
                this._isSelected = value;
                SetupIcon();
                SetupButton();
            }
        }
    }
}
