/*
 * Provides a lazily loaded singleton that owns a probe TextMesh and a BoxCollider used by
 * WordWarp, and measures a Label's text size. GetWidth and GetHeight clone the label's main mesh,
 * reset the clone's scale and rotation, read its renderer bounds, then destroy the clone.
 */
using UnityEngine;

public class TextControl : iMono
{
    private static TextControl __instance = null;

    private static TextControl _instance
    {
        get
        {
            if (__instance == null)
            {
                __instance = PrefabLoader.Load<TextControl>(PrefabID.TextControl_Prefab);
            }

            return __instance;
        }
    }

    /// <summary>
    /// One WordWarp, and so one wrap cache, is created for the TextControl on first use.
    /// </summary>
    private WordWarp _wordWarp = null;
    private WordWarp wordWarp
    {
        get
        {
            if (_wordWarp == null)
            {
                _wordWarp = new WordWarp(this);
            }

            return _wordWarp;
        }
    }

    public TextMesh sizeTest_TM;
    public BoxCollider boxCollider;

    public static string GetWordWarppedText(Label label, string text)
    {
        return _instance.wordWarp.GetWordWarppedText(label, text);
    }

    public static float GetWidth(Label label)
    {
        TextMesh _tm = Instantiate(label.mainTextMesh.gameObject).GetComponent<TextMesh>();
        _tm.transform.localScale = Vector3.one;
        _tm.transform.localEulerAngles = Vector3.zero;

        // Dividing by lossyScale gives the size in unscaled units. A zero scale yields NaN or
        // infinity, which is returned as 0.
        var _width = _tm.GetComponent<Renderer>().bounds.size.x / _tm.transform.lossyScale.x;

        DestroyObject(_tm.gameObject);
        return float.IsNaN(_width) || float.IsInfinity(_width) ? 0 : _width; ;
    }

    public static float GetHeight(Label label)
    {
        TextMesh _tm = Instantiate(label.mainTextMesh.gameObject).GetComponent<TextMesh>();
        _tm.transform.localScale = Vector3.one;
        _tm.transform.localEulerAngles = Vector3.zero;

        var _height = _tm.GetComponent<Renderer>().bounds.size.y / _tm.transform.lossyScale.y;

        DestroyObject(_tm.gameObject);
        return float.IsNaN(_height) || float.IsInfinity(_height) ? 0 : _height;
    }
}
