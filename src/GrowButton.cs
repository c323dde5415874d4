/*
 * Builds a chainable text button with a sliced background, an optional hover overlay that fades in
 * and out, and an optional icon. Create loads the prefab and runs Init, which builds the title
 * label once and resets every setting to its default. The Set methods only store values and return
 * the button, and nothing on screen changes until Commit pushes them into the label, sprites,
 * collider and anchor joint. The hover and leave handlers, wired in Init, stop any running tween
 * on the game object before they start a new alpha fade.
 */
using UnityEngine;
using System;

public class GrowButton : Button
{
	/// <summary>
	/// Base sorting order. Commit stacks the background at +1, the hover overlay at +2, and the
	/// icon and label at +3.
	/// </summary>
	private int drawOrder = 1;

	private string backgroundSpriteName = String.Empty;
	private string backgroundHoverSpriteName = String.Empty;

	/// <summary>
	/// Content size before padding. Commit makes the background 20 units wider and taller than
	/// this, and sizes the collider to exactly this size.
	/// </summary>
	private float width;
	private float height;

	private DrawLayerIds drawLayer;

	private string title = String.Empty;
	private float titleSize = 10f;
	private Color titleColor = new Color (1f, 1f, 1f, 1f);
	private bool titleBold = true;

	private string iconSpriteName = String.Empty;
	private float iconScale = 1f;
	private AnchorIds anchorIds;

	/// <summary>
	/// Horizontal space reserved at the button's left for the icon. The icon is centred within this
	/// space, and unless isCenterIgnoreIcon is set, the title is centred in the remaining width.
	/// </summary>
	private float iconWidth = 0f;

	/// <summary>
	/// When true, the title stays centred on the whole button even when an icon is shown.
	/// </summary>
	private bool isCenterIgnoreIcon;

	private bool haveIcon
	{
		get
		{
			return !String.IsNullOrEmpty (this.iconSpriteName);
		}
	}

	private bool haveHover
	{
		get
		{
			return !String.IsNullOrEmpty (this.backgroundHoverSpriteName);
		}
	}


	private float _alpha = 1f;

	/// <summary>
	/// When true, Commit replaces width with the label's measured width plus 20, so the button
	/// grows to fit its text.
	/// </summary>
	private bool isWarpWidth;

	/// <summary>
	/// The setter applies at once, without Commit. The icon keeps the title tint, the background
	/// stays white, and only the alpha changes. Commit also reuses the stored value when it
	/// recolours the label.
	/// </summary>
	public float alpha
	{
		get
		{
			return this._alpha;
		}
		set
		{
			this._alpha = value;
			this.iconSprite.color = this.titleColor * new Color (1f, 1f, 1f, value);
			this.backgroundSprite.color = new Color(1f, 1f, 1f, value);
			if (this.titleLabel != null)
			{
				this.titleLabel.SetColor (titleColor * new Color (1f, 1f, 1f, value)).Commit ();
			}
		}
	}

	/// <summary>
	/// Write-only tint. It is multiplied onto the title colour for the icon and label, and onto
	/// white for the background. The stored alpha is not updated.
	/// </summary>
	public Color color
	{
		set
		{
			this.iconSprite.color = this.titleColor * value;
			this.backgroundSprite.color = new Color(1f, 1f, 1f, 1f) * value;
			if (this.titleLabel != null)
			{
				this.titleLabel.SetColor (titleColor * value).Commit ();
			}
		}
	}

	/// <summary>
	/// Init runs right after loading, so the returned button holds default settings and still needs
	/// the Set calls and Commit before it shows anything meaningful.
	/// </summary>
	public static GrowButton Create(Transform parent)
	{
		GrowButton prefab = PrefabLoader.Load<GrowButton> (PrefabID.GrowButton_Prefab, parent);

		prefab.Init ();

		return prefab;
	}

	public Transform mainJoint_T;
	public tk2dSlicedSprite backgroundSprite;
	public tk2dSlicedSprite backgroundHoverSprite;
	public tk2dSprite iconSprite;

