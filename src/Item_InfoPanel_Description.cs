/*
 * Lays out a titled description box whose elements hang left of the component's origin, with x
 * running from -mainWidth to 0, and shows one item's description text in it. Setup builds the
 * sprites' layout and the labels, and it must come before Refresh or any walkInOut change, since
 * both touch the labels it creates.
 */
using UnityEngine;

public class Item_InfoPanel_Description : UIComponent {

	public tk2dSlicedSprite breakLineSprite;
	public tk2dSlicedSprite bgSprite;
	public tk2dSprite titleIconSprite;

	private Label titleLabel;
	private Label contentLabel;

	private float mainWidth = 450f;
	private float titleHeight = 60f;
	private float contentHeight = 140f;
	private Color titleTextColor = UIConfig.titleTextColor;
	private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
	private float spacing = 15f;
	private float contentPadding = 15f;
	private Color contentTextColor = UIConfig.contentTextColor_Brown;
	private Color bgColor = new Color(1f, 1f, 1f, 0.9f);
	
	/// <summary>
	/// With the default sizes the icon centres at (-420, -30), the break line is 375 wide at y -60,
	/// and the 450 by 140 background starts one spacing lower at y -75.
	/// </summary>
	public void Setup()
	{
		//	icon position
		titleIconSprite.transform.localPosition = new Vector3(-mainWidth + (titleHeight / 2), -(titleHeight / 2), 0f);

		//	break line
		breakLineSprite.dimensions = new Vector2(mainWidth - titleHeight - spacing, breakLineSprite.dimensions.y);
		breakLineSprite.transform.localPosition = new Vector3(0f, -titleHeight, 0f);

		//	bg
		bgSprite.dimensions = new Vector2(mainWidth, contentHeight);
		bgSprite.transform.localPosition = new Vector3(0f, -titleHeight - spacing, 0f);

		//	title
		titleLabel = Label.Create(transform);
		titleLabel
			.SetText("@ui.item.description")
			.SetSize(9f)
			.SetColor(titleTextColor)
			.SetTextAnchor(TextAnchor.LowerLeft)
			.SetDrawOrder(10, DrawLayerIds.DEFAULT)
			.Commit();
		titleLabel.localX = -mainWidth + titleHeight + spacing;
		titleLabel.localY = -titleHeight + contentPadding;

		//	content
		contentLabel = Label.Create(transform);
		contentLabel
			.SetSize(7f)
			.SetColor(contentTextColor)
			.SetTextAnchor(TextAnchor.UpperLeft)
			.SetDrawOrder(10, DrawLayerIds.DEFAULT)
			.SetWordWarp(mainWidth - contentPadding - contentPadding)
			.Commit();
		contentLabel.localX = -mainWidth + contentPadding;
		// Content starts one padding below the background's top edge, at y -90 with the defaults,
		// and wraps at 420 so a padding stays free on each side.
		contentLabel.localY = - titleHeight - spacing - contentPadding;


		walkInOut = 0f;
	}

	public void Refresh( Data.ItemData itemData )
	{
		contentLabel.SetText(itemData.descriptionText).Commit();
	}
	
	public float walkInOut
	{
		set
		{
			// At value 0 the box is edge-on at 89 degrees and fully transparent; at 1 it rests at
			// 15 degrees and fully opaque, and 0.5 gives 52 degrees. The background scales its own
			// 0.9 alpha instead of replacing it.
			transform.localEulerAngles = new Vector3(0f, Mathf.Lerp(89f, 15f, value), 0f);

			titleLabel.SetColor(new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit();
			contentLabel.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();

			breakLineSprite.color = new Color(titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
			bgSprite.color = new Color(bgColor.r, bgColor.g, bgColor.b, bgColor.a * value);
			titleIconSprite.color = new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value);
		}
	}

}
