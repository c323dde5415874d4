/*
 * Base for debugger screens: it holds the shared Debugger and reads its skin styles and layout.
 * Dismiss forwards to a child screen when one is set, and otherwise destroys this object.
 */
using UnityEngine;

public class DebuggerInterface : MonoBehaviour {
    protected Debugger debugger;

    protected DebuggerInterface childenInterface;

    protected GUIStyle GetStyle(string name) {
        return debugger.skin.GetStyle(name);
    }

    protected DebuggerLayout GetLayout() {
        return debugger.layout;
    }

    public void Dismiss() {
        if (childenInterface != null) {
            childenInterface.Dismiss();
        } else {
            DestroyObject(this.gameObject);
        }
    }

    protected void DrawBackground() {
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GetStyle("background"));
    }
}
