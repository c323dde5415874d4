/*
 * Takes a friend search key and runs a friend search. Setup builds the confirm button and the
 * input label, which shows the current key's name. Tapping the input area opens InputManager. Its
 * change callback rebuilds currentSearchKey from the text and its submit callback starts the
 * search, just as the confirm button does. OnComplete blocks invalid keys with a tap-block sound.
 * Otherwise it sends a search request whose three callbacks show the found user, a no-result
 * dialog or an add-yourself error dialog.
 */
using UnityEngine;

public class Social_Search_InputPanel : UIComponent
{
    // UI Text
    public UnityEngine.Transform confirmButtonContainer_T;
    GrowButton confirmButton;
    public UnityEngine.Transform inputLabelContainer_T;
    Label inputLabel;

    public Button inputArea_Button;
    /// <summary>
    /// Starts as a NONE-type key; Setup must run before any tap, because taps use the label and
    /// button it creates.
    /// </summary>
    public GameSearchKey currentSearchKey = new GameSearchKey(GameSearchKey.KeyType.NONE);

    public void Setup()
    {
        confirmButton = GrowButton.Create(confirmButtonContainer_T)
			.SetText("@ui.social.search.button", new Color(0.3f,0.2f,0), 7.5f)
            .SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
                .SetIcon("FriendSearchIcon", 70, 0.55f)
            .SetSize(240, 70).SetAnchor(AnchorIds.MIDDLE_RIGHT).SetDrawOrder(50,DrawLayerIds.DEFAULT);

        confirmButton.Commit();

        inputLabel = Label.Create(inputLabelContainer_T).SetTextAnchor(TextAnchor.MiddleLeft).SetSize(8.5f).SetColor(new Color(0.3f,0.3f,0.3f));
        inputLabel.drawOrder = 50;

        inputLabel.SetText(currentSearchKey.name).Commit();
    }

    public override void OnButtonTap(Button button)
    {
        if (button == inputArea_Button)
        {
            TriggerInput();
            return;
        }

        // The GrowButton is compared directly with the tapped Button.
        if (button == confirmButton)
        {
            OnComplete();
            return;
        }
    }

    void TriggerInput()
    {
        // The input opens with the label's current text. The first callback stores a new key built
        // from the text and redraws the label, the second runs the search, and the third does
        // nothing.
        InputManager.Setup(inputLabel.text,
            (string name) =>
        {
            currentSearchKey = new GameSearchKey(name);
            inputLabel.SetText(currentSearchKey.name).Commit();
        }, (string name) =>
        {
            OnComplete();
        }, () =>
        {

        });
    }

    void OnComplete()
    {
        // An invalid key gives only audio feedback; no request is sent.
        if (!currentSearchKey.isValid)
        {
            AudioManager.sfx.Play(SfxIds.UI_TAP_BLOCK);
            return;
        }

		// The third callback shows the error for searching one's own account, going by its dialog
		// keys.
		new API.Friend.Search(currentSearchKey, (Data.BaseUser friend) =>
        {
            DialogController.Show(friend);
        }, () =>
        {
            DialogSetting setting = new DialogSetting();
            setting.SetTitle("@error.social.friend.search.noresult.title");
            setting.SetSubTitle("@error.social.friend.search.noresult.description");
            setting.SetDialogIcon("UI_Icon_Social_Search", 1f);
            setting.AddButton("@button.ok", null, true);
            DialogController.Show(setting);
        }, () => {

            DialogSetting setting = new DialogSetting();
            setting.SetTitle("@error.social.friend.add.title");
            setting.SetSubTitle("@error.social.friend.add.addmyself.description");
            setting.SetDialogIcon("UI_Icon_Social_Search", 1f);
            setting.AddButton("@button.ok", null, true);
            DialogController.Show(setting);
        }).Request(true);
    }

}
