/*
 * Drives the bottom navigation bar of the character-select screen, which overlays two groups: a
 * selection group (title, subtitle, back button) and a confirmation group (character name,
 * message, cancel and confirm buttons). Setup stores the three callbacks, lays out both groups and
 * hides them, after which SwitchMode walks the group of the old mode out and the group of the new
 * mode in. Each group's visibility is one 0..1 value that slides its joint up from -height and
 * scales its alpha. Buttons are enabled only when a walk-in tween completes and are disabled at
 * the start of a walk-out. Taps reach a callback only for buttons of the group that matches
 * currentMode.
 */
using UnityEngine;

public class Register_SelectCharacter_NavigationPanel : UIComponent {
    public enum Mode {
        NONE, SELECTION, CONFIRMATION
    }

    Color textColor = UIConfig.titleTextColor;
    /// <summary>
    /// Its alpha of 0.1 is multiplied by the walk offset in OnWalkInOut, so the bar is never more
    /// than 10% opaque.
    /// </summary>
    Color backgroundColor = new Color(0.2f, 0.15f, 0.11f, 0.1f);
    Data.Character characterData;

    /// <summary>
    /// Bar height in canvas units: it sizes the background, puts the buttons height/2 in from the
    /// edges and is how far a hidden group sits below its shown place, so a value of 0 puts the
    /// joint at y = -140.
    /// </summary>
    float height = 140;

    public Transform mainJoint_T;
    public tk2dSlicedSprite backgroundSprite;

    /// <summary>
    /// Starts as NONE, the enum's default, so the first SwitchMode has no group to walk out.
    /// </summary>
    Mode currentMode;

    //////////////////////////////////////////////////////
    // SELECTION STUFF
    //////////////////////////////////////////////////////
    public Transform selection_Joint_T;
    Label selection_Title_Label;
    Label selection_Subtitle_Label;
    public Button selection_backButton;
    public tk2dSprite selection_backButtonSprite;

    //////////////////////////////////////////////////////
    // CONFIRMATION STUFF
    //////////////////////////////////////////////////////
    public Transform confirmation_Joint_T;
    public Button confirmation_cancelButton;
    public tk2dSprite confirmation_cancelButtonSprite;
    public Button confirmation_confirmButton;
    public tk2dSprite confirmation_confirmButtonSprite;
    Label confirmation_Title_Label;
    Label confirmation_Subtitle_Label;

    System.Action onBack;
    System.Action onCancel;
    System.Action onConfirm;

    /// <summary>
    /// Must run before SwitchMode or either walk-in/out setter, because the four labels those
    /// setters recolour are created here.
    /// </summary>
    public void Setup(System.Action onBack, System.Action onCancel, System.Action onConfirm) {
        this.onBack = onBack;
        this.onCancel = onCancel;
        this.onConfirm = onConfirm;

        backgroundSprite.dimensions = new Vector2(canvasWidth, height);
        // Fully transparent until OnWalkInOut raises the alpha.
        backgroundSprite.color = new Color(0, 0, 0, 0);
        backgroundSprite.anchor = tk2dBaseSprite.Anchor.LowerLeft;

        confirmation_cancelButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        // With height 140 the left button sits at (70, 70) and the confirm button at (canvasWidth
        // - 70, 70), both at 0.75 scale.
        confirmation_cancelButton.localX = height / 2f;
        confirmation_cancelButton.localY = height / 2f;

        confirmation_confirmButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        confirmation_confirmButton.localX = canvasWidth - height / 2f;
        confirmation_confirmButton.localY = height / 2f;

        // The title is anchored at its lower centre and the subtitle at its upper centre, and both
        // are placed at y = height * 0.4 (56), so the title sits just above that line and the
        // subtitle just below it.
        confirmation_Title_Label = AddLabel(confirmation_Joint_T).SetColor(textColor).SetSize(12)
            .SetDrawOrder(10, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.LowerCenter);
        confirmation_Subtitle_Label = AddLabel(confirmation_Joint_T).SetColor(textColor).SetSize(8)
            .SetDrawOrder(10, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.UpperCenter);

        confirmation_Title_Label.Commit();
        confirmation_Subtitle_Label.Commit();

        confirmation_Title_Label.localX = canvasWidth / 2f;
        confirmation_Subtitle_Label.localX = canvasWidth / 2f;
        confirmation_Title_Label.localY = height * 0.4f;
        confirmation_Subtitle_Label.localY = height * 0.4f;

        selection_backButton.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        selection_backButton.localX = height / 2f;
        selection_backButton.localY = height / 2f;

        selection_Title_Label = AddLabel(selection_Joint_T).SetText("@register.selectCharacter.title")
            .SetColor(textColor).SetSize(12)
            .SetDrawOrder(10, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.LowerCenter);
        selection_Subtitle_Label = AddLabel(selection_Joint_T).SetText("@register.selectCharacter.subtitle")
            .SetColor(textColor).SetSize(8)
            .SetDrawOrder(10, DrawLayerIds.DEFAULT).SetTextAnchor(TextAnchor.UpperCenter);

        selection_Title_Label.Commit();
        selection_Subtitle_Label.Commit();

        selection_Title_Label.localX = canvasWidth / 2f;
        selection_Subtitle_Label.localX = canvasWidth / 2f;
        selection_Title_Label.localY = height * 0.4f;
        selection_Subtitle_Label.localY = height * 0.4f;

        // Value 0 slides both groups to -height with zero alpha, so neither shows until SwitchMode
        // picks one.
        selectionWalkInOut = 0;
        confirmationWalkInOut = 0;
        confirmation_cancelButton.isEnable = false;

        OnWalkOut(0f);
    }

