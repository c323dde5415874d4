/*
 * Shows details for one fairy on the left and the full fairy grid on the right. Setup creates the
 * grid panel, the icon and all labels, then hides everything. Selecting a grid icon calls Refresh
 * with that fairy, which fills the labels, passes the fairy to the platform controller and
 * refreshes the grid. The walkInOut setter turns the left side in and slides the grid in from the
 * right edge while fading text and sprites.
 */
using UnityEngine;

public class Fairy_InfoPanel : UIComponent
{
	public Transform leftJoint_T;
	public Transform rightJoint_T;

	DescriptionPanel listTitlePanel;

	public Transform fairyIconContainer_T;
	FairyIcon fairyIcon;

	public Transform information_TitleLabelJoint_T;
	Label information_TitleLabel;

	public Transform information_LevelLabelContainer_T;
	Label information_LevelLabel;

	public Transform information_quantityLabelContainer_T;
	Label information_quantityLabel;

	public Transform detail_ContentJoint_T;
	Label detail_TitleLabel;
	Label detail_ContentLabel;

	public Transform story_ContentJoint_T;
	Label story_TitleLabel;
	Label story_ContentLabel;

	public GameObject gridPanel_Prefab;
	Fairy_GridPanel gridPanel;

	Fairy_FairyPlatformController fairyController;
	Data.Fairy fairyData;

	Color mainColor = UIConfig.titleTextColor;
	Color subColor = UIConfig.titleTextColor;
	Color whiteColor = Common.HexToColor ("#ffffff");

	float spacing = 10f;

	public void Setup (Fairy_FairyPlatformController fairyController)
	{
		// The controller is stored first because every Refresh, including those triggered by grid
		// taps, forwards the fairy to it.
		this.fairyController = fairyController;

		leftJoint_T.localPosition = new Vector3(30f, -30f, 0f);
		rightJoint_T.localPosition = new Vector3(canvasWidth - 30f, -30f, 0f);

		gridPanel = Common.InstantiateAt<Fairy_GridPanel> (gridPanel_Prefab, rightJoint_T);
		// A grid tap builds a fresh Data.Fairy from the id and refreshes this panel, so the grid
		// and the details show the same fairy.
		gridPanel.Setup ((int selectedId)=>{
			Refresh (new Data.Fairy(selectedId));
		});
		gridPanel.localX = -450f;
		gridPanel.localY = - 0f;


		fairyIcon = FairyIcon.Create (fairyIconContainer_T);

		information_TitleLabel = Label.Create (information_TitleLabelJoint_T)
			.SetSize (9f).SetColor (mainColor).SetTextAnchor (TextAnchor.LowerLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT);
		information_TitleLabel.localY = spacing;
		information_TitleLabel.localX = spacing;

		information_LevelLabel = Label.Create (information_LevelLabelContainer_T)
			.SetSize (6f).SetColor (whiteColor).SetTextAnchor (TextAnchor.MiddleCenter).SetDrawOrder (15, DrawLayerIds.DEFAULT);

		information_quantityLabel = Label.Create (information_quantityLabelContainer_T)
			.SetSize (6f).SetColor (whiteColor).SetTextAnchor (TextAnchor.MiddleCenter).SetDrawOrder (15, DrawLayerIds.DEFAULT);

		detail_TitleLabel = Label.Create (detail_ContentJoint_T)
			.SetSize (9f).SetColor (mainColor).SetTextAnchor (TextAnchor.LowerLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT)
				.SetText ("@ui.fairy.info.detail.title").Commit();
		detail_TitleLabel.localY = spacing;
		detail_TitleLabel.localX = spacing;

		detail_ContentLabel = Label.Create (detail_ContentJoint_T)
			.SetSize (6.5f).SetColor (subColor).SetTextAnchor (TextAnchor.UpperLeft).SetWordWarp (360f).SetDrawOrder (10, DrawLayerIds.DEFAULT);
		detail_ContentLabel.localY = -spacing;
		detail_ContentLabel.localX = spacing;

		story_TitleLabel = Label.Create (story_ContentJoint_T)
			.SetSize (9f).SetColor (mainColor).SetTextAnchor (TextAnchor.LowerLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT)
				.SetText ("@ui.fairy.info.story.title").Commit();
		story_TitleLabel.localY = spacing;
		story_TitleLabel.localX = spacing;
		story_ContentLabel = Label.Create (story_ContentJoint_T)
			.SetSize (6.5f).SetColor (subColor).SetTextAnchor (TextAnchor.UpperLeft).SetWordWarp (360f).SetDrawOrder (10, DrawLayerIds.DEFAULT);
		story_ContentLabel.localY = -spacing;
		story_ContentLabel.localX = spacing;
		walkInOut = 0f;

	}

	public void Refresh (Data.Fairy fairyData)
	{
		this.fairyData = fairyData;
		fairyIcon.Setup (fairyData, 0, false);

		information_TitleLabel.SetText (fairyData.name).Commit();
		information_LevelLabel.SetText (Translate.T ("ui.fairy.info.rank", "@rank", fairyData.rankName)).Commit();
		// The stock count comes from a UserFairy built from the current user and this fairy.
		information_quantityLabel.SetText (Translate.T ("ui.fairy.info.quantity", "@num", new Data.UserFairy(Game.runtimeData.user, fairyData).stockCount)).Commit();
		detail_ContentLabel.SetText (fairyData.detailText).Commit();
		story_ContentLabel.SetText (fairyData.descriptionText).Commit();

		fairyController.Refresh (fairyData);
		// This re-runs Setup on every grid icon, so the grid reads the same runtime data as the
		// labels above.
		gridPanel.Refresh ();
	}
	public override void OnWalkInOut (float offset)
	{
		walkInOut = offset;
		base.OnWalkInOut (offset);
	}
	public float walkInOut {
		set {
			leftJoint_T.localEulerAngles = new Vector3(0f, Mathf.Lerp (-89f, -15f, value), 0f);
			// At 0 the right joint sits at canvasWidth + 450, which puts the grid (localX -450) at
			// the right edge. At 1 it moves to canvasWidth, and the grid ends 450 in from the
			// edge.
			rightJoint_T.localPosition = new Vector3(Mathf.Lerp (canvasWidth + 450f, canvasWidth, value), -30f, 0f);

			fairyIcon.alpha = value;
			spritesAlpha = value;
			// Multiplying by (1, 1, 1, value) keeps each colour's RGB and scales its alpha; for
			// example, value 0.5 halves it.
			Color alpha = new Color(1f, 1f, 1f, value);

			information_TitleLabel.SetColor (mainColor * alpha).Commit();
			information_LevelLabel.SetColor (whiteColor * alpha).Commit();
			information_quantityLabel.SetColor (whiteColor * alpha).Commit();

			detail_ContentLabel.SetColor (subColor * alpha).Commit();
			story_ContentLabel.SetColor (subColor * alpha).Commit();
			gridPanel.walkInOut = value;
		}
	}

	public override void OnButtonTap (Button button)
	{
		base.OnButtonTap (button);
		// Taps are passed on to the grid panel so its icon taps reach the selection callback.
		gridPanel.OnButtonTap (button);
	}
}
