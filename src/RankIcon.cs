/*
 * Shows a rank badge from pooled parts. Setup chooses the big or small sprite set, writes the
 * current points into a lazily created label on the point panel, positions the panel, and tints
 * the division sprite. alpha and drawOrder reach the label as well as the sprites. Reset sets
 * alpha 1 and order 0 before the base reset.
 */
using UnityEngine;

public class RankIcon : UIComponent {
    [SerializeField]
    public Transform mainJoin_T;
    [SerializeField]
    public tk2dSprite backgroundSprite;
    [SerializeField]
    public tk2dSprite divisionSprite;
    [SerializeField]
    public tk2dSprite rankIconPanelSprite;

    Data.Rank rank;

    bool isSmall = false;

    Label _leaguePointLabel;

    public static RankIcon Create(Transform parent)
    {
        var component = UIComponentPool.Load<RankIcon>(PrefabID.RankIcon_Prefab, parent);
        return component;
    }

    public float alpha
    {
        set
        {
            spritesAlpha = value;
            // Until a rank is set, only the base sprites fade; the division tint and the label are
            // left alone.
            if (rank != null)
            {
                this.divisionSprite.color = this.rank.division_SpriteColor * new Color(1f, 1f, 1f, value);
                this.leaguePointLabel.alpha = value;
            }
        }
    }

    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            // This getter creates the label on demand and keeps it 10 above the sprites; Reset
            // therefore creates the label even if the panel is never shown.
            this.leaguePointLabel.drawOrder = value + 10;
        }
    }

    public override void Reset()
    {
        alpha = 1f;
        drawOrder = 0;
        base.Reset();
    }

    public void Setup(Data.BaseUser baseUser, bool isSmall = false)
    {
        this.Setup(baseUser.rank, isSmall);
    }
    
    Label leaguePointLabel
    {
        get
        {
            if (_leaguePointLabel == null)
            {
                // The label is parented to the panel sprite, so hiding the panel also hides the
                // points.
                _leaguePointLabel = AddLabel(rankIconPanelSprite.transform)
                .SetTextAnchor(TextAnchor.MiddleCenter)
                .SetColor(new Color(0.95f, 0.95f, 0.95f, 1f))
                .SetBorder(true)
                .SetBold(true);
            }
            return _leaguePointLabel;
        }
    }

    private bool _isShowPointPanel = false;
    public bool isShowPointPanel
    {
        get
        {
            return _isShowPointPanel;
        }
        set
        {
            _isShowPointPanel = value;
            rankIconPanelSprite.gameObject.SetActive(value);
        }
    }

    public void Setup(Data.Rank rank, bool isSmall = false)
    {
        this.rank = rank;
        this.isSmall = isSmall;
        if (!isSmall)
        {
            this.backgroundSprite.SetSprite(this.rank.bigIconPanel_SpriteName);
            this.divisionSprite.SetSprite(this.rank.bigIconDivision_SpriteName);
            // Appending string.Empty turns the point count into the label text.
            this.leaguePointLabel.SetPosition(0f, 5f).SetSize(8.5f).SetText(this.rank.currentPoint + string.Empty).Commit();
            this.rankIconPanelSprite.SetSprite("RankTitlePanel");
            this.rankIconPanelSprite.transform.localPosition = new Vector3(0f, -80f, 0f);
            this.rankIconPanelSprite.scale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        else {
            this.backgroundSprite.SetSprite(this.rank.smallIconPanel_SpriteName);
            this.divisionSprite.SetSprite(this.rank.smallIconDivision_SpriteName);
            this.leaguePointLabel.SetPosition(0f, 3f).SetSize(6.5f).SetText(this.rank.currentPoint + string.Empty).Commit();
            this.rankIconPanelSprite.SetSprite("RankTitlePanelSmall");
            this.rankIconPanelSprite.transform.localPosition = new Vector3(0f, -45f, 0f);
            this.rankIconPanelSprite.scale = new Vector3(0.85f, 1f, 1f);
        }

        // Sets the full division color, replacing any alpha applied earlier through the alpha
        // setter.
        divisionSprite.color = this.rank.division_SpriteColor;

        // BRONZE_END hides the panel and clears the flag. Otherwise the stored flag is pushed back
        // onto the panel object, so after a BRONZE_END setup the panel stays hidden until
        // isShowPointPanel is set true.
        if (this.rank.fullType == RankType.BRONZE_END)
        {
            isShowPointPanel = false;
        }
        else
        {
            this.isShowPointPanel = this.isShowPointPanel;
        }
    }

}