	public Transform titleLabelContainer_T;
	private Label titleLabel;

	private void Init()
	{
		// The label is created only once per instance. Later Init calls keep it and only reset the
		// stored values.
		if (this.titleLabel == null)
		{
			this.titleLabel = Label.Create (this.titleLabelContainer_T).SetSize( this.titleSize).SetTextAnchor (TextAnchor.MiddleCenter).SetBold (true);
		}

		this.backgroundSpriteName = "GrowButton_Yellow";
		this.backgroundHoverSpriteName = "GrowButton_YellowHover";

		this.iconSpriteName = String.Empty;
		this.iconScale = 1f;
		this.iconWidth = 0f;

		this.width = 0f;
		this.height = 0f;

		this.drawOrder = 1;
		this.drawLayer = DrawLayerIds.DEFAULT;

		this.anchorIds = AnchorIds.TOP_LEFT;

		this.title = String.Empty;
		this.titleSize = 10f;
		this.titleColor = new Color(0.3f, 0.2f, 0f);
		this.titleBold = true;

		// Assigns this button's fade handlers to the inherited hover and leave hooks.
		this.onHover = this.OnButtonHover;
		this.onLeave = this.OnButtonLeave;

		this.isCenterIgnoreIcon = false;

		// Going through the property rather than the field also recolours the sprites and label
		// immediately.
		this.alpha = 1f;

		// Halts any fade still running from an earlier hover so it cannot overwrite the reset
		// colours.
		iTween.Stop (this.gameObject);
	}

	/// <summary>
	/// Like every setter here except SetPosition, this only stores the value; Commit must be called
	/// to show it.
	/// </summary>
	public GrowButton SetText (string title)
	{
		this.title = title;

		return this;
	}

	public GrowButton SetText(string title, float size)
	{
		this.SetText (title);
		this.SetTextSize (size);

		return this;
	}

	public GrowButton SetText(string title, Color color)
	{
		this.SetText (title);
		this.SetTextColor (color);

		return this;
	}

	public GrowButton SetText(string title, Color color, float size)
	{
		this.SetText (title);
		this.SetTextSize (size);
		this.SetTextColor (color);

		return this;
	}

	public GrowButton SetWarpWidth(bool isWarpWidth)
	{
		this.isWarpWidth = isWarpWidth;

		return this;
	}

	public GrowButton SetTextSize (float size)
	{
		this.titleSize = size;

		return this;
	}

	public GrowButton SetTextColor(Color color)
	{
		this.titleColor = color;

		return this;
	}

	public GrowButton SetTitleBold(bool isBold)
	{
		this.titleBold = isBold;

		return this;
	}

	public GrowButton SetSize(float x, float y)
	{
		return this.SetSize (new Vector2 (x, y));
	}

	public GrowButton SetSize (Vector2 size)
	{
		this.width = size.x;
		this.height = size.y;

		return this;
	}

	public GrowButton SetCenterIgnoreIcon(bool isCenterIgnoreIcon)
	{
		this.isCenterIgnoreIcon = isCenterIgnoreIcon;

		return this;
	}

	/// <summary>
	/// An empty hover name, which is the default, makes Commit disable the hover overlay and turns
	/// both hover fades into no-ops.
	/// </summary>
	public GrowButton SetBackgroundSprite(string normalSprite, string hoverSprite = "")
	{
		this.backgroundSpriteName = normalSprite;
		this.backgroundHoverSpriteName = hoverSprite;

		return this;
	}

	/// <summary>
	/// width is the space reserved for the icon, not the sprite's own size. scale is applied
	/// uniformly on all three axes.
	/// </summary>
	public GrowButton SetIcon(string iconSpriteName, float width, float scale = 1f)
	{
		this.iconSpriteName = iconSpriteName;
		this.iconScale = scale;

		this.iconWidth = width;

		return this;
	}

	public GrowButton SetDrawOrder (int drawOrder, DrawLayerIds layer = DrawLayerIds.DEFAULT)
	{
		this.drawOrder = drawOrder;
		this.drawLayer = layer;

		return this;
	}

