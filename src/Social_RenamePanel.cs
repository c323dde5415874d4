/*
 * Slides a rename panel in from the side and lays out its title, price and description labels
 * around the rename controller. The coroutine resets the slide, waits a frame, sets up the
 * controller, then creates the labels into the labels array. Labels are created only while their
 * slot is empty, so a second call reuses them. It then sizes the sprites to fit the description,
 * decides whether the price shows and walks the panel in. The drawOrder setter keeps every created
 * label 30 above the sprites. Button taps go to the rename controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Social_RenamePanel : UIComponent
{
    // Reference to joints.
    public Transform mainJoint_T;
    public Transform containerJoint_T;
    public Social_RenameController renameController;

    // Reference to graphics.
    public tk2dSlicedSprite backgroundSprite;
    public tk2dSlicedSprite concaveSprite;
    public GameObject priceIconObject;

    // Constant values
    private Color mainTextColor = Common.HexToColor("#ffffff");
    private Color subTextColor = Common.HexToColor("#5f4635");

    // Labels
    private Label[] labels = new Label[10];

    /// <summary>
    /// Canvas height less 160; for example, a canvas 900 high gives 740.
    /// </summary>
    public float contentHeight
    {
        get
        {
            return canvasHeight - 160;
        }
    }

    public void SetupAndShow(System.Action onComplete)
    {
        StartCoroutine(_SetupAndShow(onComplete));
    }

    /// <summary>
    /// Starts the slide at offset 0 before the first frame is yielded, so the panel is placed at
    /// the walk-in start before the controller and labels are built.
    /// </summary>
    public IEnumerator _SetupAndShow(System.Action onComplete)
    {
        OnWalkInOut(0);

        yield return null;

        renameController.Setup();

        // Title
        if (labels[0] == null)
            labels[0] = AddLabel(containerJoint_T).SetPosition(110, -50).SetSize(5.5f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(mainTextColor).SetBold(true).SetText("@ui.social.rename.title").SetShadow(AnchorIds.MIDDLE_LEFT).SetBorder(true).Commit();

        // Price
        if (labels[1] == null)
            labels[1] = AddLabel(containerJoint_T).SetPosition(670, -50).SetSize(6).SetTextAnchor(TextAnchor.MiddleRight).SetColor(mainTextColor).SetBold(true).SetText("@ui.social.rename.price", "@diamond", Common.NumberText(Game.runtimeData.config.renameGems)).SetShadow(AnchorIds.MIDDLE_RIGHT).SetBorder(true).Commit();

        // Description
        if (labels[2] == null)
            labels[2] = AddLabel(containerJoint_T).SetPosition(55, -185).SetSize(5.5f).SetTextAnchor(TextAnchor.UpperLeft).SetColor(subTextColor).SetBold(true).SetText("@ui.social.rename.description").SetWordWarp(610).Commit();
        // Both sprites grow by the wrapped description's height. For example, a description 90
        // high adds 90 to each sprite's current height. The growth adds to whatever height the
        // sprite already has.
        concaveSprite.dimensions = new Vector2(concaveSprite.dimensions.x, concaveSprite.dimensions.y + labels[2].height);
        backgroundSprite.dimensions = new Vector2(backgroundSprite.dimensions.x, backgroundSprite.dimensions.y + labels[2].height);

        // Price Icon X
        priceIconObject.transform.localPosition = new Vector3(labels[1].localX - labels[1].width - 40, -50, 0);

        // Set active.
        if (Game.runtimeData.config.renameGems > 0 && Game.runtimeData.user.gameName.isValid)
        {
            priceIconObject.SetActive(true);
            labels[1].SetActive(true);
        }
        else
        {
            priceIconObject.SetActive(false);
            labels[1].SetActive(false);
        }

        // Draw order.
        drawOrder = 20;

        yield return null;

        // onComplete runs before the dialog check, so the owner is told the panel is ready even
        // when a dialog then opens on top.
        WalkIn(()=> {

			onComplete();

            // First Time
            if (!Game.runtimeData.user.gameName.isValid)
            {
                DialogSetting setting = new DialogSetting();
                setting.SetTitle("@dialog.user.rename.free.title");
                // Placeholder pairs: @name takes the current game name's full name and @newName
                // takes the user's name.
                setting.SetSubTitle("@dialog.user.rename.free.description",
                     new object[] { "@name",
                        Game.runtimeData.user.gameName.fullName,
                     "@newName", Game.runtimeData.user.name });
                setting.SetDialogIcon("UI_Icon_UserRename", 1f);
                setting.AddButton("@button.ok", null, true);
                DialogController.Show(setting);
            }
        }, 0.3f);
    }

    /// <summary>
    /// Write-only; it sets the sprite order and lifts every non-null label to value + 30.
    /// </summary>
    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            for (int i = 0; i < labels.Length; ++i)
            {
                if(labels[i] != null)
					labels[i].drawOrder = value + 30;
            }
        }
    }

    public override void OnWalkInOut(float offset)
    {
        // Offset drives the x position through EaseOutBack between 720 and 0.
        mainJoint_T.localPosition = new Vector3(Easing.EaseOutBack(720, 0, offset), 0, 0);
    }

    public override void OnButtonTap(Button button)
    {
        renameController.OnButtonTap(button);
    }
}
