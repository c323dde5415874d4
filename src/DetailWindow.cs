/*
 * A window with a centred title and a scrolling message that slides in from the right and back
 * out. Commit stores a Setting and places the containers and background from its derived sizes. It
 * also rebuilds the scroll bar, scroll label and title, replacing any from an earlier Commit. Show
 * and Dismiss read setting.width, so Commit must come first. Button events go to the scroll label.
 */
using UnityEngine;

public class DetailWindow : UIComponent {

	Setting setting;
	
	Label title_Label;
	ScrollLabel content_SL;
	BasicScrollBar content_SB;
	
	public Transform mainContainer;
	public tk2dSlicedSprite backgroundSprite;
	public Transform titleContainer_T;
	public Transform contentContainer_T;

	void Awake(){
		// Parks the container far to the side so nothing shows before Show slides it in.
		mainContainer.localPosition = new Vector3(9999,0,0);
	}
	
	public void Commit(Setting setting){
		this.setting = setting;

		ScrollLabel.Setting ss = new ScrollLabel.Setting(setting.message, 6.5f, setting.contentHeight,setting.contentWidth);
		ss.padding = new RectOffset(5,5,5,5);
		ss.color = new Color(0.3f,0.3f,0.3f);

		titleContainer_T.localPosition = new Vector3(setting.xOffset,-setting.titleHeight/2,contentContainer_T.localPosition.z);
		// With the default margins, xOffset is -50. The content sits at x -60 and 110 below the
		// top, which is the title height of 100 plus the top margin of 10.
		contentContainer_T.localPosition = new Vector3(setting.xOffset-10,-setting.titleHeight-setting.margin.top,contentContainer_T.localPosition.z);
		
		backgroundSprite.dimensions = new Vector2(setting.width,setting.height);
		
		// Both are destroyed together because they are always created together below.
		if(content_SL != null){
			DestroyObject(content_SL.gameObject);
			DestroyObject(content_SB.gameObject);
		}
		
		// The bar is created first because the scroll label receives it when it is created.
		content_SB = BasicScrollBar.Create(contentContainer_T);
		content_SB.Setup(setting.contentHeight);
		content_SB.transform.localPosition = new Vector3(setting.contentWidth/2+20,0,0);
		content_SL = ScrollLabel.Create(ss,contentContainer_T,content_SB);
		
		if(title_Label != null){
			DestroyObject(title_Label.gameObject);
		}
		title_Label = Label.Create(titleContainer_T);
		title_Label.drawOrder = 49;
		title_Label.SetText(setting.title)
			.SetColor(ss.color)
			.SetSize(8.5f)
			.SetTextAnchor(TextAnchor.MiddleCenter)
			.Commit();
		
	}
	
	public override void OnButtonEvent (Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
	{
		if(content_SL != null){
			content_SL.OnButtonEvent(button, buttonEventId, touchEvent);
		}
	}
	
	public void Show(){
		// Slides from x = width to 0 over 0.5 seconds along an ease-out cubic curve.
		mainContainer.transform.localPosition = new Vector3(setting.width,mainContainer.transform.localPosition.y, mainContainer.transform.localPosition.z);
		Common.iTweenChange(gameObject, 0.5f, (offset) => {
			mainContainer.transform.localPosition = new Vector3(Easing.EaseOutCubic(setting.width,0,offset),mainContainer.transform.localPosition.y, mainContainer.transform.localPosition.z);
		},() => {});
	}
	
	public void Dismiss(){
		// Starts from the current position, so a Dismiss during Show still ends at x = width.
		float startX = mainContainer.transform.localPosition.x;
		Common.iTweenChange(gameObject, 0.5f, (offset) => {
			mainContainer.transform.localPosition = new Vector3(Easing.EaseOutCubic(startX,setting.width,offset),mainContainer.transform.localPosition.y, mainContainer.transform.localPosition.z);
		},() => {});
	}
	public class Setting{
		/// <summary>
		/// RectOffset takes left, right, top, bottom, so the margins are 30, 130, 10 and 120.
		/// </summary>
		public RectOffset margin = new RectOffset(30,130,10,120);
		public float titleHeight = 100f;
		public float height;
		public float width;

		public string title;
		public string message;
		
		public float contentHeight{get{
				// For a height of 600: 600 - 100 - 10 - 120 = 370.
				return height - titleHeight - margin.top - margin.bottom;
			}}
		public float xOffset{get{
				return (margin.left-margin.right)/2f;
			}}
		public float contentWidth{get{
				// For a width of 500: 500 - 30 - 130 = 340. xOffset is (30 - 130) / 2 = -50.
				return width - margin.left-margin.right;
			}}
	}
}
