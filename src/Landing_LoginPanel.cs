/*
 * Panel with two login buttons whose labels are built in code; it stays inactive until shown. Show
 * turns each button about the Y axis from -90 to 0 degrees while fading its background from
 * transparent to opaque. The Facebook button takes 0.5 and the normal one 0.7. Dismiss runs the
 * reverse, taking 0.5 and 0.3. Both use Common.iTweenChange on the panel's gameObject, with the
 * per-frame offset treated as running from 0 to 1.
 */
using System;
using UnityEngine;

public class Landing_LoginPanel : UIComponent
{
    /// <summary>
    /// view of Facebook 登錄按鈕的背景
    /// </summary>
    public tk2dSlicedSprite facebookLogin_Sprite;
    /// <summary>
    /// view of 一般登錄按鈕的背景
    /// </summary>
    public tk2dSlicedSprite normalLogin_Sprite;
    /// <summary>
    /// control of Facebook 登錄按鈕
    /// </summary>
    public Button facebookLogin_Btn;
    /// <summary>
    /// control of 一般登錄按鈕
    /// </summary>
    public Button normalLogin_Btn;
    /// <summary>
    /// Facebook 登錄按鈕的Label位置
    /// </summary>
    public Transform facebookTextContainer_T;
    /// <summary>
    /// 一般登錄按鈕的Label位置
    /// </summary>
    public Transform normalTextContainer_T;

    /// <summary>
    /// Labels are created once here, and the panel then deactivates itself so it stays hidden until
    /// Show.
    /// </summary>
    void Awake() 
    {
        var facebookTextLabel = AddLabel(facebookTextContainer_T);
        facebookTextLabel
            .SetText("Login With Facebook")
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetSize(10f)
            .SetColor(255, 255, 255, 255)
            .Commit();
        var normalTextLabel = AddLabel(normalTextContainer_T);
        normalTextLabel
            .SetText("Guest Login. No game data recovery")
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetSize(7f)
            .SetColor(255, 255, 255, 255)
            .Commit();

        SetActive(false);
    }

    /// <summary>
    /// Shows the Login Panel
    /// Drop down showing 2 login buttons
    /// </summary>
    /// <param name="onComplete"></param>
    public void Show(Action onComplete) 
    {
        // Resets depth, angle (the ease at offset 0) and background alpha, so a Show after Dismiss
        // starts from the hidden pose and not where the last tween left off.
        facebookLogin_Btn.localZ = 0f;
        normalLogin_Btn.localZ = 0f;

        facebookLogin_Btn.transform.localEulerAngles = new Vector3(0f, Easing.EaseOutBack(-90f, 0f, 0f), 0f);
        normalLogin_Btn.transform.localEulerAngles = new Vector3(0f, Easing.EaseOutBack(-90f, 0f, 0f), 0f);
        facebookLogin_Sprite.color = new Color(facebookLogin_Sprite.color.r, facebookLogin_Sprite.color.g, facebookLogin_Sprite.color.b, 0f);
        normalLogin_Sprite.color = new Color(normalLogin_Sprite.color.r, normalLogin_Sprite.color.g, normalLogin_Sprite.color.b, 0f);

        // Activated only after the hidden pose is set, so the buttons never flash in their final
        // pose.
        SetActive(true);

        Common.iTweenChange(gameObject, 0.5f, (offset) => {
            facebookLogin_Btn.transform.localScale = Vector3.one;
            facebookLogin_Btn.transform.localEulerAngles = new Vector3(0f, Easing.EaseOutBack(-90f, 0f, offset), 0f);
            facebookLogin_Sprite.color = new Color(facebookLogin_Sprite.color.r, facebookLogin_Sprite.color.g, facebookLogin_Sprite.color.b, offset);
        }, () => { });

        // onComplete hangs on this 0.7 tween because it is the longer one, so both buttons are in
        // place when it runs.
        Common.iTweenChange(gameObject, 0.7f, (offset) => {
            normalLogin_Btn.transform.localScale = Vector3.one;
            normalLogin_Btn.transform.localEulerAngles = new Vector3(0f, Easing.EaseOutBack(-90f, 0f, offset), 0f);
            normalLogin_Sprite.color = new Color(normalLogin_Sprite.color.r, normalLogin_Sprite.color.g, normalLogin_Sprite.color.b, offset);
        }, () => { onComplete(); });
    }

    /// <summary>
    /// Dismisses the Login Panel
    /// Drop up to cover the 2 login buttons from view
    /// </summary>
    /// <param name="onComplete"></param>
    public void Dismiss(Action onComplete)
    {
        // Completion sits on the 0.5 Facebook tween. The normal button's 0.3 tween ends before it,
        // so SetActive(false) does not cut it short.
        Common.iTweenChange(gameObject, 0.5f, (offset) => {
            facebookLogin_Btn.transform.localEulerAngles = new Vector3(0f, Easing.EaseInBack(0f, -90f, offset), 0f);
            facebookLogin_Sprite.color = new Color(facebookLogin_Sprite.color.r, facebookLogin_Sprite.color.g, facebookLogin_Sprite.color.b, 1f - offset);
        }, () => {
            SetActive(false);
            onComplete();
        });

        Common.iTweenChange(gameObject, 0.3f, (offset) => {
            normalLogin_Btn.transform.localEulerAngles = new Vector3(0f, Easing.EaseInBack(0f, -90f, offset), 0f);
            normalLogin_Sprite.color = new Color(normalLogin_Sprite.color.r, normalLogin_Sprite.color.g, normalLogin_Sprite.color.b, 1f - offset);
        }, () => { });
    }
}
