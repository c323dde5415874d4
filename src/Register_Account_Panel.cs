/*
 * Collects an account name and password from its two child panels. Setup gives each child a
 * callback that stores its result in accName or accPwd. OnButtonTap forwards every tap to both
 * children and then to the base class.
 */
using UnityEngine;

public class Register_Account_Panel : UIComponent
{
    public Register_Account_SetNamePanel setNamePanel;
    public Register_Account_SetPasswordPanel setPasswordPanel;

    public string accName;

    public string accPwd;

    public void Setup()
    {
        setNamePanel.Setup((string name) =>
        {
            accName = name;
        });
        setPasswordPanel.Setup((string pwd) =>
        {
            accPwd = pwd;
        });

    }
    void NameConfirm(string name)
    { }
    public override void OnButtonTap(Button button)
    {
        setNamePanel.OnButtonTap(button);
        setPasswordPanel.OnButtonTap(button);
        base.OnButtonTap(button);
    }
}
