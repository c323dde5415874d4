/*
 * Runs one on-screen keyboard session. Setup loads the manager from its prefab on first use, opens
 * the touch keyboard with the default text and stores three callbacks. Update then polls the
 * keyboard every frame and reports each changed text through onUpdate. On done or cancel it calls
 * onConfirm or onCancel and then destroys the object, which ends the session.
 */
using System;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private static InputManager __instance;
    private Action<string> onUpdate;
    private Action<string> onConfirm;
    private Action onCancel;

    private TouchScreenKeyboard touchScreenKeyboard;
    private string lastInputText = string.Empty;

    private string inputText = string.Empty;

    /// <summary>
    /// Once the object has been destroyed, Unity's null check on __instance is true, so the next
    /// access loads a fresh prefab instance with no parent.
    /// </summary>
    private static InputManager _instance
    {
        get
        {
            if (__instance == null)
            {
                __instance = PrefabLoader.Load<InputManager>(PrefabID.InputManager_Prefab, null);
            }
            return __instance;
        }
    }

    /// <summary>
    /// True only while a session object exists. Checking it never loads one.
    /// </summary>
    public static bool isEnabled { get { return __instance != null; } }

    /// <summary>
    /// Calling this while a session is open reuses the object: it replaces the callbacks and opens
    /// a new keyboard.
    /// </summary>
    public static void Setup(string defaultText, Action<string> onUpdate, Action<string> onConfirm, Action onCancel)
    {
        _instance._Setup(defaultText, onUpdate, onConfirm, onCancel);
    }

    /// <summary>
    /// Calls onCancel if one was given and destroys the object, ending the session.
    /// </summary>
    public static void Cancel()
    {
        if (__instance != null)
        {
            __instance._Cancel();
        }
    }

    void _Cancel()
    {
        if (onCancel != null)
        {
            onCancel();
        }
        DestroyObject(gameObject);
    }

    void _Setup(string defaultText, Action<string> onUpdate, Action<string> onConfirm, Action onCancel)
    {
        this.onUpdate = onUpdate;
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;

        // Both start at the default text, so onUpdate fires only after the user changes the text.
        this.lastInputText = defaultText;
        this.inputText = defaultText;
        touchScreenKeyboard = TouchScreenKeyboard.Open(defaultText, TouchScreenKeyboardType.Default, false, false);
    }

    void Update()
    {
        if (touchScreenKeyboard != null)
        {
            if (touchScreenKeyboard.active)
            {
                if (touchScreenKeyboard.text != inputText)
                {
                    inputText = touchScreenKeyboard.text;
                }
                if (lastInputText != inputText && onUpdate != null)
                {
                    onUpdate(this.inputText);
                    lastInputText = inputText;
                }
            }
            if (touchScreenKeyboard.done)
            {
                if (onConfirm != null)
                {
                    onConfirm(touchScreenKeyboard.text);
                }
                DestroyObject(gameObject);
            }
            if (touchScreenKeyboard.wasCanceled)
            {
                if (onCancel != null)
                {
                    onCancel();
                }
                DestroyObject(gameObject);
            }
        }
    }
}
