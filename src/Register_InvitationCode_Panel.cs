/*
 * Lets the user type an invitation code, then confirm or skip it. Tapping the input area eases the
 * joint to y = 230 and opens InputManager. Each edit is parsed into a GameSearchKey; its name is
 * shown in the label, and its key selects the button caption: a positive key shows confirm, and
 * anything else shows ignore. Confirming in the input eases the joint to y = 150 and then reports
 * currentSearchKey to the Setup callback. Tapping the button reports it immediately.
 */
using UnityEngine;

public class Register_InvitationCode_Panel : UIComponent
{
    /// <summary>
    /// Setup resets this to a zero key, so skipping without typing reports that key.
    /// </summary>
    public GameSearchKey currentSearchKey = new GameSearchKey(0);

    public Button inputArea_Button;
    public Transform joint_T;
    public Transform inputLabelContainer_T;
    public Transform confirmButtonContainer_T;
    GrowButton confirmButton;
    private Label _inputLabel;
    Label inputLabel
    {
        get
        {
            if (_inputLabel == null)
            {
                _inputLabel = Label.Create(inputLabelContainer_T);
                _inputLabel.SetTextAnchor(TextAnchor.MiddleLeft).SetSize(13).SetColor(new Color(0.3f, 0.3f, 0.3f));
            }
            return _inputLabel;
        }
    }


    System.Action<GameSearchKey> onComplete;

    public void Setup(System.Action<GameSearchKey> onComplete)
    {
        this.onComplete = onComplete;


        // The initial ignore caption matches the zero key set just below.
        confirmButton = GrowButton.Create(confirmButtonContainer_T)
            .SetText("@ui.register.invitation.ignore", new Color(0.3f, 0.2f, 0f), 10)
            .SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover")
            .SetSize(240, 100).SetAnchor(AnchorIds.MIDDLE_LEFT);

        confirmButton.Commit();
        inputLabel.drawOrder = 10;

        currentSearchKey = new GameSearchKey(0);
        inputLabel.SetText(currentSearchKey.name).Commit();
    }

    public override void OnButtonTap(Button button)
    {
        if (button == inputArea_Button)
        {
            TriggerInput();
        }
        else if(button == confirmButton)
        {
            OnComplete();
        }
    }

    void TriggerInput()
    {
        MoveUp(() =>
        {
            InputManager.Setup(inputLabel.text, (string name) =>
            {
                currentSearchKey = new GameSearchKey(name);
                // Only a positive key switches the caption to confirm; zero or negative keys keep
                // the ignore caption.
                if(currentSearchKey.key > 0)
                {
                    confirmButton.SetText("@ui.register.invitation.confirm").Commit();
                }
                else
                {
                    confirmButton.SetText("@ui.register.invitation.ignore").Commit();
                }
                inputLabel.SetText(currentSearchKey.name);
                inputLabel.Commit();
            },
            (string name) =>
            {
                MoveBack(()=>{ OnComplete(); });

            }, () =>
            {
                MoveBack(delegate{});
            });
        });
    }

    void MoveUp(System.Action onComplete)
    {
        // startY is captured once, so the ease runs from wherever the joint currently is, even
        // mid-animation; x is forced to 0. For example, from 150 the joint reaches 230 at offset
        // 1.
        float startY = joint_T.transform.localPosition.y;
        Common.iTweenChange(this.gameObject, 0.5f, (float offset) =>
        {
            joint_T.transform.localPosition = new Vector3(0, Easing.EaseOutCubic(startY, 230, offset), 0);
        }, ()=>{ onComplete(); });
    }
    void MoveBack(System.Action onComplete)
    {
        float startY = joint_T.transform.localPosition.y;
        Common.iTweenChange(this.gameObject, 0.2f, (float offset) =>
        {
            // The return target is a fixed 150, not the joint's position before MoveUp.
            joint_T.transform.localPosition = new Vector3(0, Easing.EaseOutCubic(startY, 150, offset), 0);
        }, ()=>{ onComplete(); });
    }

    void OnComplete()
    {
        onComplete(currentSearchKey);
    }
}
