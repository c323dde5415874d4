/*
 * Draws one text label from several Unity TextMesh layers: a main mesh, an optional drop shadow
 * and four border copies stacked behind it. The Set methods only store values in fields and return
 * the label for chaining. Nothing changes on screen until Commit copies size and shader to the
 * main mesh, wraps the text through TextControl when word wrap is on, and lets ApplyText write
 * colored strings and offsets to every layer. The alpha setter is the one member that calls Commit
 * by itself. Width and height are measured from a copy of the main mesh, so they reflect the last
 * Commit, not pending settings.
 */
using UnityEngine;

public class Label : iMono
{
    public Shader customShader;

    public TextMesh mainTextMesh;                         // 글씨색만 바꾼다.
    public TextMesh[] borderTextMeshs;
    public TextMesh shadowTextMesh;

    /// <summary>
    /// Character size for all layers. It stays 0 until SetSize is called, and Commit copies it to
    /// each mesh, so a label committed without SetSize gets character size 0.
    /// </summary>
    private float _size = 0f;
    private string _text = "";

    private Color borderColor = new Color(0, 0, 0, 1);
    private bool _isEnableBorder = false;
    /// <summary>
    /// The shadow is drawn only while shadowColorString is non-empty, so a new label has no shadow
    /// until SetShadow is called.
    /// </summary>
    private AnchorIds shadowAnchorId = AnchorIds.BOTTOM_RIGHT;
    private string shadowColorString = "";
    /// <summary>
    /// Once SetWordWarp sets this to true, no method here sets it back to false.
    /// </summary>
    private bool _isWordWarp = false;
    private float _wordWarpWidth = 0f;
    private Color textColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// Scales only the alpha channel of textColor when alphaModifedColor is built.
    /// </summary>
    private float _alpha = 1;
    private bool _isBold = false;

    public static Label Create(Transform parent)
    {
        return PrefabLoader.Load<Label>(PrefabID.Label_Prefab, parent);
    }

    public float height
    {
        get
        {
            return TextControl.GetHeight(this);
        }
    }

    public float width
    {
        get
        {
            return TextControl.GetWidth(this);
        }
    }

    /// <summary>
    /// Unlike the other setters, assigning alpha redraws at once by calling Commit. The getter is
    /// private and only feeds alphaModifedColor.
    /// </summary>
    public float alpha
    {
        private get
        {
            return _alpha;
        }
        set
        {
            _alpha = value;
            Commit();
        }
    }

    public string text
    {
        get
        {
            return this._text;
        }
    }

    /// <summary>
    /// Strips one leading '@', translates with the replacement pairs through Translate.T, and
    /// passes the result to the one-argument overload. That overload translates again only if the
    /// result itself starts with '@'. A call with just a string binds to the one-argument overload,
    /// not this one.
    /// </summary>
    public Label SetText(string text, params object[] replacements)
    {
        if (text.StartsWith("@") && text.Length > 1)
        {
            text = text.Substring(1);
        }
        return SetText(Translate.T(text, replacements));
    }

    public Label SetText(string text)
    {
        // A null text is stored as an empty string instead of throwing.
        if (text == null)
        {
            _text = "";
        }
        else
        {
            if (text.StartsWith("@") && text.Length > 1)
            {
                text = Translate.T(text.Substring(1));
            }
            _text = text;
        }
        return this;
    }

    public float size
    {
        get
        {
            return this._size;
        }
    }

    public Label SetSize(float size)
    {
        this._size = (float)size;
        return this;
    }

    public Label SetPosition(Vector2 vect2)
    {
        transform.localPosition = new Vector3(vect2.x, vect2.y, 0);
        return this;
    }

    public Label SetPosition(float x, float y)
    {
        return SetPosition(new Vector2(x, y));
    }

    public Label SetBorder(bool isEnable, Color borderColor)
    {
        _isEnableBorder = isEnable;
        this.borderColor = borderColor;
        return this;
    }

    public Label SetBorder(bool isEnable, string hexColor)
    {
        return SetBorder(isEnable, Common.HexToColor(hexColor));
    }

    /// <summary>
    /// Turns the border on or off and always resets its color to opaque black.
    /// </summary>
    public Label SetBorder(bool isEnable = true)
    {
        _isEnableBorder = isEnable;
        borderColor = new Color(0, 0, 0, 1);
        return this;
    }

