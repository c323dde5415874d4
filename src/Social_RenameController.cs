/*
 * Lets the player rename themselves. Tapping the input area opens text input on the current label
 * text; each change is kept as a GameName and shown cropped and darker. Submitting the input or
 * tapping the confirm button runs OnComplete, which checks the name, asks for confirmation and
 * sends the rename request. Each of the three outcomes opens its own dialog.
 */
using UnityEngine.UI;

public class Social_RenameController : UIComponent {

    public Button inputArea_Button;
    public UnityEngine.Transform confirmButtonContainer_T;
    GrowButton confirmButton;
    public UnityEngine.Transform inputLabelContainer_T;
    Label inputLabel;

    /// <summary>
    /// Holds the last name typed. OnComplete reads only this, not the label.
    /// </summary>
    GameName currentName = new GameName();

    public void Setup() {
        confirmButton = GrowButton.Create(confirmButtonContainer_T)
                .SetText("@button.ok", new UnityEngine.Color(0.3f, 0.2f, 0f), 7.5f)
                .SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
                .SetSize(240f, 70f)
                .SetAnchor(AnchorIds.MIDDLE_RIGHT)
                .SetDrawOrder(50);
        confirmButton.Commit();

        inputLabel = Label.Create(inputLabelContainer_T)
                .SetTextAnchor(UnityEngine.TextAnchor.MiddleLeft)
                .SetSize(8.5f)
                .SetColor(new UnityEngine.Color(0.7f, 0.7f, 0.7f));

        inputLabel.drawOrder = 50;
        inputLabel.SetText(Game.runtimeData.user.fullName).Commit();
    }

    public override void OnButtonTap(Button button) {
        if (button == inputArea_Button) {
            TriggerInput();

        } else if (button == confirmButton) {
            OnComplete();

        }
    }

    /// <summary>
    /// The input starts from whatever the label shows, either the current full name or the last
    /// typed name. Cancelling leaves both untouched.
    /// </summary>
    void TriggerInput() {

        InputManager.Setup(
            inputLabel.text,
            (name) => {
                currentName = new GameName(name);
                inputLabel.SetText(currentName.croppedName)
                .SetColor(new UnityEngine.Color(0.25f, 0.25f, 0.25f))
                .Commit();
            },
            (name) => {
                OnComplete();
            },
            () => {
                //onCancel
            });
    }

    /// <summary>
    /// An empty cropped name, or one equal to the current full name, is rejected with a blocked-tap
    /// sound. An invalid name gets an error dialog whose OK reopens the input.
    /// </summary>
    void OnComplete() {
        GameName inputName = new GameName(currentName.croppedName);

        if (string.IsNullOrEmpty(inputName.croppedName)) {
            AudioManager.sfx.Play(SfxIds.UI_TAP_BLOCK);
            return;
        }
        if (inputName.croppedName == Game.runtimeData.user.gameName.fullName) {
            AudioManager.sfx.Play(SfxIds.UI_TAP_BLOCK);
            return;
        }
        if (!inputName.isValid) {
            OnWrongDigi();
            return;
        }

        DialogSetting setting = new DialogSetting();
        setting.SetTitle("@dialog.user.rename.title");
        setting.SetSubTitle("@dialog.user.rename.confirmation", new object[] { "@name", inputName.croppedName });
        setting.SetDialogIcon("UI_Icon_UserRename");
        setting.SetCancelButton(null);
        // While the current name is not valid, the request is sent at once. Otherwise renameGems
        // are required first, and the request goes out only if DiamondRequire calls its success
        // action.
        setting.AddButton("@button.ok", () => {
            if (!Game.runtimeData.user.gameName.isValid) {
                new API.User.Rename(inputName.croppedName,
                RenameComplete, RenameFail, RenameCannotFree).Request();

            } else {
                Game.runtimeData.user.DiamondRequire(Game.runtimeData.config.renameGems, () => {
                    new API.User.Rename(inputName.croppedName,
                    RenameComplete, RenameFail, RenameCannotFree).Request();
                }, () => { });
            }
        }, true);
        DialogController.Show(setting);
    }

    /// <summary>
    /// Plays the gem sound and shows the name the user now holds. On OK it puts that name back in
    /// the grey style used before editing.
    /// </summary>
    void RenameComplete() {
        AudioManager.sfx.Play(SfxIds.UI_GEM_USE);

        DialogSetting setting = new DialogSetting();
        setting.SetTitle("@dialog.user.rename.title");
        setting.SetSubTitle("@dialog.user.rename.complete", new object[] { "@name", Game.runtimeData.user.name });
        setting.SetDialogIcon("UI_Icon_UserRename");
        setting.AddButton("@button.ok", () => {
            inputLabel.SetText(Game.runtimeData.user.name)
                .SetColor(new UnityEngine.Color(0.7f, 0.7f, 0.7f))
                .Commit();
        }, true);

        DialogController.Show(setting);
    }

    /// <summary>
    /// The failure dialogs only inform; OK closes them with no further action.
    /// </summary>
    void RenameFail() {

        DialogSetting setting = new DialogSetting();
        setting.SetTitle("@error.register.invalidName.title");
        setting.SetSubTitle("@error.register.invalidName.description");
        setting.SetDialogIcon("UI_Icon_UserRename");

        setting.AddButton("@button.ok", null, true);
        DialogController.Show(setting);
    }

    void RenameCannotFree() {

        DialogSetting setting = new DialogSetting();
        setting.SetTitle("@dialog.user.rename.free.title");
        setting.SetSubTitle("@dialog.user.rename.free.error");
        setting.SetDialogIcon("UI_Icon_UserRename");

        setting.AddButton("@button.ok", null, true);
        DialogController.Show(setting);
    }

    /// <summary>
    /// OK here reopens the input so the player can correct the name.
    /// </summary>
    void OnWrongDigi() {
        DialogSetting setting = new DialogSetting();
        setting.SetTitle("@error.setNameWrongDigi.title");
        setting.SetSubTitle("@error.setNameWrongDigi.message");
        setting.SetDialogIcon("UI_Icon_UserRename");
        setting.AddButton("@button.ok", () => {
            TriggerInput();
        }, true);

        DialogController.Show(setting);
    }
}
