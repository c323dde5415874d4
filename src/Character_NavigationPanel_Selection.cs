/*
 * Builds one button per character in the user's data, laid out in a horizontal row, and reports
 * which character was tapped. Setup creates and places the buttons and returns the row's total
 * width. Refresh reloads each button's character by id from the user's data, and the walkInOut
 * setter slides the row up and fades every button.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Character_NavigationPanel_Selection : UIComponent
{
    Data.Character characterData;
    public GameObject characterButtonPrefab;
    public Transform mainJoint_T;

    System.Action<CharacterId> onCharacterSelected;

    float height = 140;
    float width = 140;

    List<Character_NavigationPanel_SelectionCharacterButton> buttons = new List<Character_NavigationPanel_SelectionCharacterButton>();

    public float Setup(System.Action<CharacterId> onCharacterSelected)
    {
        this.onCharacterSelected = onCharacterSelected;
        var index = 0;
        Game.runtimeData.user.characters.Values.ToList().ForEach(character =>
        {
            var obj = Common.InstantiateAt<Character_NavigationPanel_SelectionCharacterButton>(characterButtonPrefab, mainJoint_T);
            obj.Refresh(character);
            buttons.Add(obj);
            // Buttons are 140 apart, so three characters land at x = 0, 140 and 280, and Setup
            // returns 420.
            obj.localX = index * width;
            index++;
        });

        walkInOut = 0;
        return index * width;
    }

    public void Refresh()
    {
        foreach (var button in buttons)
        {
            // Reads the current entry by id, so each button's character id must still be a key in
            // user.characters.
            button.Refresh(Game.runtimeData.user.characters[button.characterData.characterId]);
        }
    }

    public override void OnButtonTap(Button button)
    {
        // Taps on buttons that are not character buttons fall through. Taps on locked characters
        // are reported too.
        var target = button.GetComponent<Character_NavigationPanel_SelectionCharacterButton>();
        if (target != null)
        {
            this.onCharacterSelected(target.characterData.characterId);
        }

        base.OnButtonTap(button);
    }

    public float walkInOut
    {
        set
        {
            mainJoint_T.transform.localPosition = new Vector3(0, Mathf.Lerp(-height, 0, value), 0);
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].walkInOut = value;
            }
        }
    }

}
