/*
 * Shows one talent's details with buttons to add or remove a point. Create loads the prefab,
 * stores the size and both callbacks, and builds the labels and buttons. Refresh reads the user's
 * talent and fills in the title, the description and the next-level text. It also sets up the
 * icon, writes up to two requirement lines coloured by whether they are met, and styles each
 * button as active or dimmed. Taps pass the shown talent id to the matching callback. Dimming
 * changes only the look; taps still reach the callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Talent_DetailPanel : UIComponent
{
    // Reference to joint.
    public Transform mainJoint_T;

    // Working variable.
    Vector2 size;
    System.Action<int> onAddPoint;
    System.Action<int> onRemovePoint;

    // TalentIcon
    TalentIcon talentIcon;
    Vector2 talentIconSize = new Vector2(150, 150);
    public Transform talentIconContainer_T;

    // Title
    public Transform titleLabelContainer_T;
    Label titleLabel;

    // Requirement
    public Transform requirement01LabelContainer_T;
    Label requirement01Label;

    public Transform requirement02LabelContainer_T;
    Label requirement02Label;

    // SubTitle
    public Transform subtitleLabelContainer_T;
    Label subtitleLabel;

    // Detail
    public Transform descriptionLabelContainer_T;
    Label descriptionLabel;

    public Transform descriptionNextLabelContainer_T;
    Label descriptionNextLabel;

    public tk2dSlicedSprite subTitleBreakLine;

    // Buttons
    public Transform addButtonContainer_T;
    public Transform removeButtonContainerContainer_T;

    GrowButton addButton;
    GrowButton removeButton;

    /// <summary>
    /// 0 means no talent is shown yet; taps are ignored until Refresh sets an id.
    /// </summary>
    int currentTalentId = 0;

    public static Talent_DetailPanel Create(Transform parent, Vector2 size, System.Action<int> onAddPoint, System.Action<int> onRemovePoint)
    {
        Talent_DetailPanel infoPanel = PrefabLoader.Load<Talent_DetailPanel>(PrefabID.Talent_DetailPanel_Prefab, parent);
        infoPanel.size = size;
        infoPanel.onAddPoint = onAddPoint;
        infoPanel.onRemovePoint = onRemovePoint;
        infoPanel.Setup();
        return infoPanel;
    }

    void Setup()
    {
        SetupUIs();
    }

    public override void OnButtonTap(Button button)
    {
        if (currentTalentId == 0)
            return;

        if (addButton == button)
        {
            onAddPoint(currentTalentId);
        }

        if (removeButton == button)
        {
            onRemovePoint(currentTalentId);
        }
    }

    public void Refresh(int talentId)
    {
        currentTalentId = talentId;
        Data.UserTalent talent = Game.runtimeData.user.userTalentManager.GetTalent(talentId);

        // For example, a learnt talent at level 3 reads "name Lv.3"; an unlearnt one shows only
        // its name.
        titleLabel.SetText(talent.name + (talent.isLearnt ? " Lv." + talent.currentLevel : string.Empty)).Commit();

        // Text alpha is 0.95 when learnt and 0.5 when not.
        descriptionLabel.SetText(talent.description).SetColor(talent.isLearnt ? new Color(1, 1, 1, 0.95f) : new Color(1, 1, 1, 0.5f)).Commit();

        if (talent.isMax)
        {
            // At max level the next-level text is emptied and its position is left unchanged.
            descriptionNextLabel.SetText(string.Empty).Commit();
        }
        else
        {
            string T = Translate.T("ui.talent.detail.description.next");
            T += "\n" + talent.nextLevelDescription;
            descriptionNextLabel.SetText(T).Commit();
            // Places the next-level text 15 below the description; for example, a description 120
            // high gives y -135.
            descriptionNextLabel.localY = -descriptionLabel.height - 15;
        }

        // Refresh Talent Icon
        if (talentIcon == null)
        {
            talentIcon = TalentIcon.Create(talentIconContainer_T, 0.95f);
            talentIcon.localX = talentIconSize.x / 2 - 10;
        }

        talentIcon.Setup(new Data.Talent(talentId, 0));

        // Requirements are added in order, type points first, then the parent talent. If only the
        // parent requirement exists, it goes on the first line and the second line is emptied.
        List<string> requirements = new List<string>();

        if (talent.typeRequiredPoint > 0)
        {
            // Placeholders are packed into the key string; for example, 5 required points add
            // "#@num#5#".
            string metRequiredType = Translate.T(string.Format("ui.talent.detail.requirement.type#@talentType#{0}#@num#{1}#", Common.TalentType2Name(talent.type), talent.typeRequiredPoint));
            // Met requirements are tinted "#ffffffaa" and unmet ones "#ff2b2b".
            requirements.Add(Common.AddColorTag(metRequiredType, Game.runtimeData.user.userTalentManager.isFulfillRequirement_TypePoint(talent.id) ? "#ffffffaa" : "#ff2b2b"));
        }

        if (talent.isRequireOtherTalent)
        {
            string metTalentReq = Translate.T(string.Format("ui.talent.detail.requirement.talent#@talentName#{0}#@point#{1}#", talent.parentTalent.name,
                talent.talentRequiredPoint));
            requirements.Add(Common.AddColorTag(metTalentReq, Game.runtimeData.user.userTalentManager.isFulfillRequirement_OtherTalent(talent.id) ? "#ffffffaa" : "#ff2b2b"));
        }

        if (requirements.Count >= 1)
            requirement01Label.SetText(requirements[0]).Commit();
        else
            requirement01Label.SetText(string.Empty).Commit();

        if (requirements.Count >= 2)
            requirement02Label.SetText(requirements[1]).Commit();
        else
            requirement02Label.SetText(string.Empty).Commit();

        // Add looks active only when the requirements are met and the talent is below max.
        if (Game.runtimeData.user.userTalentManager.isFulfillRequirement(talentId) && !talent.isMax)
        {
            addButton.SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
                .SetTextColor(new Color(0.3f, 0.2f, 0f)).Commit();
        }
        else
        {
            addButton.SetBackgroundSprite("ListOption_Transperant", string.Empty)
                .SetTextColor(new Color(1, 1, 1, 0.3f)).Commit();
        }

        // Remove looks active only when the talent is learnt and the manager allows removing a
        // point.
        if (talent.isLearnt && Game.runtimeData.user.userTalentManager.canRemovePoint(talentId))
        {
            removeButton.SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
                .SetTextColor(new Color(0.3f, 0.2f, 0f)).Commit();
        }
        else
        {
            removeButton.SetBackgroundSprite("ListOption_Transperant", string.Empty)
                .SetTextColor(new Color(1, 1, 1, 0.3f)).Commit();
        }
    }

    /// <summary>
    /// Null checks mean repeat calls create nothing twice; the break-line width is reset on every
    /// call.
    /// </summary>
    void SetupUIs()
    {
        // Resize.
        subTitleBreakLine.dimensions = new Vector2(size.x, subTitleBreakLine.dimensions.y);

        // Title
        if (titleLabel == null)
        {
            titleLabel = Label.Create(titleLabelContainer_T).SetSize(9).SetTextAnchor(TextAnchor.LowerLeft).SetColor(new Color(1, 1, 1, 0.95f));
            // Title and requirement lines start at x 150, clear of the icon.
            titleLabel.localX = talentIconSize.x;
        }

        // SubTitle
        if (subtitleLabel == null)
        {
            subtitleLabel = Label.Create(subtitleLabelContainer_T).SetSize(6.5f).SetTextAnchor(TextAnchor.LowerLeft).SetColor(new Color(1, 1, 1, 0.8f));
            subtitleLabel.SetText("@ui.talent.effect").Commit();
        }

        // Requirement
        if (requirement01Label == null)
        {
            requirement01Label = Label.Create(requirement01LabelContainer_T).SetSize(6.5f).SetTextAnchor(TextAnchor.UpperLeft);
            requirement01Label.localX = talentIconSize.x;
        }

        if (requirement02Label == null)
        {
            requirement02Label = Label.Create(requirement02LabelContainer_T).SetSize(6f).SetTextAnchor(TextAnchor.UpperLeft);
            requirement02Label.localX = talentIconSize.x;
        }

        // Detail
        if (descriptionLabel == null)
        {
            descriptionLabel = Label.Create(descriptionLabelContainer_T).SetSize(7f).SetTextAnchor(TextAnchor.UpperLeft).SetColor(new Color(1, 1, 1, 0.9f)).SetWordWarp(size.x);
        }

        if (descriptionNextLabel == null)
        {
            descriptionNextLabel = Label.Create(descriptionNextLabelContainer_T).SetSize(6f).SetTextAnchor(TextAnchor.UpperLeft).SetColor(new Color(1, 1, 1, 0.7f)).SetWordWarp(size.x);
        }

        // Each button gets half the width less 10; for example, a width of 600 gives 290.
        float buttonWidth = size.x / 2 - 10;

        // Talent Increase / Decrease
        if (addButton == null)
        {
            addButton = GrowButton.Create(addButtonContainer_T);
            addButton.SetSize(buttonWidth, 70).SetAnchor(AnchorIds.TOP_RIGHT).SetIcon("AddIcon", buttonWidth, 0.6f);
            // Anchored top-right at x = size.x, so the add button's right edge lines up with the
            // panel width.
            addButton.localX = size.x;
        }

        if (removeButton == null)
        {
            removeButton = GrowButton.Create(removeButtonContainerContainer_T);
            removeButton.SetSize(buttonWidth, 70).SetAnchor(AnchorIds.TOP_LEFT).SetIcon("MinusIcon", buttonWidth, 0.6f);
        }
    }
}