    /// <summary>
    /// Applies one sorting layer to all six renderers, so borderTextMeshs must hold at least four
    /// entries, indices 0 to 3.
    /// </summary>
    public int drawOrderLayer
    {
        set
        {
            mainTextMesh.GetComponent<Renderer>().sortingLayerID = value;
            shadowTextMesh.GetComponent<Renderer>().sortingLayerID = value;
            borderTextMeshs[0].GetComponent<Renderer>().sortingLayerID = value;
            borderTextMeshs[1].GetComponent<Renderer>().sortingLayerID = value;
            borderTextMeshs[2].GetComponent<Renderer>().sortingLayerID = value;
            borderTextMeshs[3].GetComponent<Renderer>().sortingLayerID = value;
        }

        get
        {
            return mainTextMesh.GetComponent<Renderer>().sortingLayerID;
        }
    }

    /// <summary>
    /// Stacks the layers from one base value: the shadow at the base, the four borders one above,
    /// the main text five above. With 51 the shadow gets 51, the borders 52 and the main text 56.
    /// The getter reads the shadow, so it returns the base that was last set.
    /// </summary>
    public int drawOrder
    {
        set
        {
            shadowTextMesh.GetComponent<Renderer>().sortingOrder = value + 0;
            borderTextMeshs[0].GetComponent<Renderer>().sortingOrder = value + 1;
            borderTextMeshs[1].GetComponent<Renderer>().sortingOrder = value + 1;
            borderTextMeshs[2].GetComponent<Renderer>().sortingOrder = value + 1;
            borderTextMeshs[3].GetComponent<Renderer>().sortingOrder = value + 1;
            mainTextMesh.GetComponent<Renderer>().sortingOrder = value + 5;
        }

        get
        {
            return shadowTextMesh.GetComponent<Renderer>().sortingOrder;
        }
    }

    public TextAnchor anchor
    {
        get
        {
            return mainTextMesh.anchor;
        }
    }

    public Label SetTextAnchor(TextAnchor textAnchor)
    {
        borderTextMeshs[0].anchor = textAnchor;
        borderTextMeshs[1].anchor = textAnchor;
        borderTextMeshs[2].anchor = textAnchor;
        borderTextMeshs[3].anchor = textAnchor;
        mainTextMesh.anchor = textAnchor;
        shadowTextMesh.anchor = textAnchor;

        return this;
    }

    public bool isWordWarp
    {
        get
        {
            return this._isWordWarp;
        }
    }

    public float wordWarpWidth
    {
        get
        {
            return this._wordWarpWidth;
        }
    }

    public Label SetWordWarp(float wordWarpWidth)
    {
        this._wordWarpWidth = wordWarpWidth;
        this._isWordWarp = true;
        return this;
    }

    /// <summary>
    /// The shadow color is kept as a string from Common.Int2ColorString and is later used directly
    /// as the color of a color tag.
    /// </summary>
    public Label SetShadow(AnchorIds anchorIds, int r, int g, int b, int a = 255)
    {
        shadowAnchorId = anchorIds;
        shadowColorString = Common.Int2ColorString(r, g, b, a);
        return this;
    }

    public Label SetShadow(AnchorIds anchorIds = AnchorIds.BOTTOM_RIGHT)
    {
        shadowAnchorId = anchorIds;
        shadowColorString = Common.Int2ColorString(0, 0, 0, 255);
        return this;
    }

    /// <summary>
    /// Text color with only its alpha scaled: textColor (r, g, b, 0.8) with alpha 0.5 gives (r, g,
    /// b, 0.4).
    /// </summary>
    Color alphaModifedColor
    {
        get
        {
            return textColor * new Color(1, 1, 1, alpha);
        }
    }

    public Label SetColor(Color color)
    {
        this.textColor = color;
        return this;
    }

    /// <summary>
    /// Maps 0 to 255 channels to 0 to 1 floats, so 128 becomes about 0.502.
    /// </summary>
    public Label SetColor(int r, int g, int b, int a = 255)
    {
        float _r = ((float)r) / 255;
        float _g = ((float)g) / 255;
        float _b = ((float)b) / 255;
        float _a = ((float)a) / 255;
        return SetColor(new Color(_r, _g, _b, _a));
    }

    public Label SetColor(string hexColor)
    {
        return SetColor(Common.HexToColor(hexColor));
    }

    public bool isBold
    {
        get
        {
            return _isBold;
        }
    }

    public Label SetBold(bool isBold = true)
    {
        this._isBold = isBold;
        return this;
    }

    /// <summary>
    /// The layer enum is cast to int and used directly as the sorting layer ID.
    /// </summary>
    public Label SetDrawOrder(int drawOrder, DrawLayerIds layer = DrawLayerIds.DEFAULT)
    {
        this.drawOrder = drawOrder;
        drawOrderLayer = ((int)layer);
        return this;
    }

