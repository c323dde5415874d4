/*
 * Lets the player switch between four fixed characters in the lobby. Setup stores the switch
 * callback, creates the title label and four buttons 130 apart, and starts hidden with walkInOut
 * 0. Refresh shows the current character's name in the title and binds each button to the user's
 * data for one character. Tapping an unlocked button passes that character to the callback;
 * OnWalkInOut drives the fade through walkInOut.
 */
using UnityEngine;

public class Lobby_CharacterSelectionPanel : UIComponent
{
	private Color mainColor = UIConfig.titleTextColor;
	private Color subColor = Common.HexToColor ("#837058");
	
	private System.Action<Data.Character> onSwitchCharacter;
	public Transform mainJoint_T;
	public Transform characterInfoTitleLabelContainer_T;
	private Label characterInfoTitleLabel;

	public GameObject characterButtonPrefab;
	public Transform characterButtonContainer_T;
	/// <summary>
	/// Exactly four slots, indexed 0 to 3 directly. Setup and Refresh fill them in the order
	/// DESMOND, LIZ, KAPU, PAGO, so they sit at x 0, 130, 260 and 390.
	/// </summary>
	private Character_NavigationPanel_SelectionCharacterButton[] characterButtons = new Character_NavigationPanel_SelectionCharacterButton[4];

	public void Setup(System.Action<Data.Character> onSwitchCharacter)
	{
		this.onSwitchCharacter = onSwitchCharacter;

		characterInfoTitleLabel = Label.Create(characterInfoTitleLabelContainer_T).SetSize(7).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(1, DrawLayerIds.DEFAULT).SetColor(mainColor);
		characterInfoTitleLabel.Commit();

		characterButtons[0] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>(characterButtonPrefab, characterButtonContainer_T);
		characterButtons[1] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>(characterButtonPrefab, characterButtonContainer_T);
		characterButtons[2] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>(characterButtonPrefab, characterButtonContainer_T);
		characterButtons[3] = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>(characterButtonPrefab, characterButtonContainer_T);

		characterButtons[0].localX = 0;
		characterButtons[1].localX = 130;
		characterButtons[2].localX = 260;
		characterButtons[3].localX = 390;

		walkInOut = 0;
	}

	public void Refresh()
	{
		Data.User user = Game.runtimeData.user;
		// The key, the parameter name and the current character's name are joined with '#'
		// separators into one label string.
		characterInfoTitleLabel.SetText("@ui.lobby.switchCharacter#@characterName#" + user.currentCharacter.name + "#").Commit();

		characterButtons[0].Refresh(user.characters[CharacterId.DESMOND]);
		characterButtons[1].Refresh(user.characters[CharacterId.LIZ]);
		characterButtons[2].Refresh(user.characters[CharacterId.KAPU]);
		characterButtons[3].Refresh(user.characters[CharacterId.PAGO]);
	}

	public override void OnWalkInOut(float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut(offset);
	}

	public float walkInOut
	{
		set
		{
			// The title alpha is set straight to value rather than scaled, so value 1 gives full
			// opacity whatever mainColor's own alpha is.
			spritesAlpha = value;
			characterButtons[0].walkInOut = value;
			characterButtons[1].walkInOut = value;
			characterButtons[2].walkInOut = value;
			characterButtons[3].walkInOut = value;
			characterInfoTitleLabel.SetColor(new Color(mainColor.r, mainColor.g, mainColor.b, value)).Commit();
		}
	}

	public override void OnButtonTap(Button button)
	{
		Character_NavigationPanel_SelectionCharacterButton characterButton = button.GetComponent<Character_NavigationPanel_SelectionCharacterButton>();
		// Taps on locked characters, or on buttons without this component, go only to the base
		// handler.
		if (characterButton != null && characterButton.characterData.isUnlocked)
		{
			onSwitchCharacter(characterButton.characterData);
		}

		base.OnButtonTap(button);
	}
}
