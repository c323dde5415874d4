/*
 * Builds a caller-sized panel with a title and an optional content area, and animates it in and
 * out by turning it about the Y axis while fading it. Create takes a pooled instance and runs
 * Setup, which lays out the sprites and creates both labels. Refresh fills the text. walkInOut
 * changes the label colours, so it works only after Setup.
 */
using UnityEngine;

public class DescriptionPanel : UIComponent {
	
	public Transform mainJoint_T;
	public tk2dSlicedSprite breakLineSprite;
	public tk2dSlicedSprite contentBackgroundSprite;
	public tk2dSprite titleIconSprite;
	
	Label titleLabel;
	Label contentLabel;
	
	Color titleTextColor = UIConfig.titleTextColor;
	Color contentTextColor = UIConfig.contentTextColor_Brown;
	
	float spacing = 15f;
	float contentPadding = 15f;
	Color bgColor = new Color(1f,1f,1f,0.9f);

	public static DescriptionPanel Create(Transform parent, Vector2 size, string iconSpriteName = "UI_Icon_Story", bool isLeft = false){
		DescriptionPanel dp = UIComponentPool.Load<DescriptionPanel>(PrefabID.DescriptionPanel_Prefab,parent);
		dp.Setup(size, iconSpriteName, isLeft);
		return dp;
	}

	void Setup(Vector2 size, string iconSpriteName, bool isLeft){
		// Shifting the joint back by the full width puts the panel to the left of its parent
		// unless isLeft is set.
		mainJoint_T.localPosition = new Vector3(isLeft?0:-size.x,0,0);
		
		titleIconSprite.SetSprite(iconSpriteName);
		titleIconSprite.color = titleTextColor;
		
		// The line's own x offset is subtracted so the line ends at the panel's right edge.
		breakLineSprite.dimensions = new Vector2(size.x-breakLineSprite.transform.localPosition.x,breakLineSprite.dimensions.y);
		breakLineSprite.color = UIConfig.titleBreakLineColor;
		
		contentBackgroundSprite.dimensions = new Vector2(size.x, size.y-Mathf.Abs(contentBackgroundSprite.transform.localPosition.y));
		
		titleLabel = Label.Create(mainJoint_T);
		titleLabel.SetSize(9f).SetColor(titleTextColor).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(10,DrawLayerIds.DEFAULT).Commit();
		// The title is anchored lower-left and placed one spacing above and right of the break
		// line, so it sits on top of the line.
		titleLabel.localX = breakLineSprite.transform.localPosition.x + spacing;
		titleLabel.localY = breakLineSprite.transform.localPosition.y + spacing;
		
		contentLabel = Label.Create(mainJoint_T);
		// Padding is left on both sides: a 200-wide background wraps at 200 - 15 - 15 = 170.
		contentLabel.SetSize(7f).SetColor(contentTextColor).SetTextAnchor(TextAnchor.UpperLeft).SetDrawOrder(10,DrawLayerIds.DEFAULT).SetWordWarp(contentBackgroundSprite.dimensions.x-contentPadding-contentPadding).Commit();
		contentLabel.localX = contentBackgroundSprite.transform.localPosition.x + contentPadding;
		contentLabel.localY = contentBackgroundSprite.transform.localPosition.y - contentPadding;
		
		// Starts hidden: 0 lerps to 89 degrees, nearly edge-on, with alpha 0.
		walkInOut = 0;
	}
	
	public void Refresh(string title, string content = null){
		titleLabel.SetText(title).Commit();
		// Null or empty content hides both the content label and its background, leaving only the
		// title.
		if(string.IsNullOrEmpty(content)){
			contentLabel.SetActive(false);
			contentBackgroundSprite.gameObject.SetActive(false);
		}else{
			contentLabel.SetActive(true);
			contentBackgroundSprite.gameObject.SetActive(true);
			contentLabel.SetText(content).Commit();
			contentBackgroundSprite.enabled = true;
		}
	}
	
	public float walkInOut{	set{
			// A value of 1 gives 15 degrees and full alpha. A value of 0.5 gives 52 degrees and
			// half alpha.
			transform.localEulerAngles = new Vector3(0,Mathf.Lerp(89f,15f,value),0);
			titleLabel.SetColor(new Color(titleTextColor.r,titleTextColor.g,titleTextColor.b,value)).Commit();
			contentLabel.SetColor(new Color(contentTextColor.r,contentTextColor.g,contentTextColor.b,value)).Commit();
			spritesAlpha = value;
		}
	}
}