	public GrowButton SetAnchor (AnchorIds anchorIds)
	{
		this.anchorIds = anchorIds;

		return this;
	}

	/// <summary>
	/// Writes the local position directly, so it takes effect without Commit. z is always set to 0.
	/// </summary>
	public GrowButton SetPosition (Vector2 vect2)
	{
		this.transform.localPosition = new Vector3 (vect2.x, vect2.y, 0);

		return this;
	}

	public GrowButton SetPosition (float x, float y)
	{
		return this.SetPosition (new Vector2 (x, y));
	}

	/// <summary>
	/// Applies the stored settings in order. The label goes first because width wrapping needs its
	/// measured width before the background and collider are sized. Then come the background, the
	/// hover overlay, the icon and title placement, the collider, and finally the anchor offset.
	/// For example, width 100 and height 40 give a 120 by 60 background and a 100 by 40 collider.
	/// </summary>
	public GrowButton Commit ()
	{
		this.titleLabel.SetText (this.title).SetDrawOrder (this.drawOrder + 3, this.drawLayer).SetColor (this.titleColor * new Color(1f, 1f, 1f, this.alpha)).SetBold (this.titleBold).SetSize (this.titleSize).Commit ();

		if (this.isWarpWidth)
		{
			this.width = this.titleLabel.width + 20f;
		}

		this.backgroundSprite.SetSprite (this.backgroundSpriteName);
		this.backgroundSprite.dimensions = new Vector2 (this.width + 20f, this.height + 20f);
		this.backgroundSprite.SetBorder (0.5f, 0.5f, 0.5f, 0.5f);
		this.backgroundSprite.SortingOrder = this.drawOrder + 1;
		this.backgroundSprite.GetComponent<Renderer> ().sortingLayerID = (int)this.drawLayer;

		if (this.haveHover)
		{
			this.backgroundHoverSprite.gameObject.SetActive (true);
			this.backgroundHoverSprite.SetSprite (this.backgroundHoverSpriteName);
			this.backgroundHoverSprite.dimensions = new Vector2 (this.width + 20, this.height + 20);
			this.backgroundHoverSprite.SetBorder (0.5f, 0.5f, 0.5f, 0.5f);
			this.backgroundHoverSprite.SortingOrder = this.drawOrder + 2;
			this.backgroundHoverSprite.GetComponent<Renderer> ().sortingLayerID = (int)this.drawLayer;
			// The overlay starts fully transparent, and OnButtonHover fades it in.
			this.backgroundHoverSprite.color = new Color (1f, 1f, 1f, 0f);
		}
		else
		{
			this.backgroundHoverSprite.gameObject.SetActive (false);
		}
		
		if (this.haveIcon)
		{
			this.iconSprite.GetComponent<Renderer> ().enabled = true;
			this.iconSprite.SetSprite (this.iconSpriteName);
			this.iconSprite.scale = new Vector3(this.iconScale, this.iconScale, this.iconScale);
			this.iconSprite.SortingOrder = this.drawOrder + 3;
			this.iconSprite.GetComponent<Renderer> ().sortingLayerID = (int)this.drawLayer;
			// Content extends downward from the joint, so vertical centres sit at -height/2.
			this.iconSprite.transform.localPosition = new Vector3 (this.iconWidth / 2f, -this.height / 2f, 0);
			this.iconSprite.color = this.titleColor;

			if (this.isCenterIgnoreIcon)
			{
				this.titleLabel.transform.localPosition = new Vector3 (this.width / 2f, -this.height / 2f, 0);
			}
			else
			{
				// Centres the title in the space to the right of the icon. With width 100 and
				// iconWidth 30, x = 35 + 30 = 65 instead of 50.
				this.titleLabel.transform.localPosition = new Vector3 ((this.width - this.iconWidth) / 2f + this.iconWidth, -this.height / 2f, 0);
			}
		}
		else
		{
			this.iconSprite.GetComponent<Renderer> ().enabled = false;

			this.titleLabel.transform.localPosition = new Vector3 (this.width / 2f, -this.height / 2f, 0);

		}
		this.boxCollider.size = new Vector3 (this.width, this.height, 0f);

		// Shifts the joint holding the visuals so the chosen anchor point sits on this transform's
		// origin, and moves the collider centre by the same offset. For example, MIDDLE_CENTER at
		// 100 by 40 puts the joint at (-50, 20) and the collider centre at the origin. An anchor
		// value not listed here leaves both unchanged.
		switch (this.anchorIds)
		{
		case AnchorIds.TOP_LEFT:
			this.mainJoint_T.localPosition = new Vector3 (0f, 0f, 0);
			this.boxCollider.center = new Vector3 (this.width / 2f, -this.height / 2f, 0);
			break;
		case AnchorIds.TOP_CENTER:
			this.mainJoint_T.localPosition = new Vector3 (- this.width / 2f, 0, 0);
			this.boxCollider.center = new Vector3 (0, -this.height / 2f, 0);
			break;
		case AnchorIds.TOP_RIGHT:
			this.mainJoint_T.localPosition = new Vector3 (-this.width, 0, 0);
			this.boxCollider.center = new Vector3 (-this.width / 2f, -this.height / 2f, 0);
			break;
		case AnchorIds.MIDDLE_LEFT:
			this.mainJoint_T.localPosition = new Vector3 (0, this.height / 2f, 0);
			this.boxCollider.center = new Vector3 (this.width / 2f, 0, 0);
			break;
		case AnchorIds.MIDDLE_CENTER:
			this.mainJoint_T.localPosition = new Vector3 (-this.width / 2f, this.height / 2f, 0);
			this.boxCollider.center = new Vector3 (0, 0, 0);
			break;
		case AnchorIds.MIDDLE_RIGHT:
			this.mainJoint_T.localPosition = new Vector3 (-this.width, this.height / 2f, 0);
			this.boxCollider.center = new Vector3 (-this.width / 2f, 0, 0);
			break;
		case AnchorIds.BOTTOM_LEFT:
			this.mainJoint_T.localPosition = new Vector3 (0, this.height, 0);
			this.boxCollider.center = new Vector3 (this.width / 2f, this.height / 2f, 0);
			break;
		case AnchorIds.BOTTOM_CENTER:
			this.mainJoint_T.localPosition = new Vector3 (-this.width / 2f, this.height, 0);
			this.boxCollider.center = new Vector3 (0, this.height / 2f, 0);
			break;
		case AnchorIds.BOTTOM_RIGHT:
			this.mainJoint_T.localPosition = new Vector3 (-this.width, this.height, 0);
			this.boxCollider.center = new Vector3 (-this.width / 2f, this.height / 2f, 0);
			break;
		}

		return this;
	}

	private void OnButtonHover()
	{
		// Stopping first lets the new fade replace one in progress, so the two never drive the
		// alpha at the same time.
		iTween.Stop (this.gameObject);

		if (this.haveHover)
		{
			// Starts from the current alpha, so a leave fade that was cut short resumes smoothly.
			// It reaches full opacity over 0.15 seconds.
			float start = this.backgroundHoverSprite.color.a;
			float end = 1f;

			Common.iTweenChange (this.gameObject, 0.15f, (float offset) =>
			{
				this.backgroundHoverSprite.color = new Color (1f, 1f, 1f, Easing.Linear(start, end, offset));

			});
		}
	}

	private void OnButtonLeave()
	{
		iTween.Stop (this.gameObject);

		if (this.haveHover)
		{
			// Fades back to transparent over 0.1 seconds, starting from wherever the hover fade
			// stopped.
			float start = this.backgroundHoverSprite.color.a;
			float end = 0f;

			Common.iTweenChange (this.gameObject, 0.1f, (float offset) =>
			{
				this.backgroundHoverSprite.color = new Color (1f, 1f, 1f, Easing.Linear(start, end, offset));
			});
		}
	}
}
