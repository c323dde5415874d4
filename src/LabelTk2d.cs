/*
 * Wraps a 2D Toolkit tk2dTextMesh on the same GameObject in the chainable setter style of Label.
 * Text is held in a field until Commit, while scale, anchor and color are written to the mesh at
 * once. Commit pushes the text, sizes maxChars to it and rebuilds the mesh. Width and height come
 * from this object's Renderer bounds, so they follow the last rebuilt mesh.
 */
using UnityEngine;

public class LabelTk2d : iMono
{
    private tk2dTextMesh _tk2dTextMesh;
    private string _text = "";

    public static LabelTk2d Create(Transform parent)
    {
        return PrefabLoader.Load<LabelTk2d>(PrefabID.LabelTk2d_Prefab, parent);
    }

    public float height
    {
        get
        {
            return GetComponent<Renderer>().bounds.size.y;
        }
    }

    public float width
    {
        get
        {
            return GetComponent<Renderer>().bounds.size.x;
        }
    }

    /// <summary>
    /// Looked up with GetComponent on first use and kept afterwards.
    /// </summary>
    public tk2dTextMesh tk2dTextMesh
    {
        get
        {
            if (_tk2dTextMesh == null)
            {
                this._tk2dTextMesh = this.gameObject.GetComponent<tk2dTextMesh>();
            }
            return _tk2dTextMesh;
        }
    }

    public string text
    {
        get
        {
            return this._text;
        }
    }

    public LabelTk2d SetText(string text)
    {
        if (text.StartsWith("@") && text.Length > 1)
        {
            text = Translate.T(text.Substring(1));
        }
        _text = text;
        return this;
    }

    public float scale
    {
        get
        {
            return this.tk2dTextMesh.scale.x;
        }
    }

    /// <summary>
    /// Sets x, y and z to the same value; the scale getter reads back only x.
    /// </summary>
    public LabelTk2d SetScale(float scale)
    {
        this.tk2dTextMesh.scale = new Vector3(scale, scale, scale);
        return this;
    }

    public TextAnchor anchor
    {
        get
        {
            return this.tk2dTextMesh.anchor;
        }
    }

    public LabelTk2d SetTextAnchor(TextAnchor textAnchor)
    {
        this.tk2dTextMesh.anchor = textAnchor;
        return this;
    }

    public Color color
    {
        get
        {
            return this.tk2dTextMesh.color;
        }
    }

    public LabelTk2d SetColor(Color color)
    {
        this.tk2dTextMesh.color = color;
        return this;
    }

    public LabelTk2d SetColor(int r, int g, int b, int a = 255)
    {
        float _r = ((float)r) / 255;
        float _g = ((float)g) / 255;
        float _b = ((float)b) / 255;
        float _a = ((float)a) / 255;
        return SetColor(new Color(_r, _g, _b, _a));
    }

    public void Commit()
    {
        this.tk2dTextMesh.text = text;
        // maxChars is set to the text length so the whole string fits, for example 12 for a
        // 12-character text.
        this.tk2dTextMesh.maxChars = text.Length;
        this.tk2dTextMesh.Commit();
    }
}