    /// <summary>
    /// Each matching callback is invoked directly, so Setup must have been given non-null actions
    /// for every mode that can be reached.
    /// </summary>
    public override void OnButtonTap(Button button) {
        switch (currentMode) {
            case Mode.SELECTION:
                if (button == selection_backButton) { onBack(); }
                break;
            case Mode.CONFIRMATION:
                if (button == confirmation_cancelButton) { onCancel(); }
                if (button == confirmation_confirmButton) { onConfirm(); }
                break;
        }
        base.OnButtonTap(button);
    }

    public override void OnWalkInOut(float offset) {
        base.OnWalkInOut(offset);

        // Offset 0.5 gives the background an alpha of 0.05; the RGB stays fixed.
        backgroundSprite.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, backgroundColor.a * offset);
    }

    /// <summary>
    /// Both tweens are started on the same GameObject, the walk-out taking 0.15 s and the walk-in
    /// 0.3 s. characterData is read only for CONFIRMATION, and NONE just hides the current group.
    /// currentMode is assigned last so the first switch still sees the old mode.
    /// </summary>
    public void SwitchMode(Mode mode, Data.Character characterData = null) {
        switch (currentMode) {
            case Mode.SELECTION:
                SelectionWalkOut();
                break;
            case Mode.CONFIRMATION:
                ConfirmationWalkOut();
                break;
        }
        switch (mode) {
            case Mode.SELECTION:
                SelectionWalkIn();
                break;
            case Mode.CONFIRMATION:
                ConfirmationWalkIn(characterData);
                break;
        }
        
        currentMode = mode;
    }

    /// <summary>
    /// Write-only 0..1 visibility of the selection group: 0 puts the joint at y = -height with zero
    /// alpha, 1 at y = 0 with full alpha, and 0.5 at y = -70 with half alpha. Only the sprite's
    /// alpha changes and its RGB is kept.
    /// </summary>
    public float selectionWalkInOut {
        set {
            selection_backButtonSprite.color = new Color(selection_backButtonSprite.color.r, selection_backButtonSprite.color.g, selection_backButtonSprite.color.b, value);
            selection_Joint_T.transform.localPosition = new Vector3(0, Mathf.Lerp(-height, 0, value), 0);

            selection_Title_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, textColor.a * value)).Commit();
            selection_Subtitle_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, textColor.a * value)).Commit();
        }
    }

    /// <summary>
    /// Same mapping as selectionWalkInOut, applied to the confirmation joint, both button sprites
    /// and both labels.
    /// </summary>
    public float confirmationWalkInOut {
        set {
            confirmation_Joint_T.transform.localPosition = new Vector3(0, Mathf.Lerp(-height, 0, value), 0);
            confirmation_cancelButtonSprite.color = new Color(confirmation_cancelButtonSprite.color.r, confirmation_cancelButtonSprite.color.g, confirmation_cancelButtonSprite.color.b, value);
            confirmation_confirmButtonSprite.color = new Color(confirmation_confirmButtonSprite.color.r, confirmation_confirmButtonSprite.color.g, confirmation_confirmButtonSprite.color.b, value);

            confirmation_Title_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, textColor.a * value)).Commit();
            confirmation_Subtitle_Label.SetColor(new Color(textColor.r, textColor.g, textColor.b, textColor.a * value)).Commit();
        }
    }

    /// <summary>
    /// The back button is enabled only in the completion callback, so it cannot be tapped while the
    /// group is still sliding in.
    /// </summary>
    public void SelectionWalkIn() {
        Common.iTweenChange(gameObject, 0.3f, (offset) => {
            selectionWalkInOut = offset;
        }, () => {
            selection_backButton.isEnable = true;
        });
    }

    public void SelectionWalkOut() {
        // Disabled before the 0.15 s tween starts; feeding 1 - offset runs the visibility from 1
        // back to 0.
        selection_backButton.isEnable = false;

        Common.iTweenChange(gameObject, 0.15f, (offset) => {
            selectionWalkInOut = 1 - offset;
        });
    }

    public void ConfirmationWalkIn(Data.Character characterData) {
        // Texts are set before the tween so the group fades in already showing this character.
        // characterData must not be null, since its name is read directly.
        confirmation_Title_Label.SetText(characterData.name).Commit();
        // The subtitle is a translation key followed by a #-delimited @name parameter that carries
        // the character's name.
        confirmation_Subtitle_Label.SetText("@register.selectCharacterConfirm.message#@name#" + characterData.name + "#").Commit();

        Common.iTweenChange(gameObject, 0.3f, (offset) => {
            confirmationWalkInOut = offset;
        }, () => {
            confirmation_cancelButton.isEnable = true;
            confirmation_confirmButton.isEnable = true;
        });
    }

    public void ConfirmationWalkOut() {
        // Both buttons are disabled at once so neither fires while the group fades out.
        confirmation_cancelButton.isEnable = false;
        confirmation_confirmButton.isEnable = false;

        Common.iTweenChange(gameObject, 0.15f, (offset) => {
            confirmationWalkInOut = 1 - offset;
        });
    }
}
