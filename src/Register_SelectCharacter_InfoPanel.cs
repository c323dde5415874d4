/*
 * Places five character info sub-panels and drives them as one. Setup puts each panel at a fixed
 * offset from the canvas edges and sets it up. It gives the outlook panel the platform controller
 * and the trial panel, then hides all five with walkInOut = 0. WalkIn passes the character to four
 * panels and leaves out the trial panel, while WalkOut and walkInOut reach all five. Taps go to
 * the base class and then to the outlook panel only.
 */
using UnityEngine;

public class Register_SelectCharacter_InfoPanel : UIComponent
{
    public Register_SelectCharacter_InfoPanel_Story storyPanel;
    public Register_SelectCharacter_InfoPanel_Data dataPanel;
    public Register_SelectCharacter_InfoPanel_Skill skillPanel;
    public Register_SelectCharacter_InfoPanel_Outlook outlookPanel;
    public Register_SelectCharacter_InfoPanel_Trial trialPanel;
	public void Setup(Register_SelectCharacter_PlatformsController platformController)
    {
        storyPanel.transform.localPosition = new Vector3(canvasWidth - 50f, -30, 0);
        storyPanel.Setup();

        dataPanel.transform.localPosition = new Vector3(50, -30, 0);
        dataPanel.Setup();

        skillPanel.transform.localPosition = new Vector3(50, -480, 0);
        skillPanel.Setup();

        // The trial panel is centred horizontally, 60 units down.
        trialPanel.transform.localPosition = new Vector3(canvasWidth / 2f, -60, 0);
        trialPanel.Setup();

        outlookPanel.transform.localPosition = new Vector3(canvasWidth - 50f, -465, 0);
        // The outlook panel is set up last because it receives trialPanel, which has already been
        // set up above.
        outlookPanel.Setup(platformController, trialPanel);


        walkInOut = 0;
    }


    public void WalkIn(Data.Character characterData)
    {
        storyPanel.WalkIn(characterData);
        dataPanel.WalkIn(characterData);
        skillPanel.WalkIn(characterData);
        outlookPanel.WalkIn(characterData);
    }
    public void WalkOut()
    {
        storyPanel.WalkOut();
        dataPanel.WalkOut();
        skillPanel.WalkOut();
        outlookPanel.WalkOut();
        trialPanel.WalkOut();
    }

    public float walkInOut
    {
        set
        {
            storyPanel.walkInOut = value;
            dataPanel.walkInOut = value;
            skillPanel.walkInOut = value;
            outlookPanel.walkInOut = value;
            trialPanel.walkInOut = value;
        }
    }

    public override void OnButtonTap(Button button)
    {
        base.OnButtonTap(button);

        outlookPanel.OnButtonTap(button);
    }
}
