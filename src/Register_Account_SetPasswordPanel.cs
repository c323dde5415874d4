/*
 * Lets the user enter an account password, with the same flow as the name panel. A tap on the
 * input area raises the joint and opens InputManager. Each edit updates the label, and an empty
 * edit brings back the password instruction without clearing inputString. Confirming lowers the
 * joint and then reports inputString to the Setup callback, while cancelling only lowers it.
 */
using UnityEngine;

public class Register_Account_SetPasswordPanel : UIComponent
{
    public Button inputArea_Button;

    public Transform joint_T;
    public float jointPositionTo;
    public Transform inputLabelContainer_T;
    private Label _inputLabel;
    /// <summary>
    /// The label is created lazily under inputLabelContainer_T on its first read.
    /// </summary>
    Label inputLabel
    {
        get
        {
            if (_inputLabel == null)
            {
                _inputLabel = Label.Create(inputLabelContainer_T);
                _inputLabel.SetTextAnchor(TextAnchor.MiddleLeft).SetSize(10).SetColor(new Color(0.3f, 0.3f, 0.3f));
            }
            return _inputLabel;
        }
    }


    public string inputString;

    System.Action<string> onComplete;

    public void Setup(System.Action<string> onComplete)
    {
        this.onComplete = onComplete;
        // Order 30 on the first sprite and draw order 31 on the label keep the typed text visible
        // above it.
        spritesCollection[0].GetComponent<Renderer>().sortingOrder = 30;

        SetupDefaultLabel();
        inputLabel.drawOrder = 31;
    }
    public void SetupDefaultLabel()
    {
        inputLabel.SetText("@ui.landing.account.passwordInstruction").SetColor(new Color(0.5f, 0.5f, 0.5f, 1)).Commit();
    }

    public override void OnButtonTap(Button button)
    {
        if (button == inputArea_Button)
        {
            TriggerInput();
        }
    }

    void TriggerInput()
    {
        MoveUp(() =>
        {
            InputManager.Setup(inputLabel.text, (string text) =>
            {
                // An empty result restores the prompt, but the previously accepted password
                // remains in inputString.
                if (text.Length > 0)
                {
                    inputString = text;
                    inputLabel.SetText(inputString).SetColor(new Color(0.3f, 0.3f, 0.3f, 1f)).Commit();
                }
                else
                {
                    SetupDefaultLabel();
                }
            },
            (string name) =>
            {
                // The callback fires after the 0.2 s return animation and receives inputString,
                // not the value passed to this lambda.
                MoveBack(()=>{ OnComplete(); });

            }, () =>
            {
                MoveBack(delegate{});
            });
        });
    }

    void MoveUp(System.Action onComplete)
    {
        Common.iTweenChange(this.gameObject, 0.5f, (float offset) =>
        {
            // The joint rises from y = 0 to jointPositionTo in 0.5 s with cubic ease-out; the 0.2
            // s MoveBack reverses it.
            joint_T.transform.localPosition = new Vector3(joint_T.transform.localPosition.x, Easing.EaseOutCubic(0, jointPositionTo, offset), 0);
        }, ()=>{ onComplete(); });
    }
    void MoveBack(System.Action onComplete)
    {
        Common.iTweenChange(this.gameObject, 0.2f, (float offset) =>
        {
            joint_T.transform.localPosition = new Vector3(joint_T.transform.localPosition.x, Easing.EaseOutCubic(jointPositionTo, 0, offset), 0);
        }, ()=>{ onComplete(); });
    }

    void OnComplete()
    {
        onComplete(inputString);
    }
}