    //복잡계산일 경우 사용.
    public Label Commit()
    {
        // Assigning the shader through sharedMaterial changes the material that any other renderer
        // using it shares, not a copy for this label.
        mainTextMesh.GetComponent<Renderer>().sharedMaterial.shader = customShader;
        mainTextMesh.characterSize = _size;
        // Reassigns the base value read back from the shadow renderer, which reapplies the +1 and
        // +5 offsets to the borders and the main text.
        drawOrder = drawOrder;

        if (isWordWarp)
        {
            // Wrapped text gets a color tag here, and ApplyText then adds a second one. The shadow
            // and border copies pass the text through Common.RemoveColorTag before adding their
            // own color.
            ApplyText(Common.AddColorTag(TextControl.GetWordWarppedText(this, this._text), Common.Color2Hex((Color32)alphaModifedColor)));
        }
        else
        {
            ApplyText(this._text);
        }

        return this;
    }

    /// <summary>
    /// Writes the committed text into every layer. Commit sets the size on the main mesh before
    /// calling it; the shadow and border sizes are set in here.
    /// </summary>
    void ApplyText(string text)
    {
        mainTextMesh.text = Common.AddColorTag(text, Common.Color2Hex((Color32)alphaModifedColor));

        //그림자 처리
        if (string.IsNullOrEmpty(shadowColorString))
        {
            shadowTextMesh.text = "";
        }
        else
        {
            shadowTextMesh.text = Common.AddColorTag(Common.RemoveColorTag(text), shadowColorString);
            shadowTextMesh.characterSize = _size;

            var _v3 = Vector3.zero;
            // The shadow offset is a fifth of the size in each direction it points. Size 1 gives
            // 0.2, so BOTTOM_RIGHT puts the shadow at (0.2, -0.2, 1). Any other anchor value
            // leaves it at (0, 0, 0).
            var _p = size / 5;

            switch (shadowAnchorId)
            {
                case AnchorIds.TOP_LEFT:
                    _v3 = new Vector3(-_p, _p, 1);
                    break;
                case AnchorIds.TOP_CENTER:
                    _v3 = new Vector3(0, _p, 1);
                    break;
                case AnchorIds.TOP_RIGHT:
                    _v3 = new Vector3(_p, _p, 1);
                    break;
                case AnchorIds.MIDDLE_LEFT:
                    _v3 = new Vector3(-_p, 0, 1);
                    break;
                case AnchorIds.MIDDLE_CENTER:
                    _v3 = new Vector3(0, 0, 1);
                    break;
                case AnchorIds.MIDDLE_RIGHT:
                    _v3 = new Vector3(_p, 0, 1);
                    break;
                case AnchorIds.BOTTOM_LEFT:
                    _v3 = new Vector3(-_p, -_p, 1);
                    break;
                case AnchorIds.BOTTOM_CENTER:
                    _v3 = new Vector3(0, -_p, 1);
                    break;
                case AnchorIds.BOTTOM_RIGHT:
                    _v3 = new Vector3(_p, -_p, 1);
                    break;
                default:
                    break;
            }

            shadowTextMesh.transform.localPosition = _v3;
        }

        //보더 처리
        if (_isEnableBorder)
        {
            // Border alpha follows the text's effective alpha and is written back to the field, so
            // a faded label also fades its border.
            borderColor = new Color(borderColor.r, borderColor.g, borderColor.b, alphaModifedColor.a);

            borderTextMeshs[0].text = Common.AddColorTag(Common.RemoveColorTag(text), Common.Color2Hex((Color32)borderColor));
            borderTextMeshs[1].text = Common.AddColorTag(Common.RemoveColorTag(text), Common.Color2Hex((Color32)borderColor));
            borderTextMeshs[2].text = Common.AddColorTag(Common.RemoveColorTag(text), Common.Color2Hex((Color32)borderColor));
            borderTextMeshs[3].text = Common.AddColorTag(Common.RemoveColorTag(text), Common.Color2Hex((Color32)borderColor));
            // The border copies sit at fixed offsets of 1.2 local units (up, up-right, down and
            // down-left), whatever the size.
            borderTextMeshs[0].transform.localPosition = new Vector3(0, 1.2f, 0);
            borderTextMeshs[1].transform.localPosition = new Vector3(1.2f, 1.2f, 0);
            borderTextMeshs[2].transform.localPosition = new Vector3(0, -1.2f, 0);
            borderTextMeshs[3].transform.localPosition = new Vector3(-1.2f, -1.2f, 0);
        }
        else
        {
            borderTextMeshs[0].text = "";
            borderTextMeshs[1].text = "";
            borderTextMeshs[2].text = "";
            borderTextMeshs[3].text = "";
        }

        // Border sizes are updated whether or not the border is on.
        borderTextMeshs[0].characterSize = _size;
        borderTextMeshs[1].characterSize = _size;
        borderTextMeshs[2].characterSize = _size;
        borderTextMeshs[3].characterSize = _size;
    }
}
