/*
 * Builds and animates a character stats panel: a six-axis star chart mesh with a name and value
 * label at each axis tip, under a title row with an icon and a break line. Setup lays everything
 * out once and must run first, because the walkInOut setter uses the labels and chart entries it
 * creates. WalkIn sets the icon, rebuilds the mesh from the character's six display stats and
 * fills each axis's number. It then tweens walkInOut so the panel turns toward the viewer while
 * fading in. WalkOut feeds the reverse tween.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Register_SelectCharacter_InfoPanel_Data : UIComponent
{
	public tk2dSprite titleIconSprite;
	public tk2dSlicedSprite breakLineSprite;
	public tk2dSprite starChartPanelSprite;
	public MeshFilter starChartFilter;
	private Label titleLabel;
	private float mainWidth = 430.0f;
	private float titleHeight = 60.0f;
	private float contentHeight = 320.0f;
	private Color titleTextColor = UIConfig.titleTextColor;
	private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
	private Color contentTextColor = UIConfig.contentTextColor;
	private Color starChartPanelColor = Common.HexToColor("#ffa800bb");
	private float spacing = 15.0f;
	/// <summary>
	/// One entry per chart axis. The index order matches the argument order of CreateStarChartMesh
	/// and the stats passed in WalkIn, so each label sits at the vertex it describes.
	/// </summary>
	private StarChartData[] starChartDatas = new StarChartData[6];

	public void Setup ()
	{
		// The icon is centred in a titleHeight square at the top-left, at (30, -30). The break
		// line and the title start just right of it, at titleHeight + spacing = 75.
		titleIconSprite.transform.localPosition = new Vector3 (titleHeight / 2, -(titleHeight / 2), 0);
		breakLineSprite.dimensions = new Vector2 (mainWidth - titleHeight - spacing, breakLineSprite.dimensions.y);
		breakLineSprite.transform.localPosition = new Vector3 (titleHeight + spacing, -titleHeight, 0);
		titleLabel = Label.Create (transform);
		titleLabel.SetText ("@character.data.title");
		titleLabel.SetSize (9.0f).SetColor (titleTextColor).SetTextAnchor (TextAnchor.LowerLeft).SetDrawOrder (10, DrawLayerIds.DEFAULT).Commit ();
		titleLabel.localX = titleHeight + spacing;
		titleLabel.localY = -titleHeight + spacing;

		starChartPanelSprite.transform.localPosition = new Vector3 (mainWidth / 2, -250, 0);
		starChartFilter.GetComponent<Renderer> ().sortingOrder = 15;
		starChartFilter.mesh = CreateStarChartMesh (1, 1, 1, 1, 1, 1);

		// The label points sit about 150 units from the chart centre, in the same clockwise order
		// as the mesh vertices (top, upper right, lower right, bottom, lower left, upper left),
		// just outside the mesh's largest reach of about 96.
		starChartDatas [0] = new StarChartData (this.transform, starChartPanelSprite.transform.localPosition + new Vector3 (0, 150), "@attributePanel.bodyType");
		starChartDatas [1] = new StarChartData (this.transform, starChartPanelSprite.transform.localPosition + new Vector3 (150, 70), "@attributePanel.startSpeed");
		starChartDatas [2] = new StarChartData (this.transform, starChartPanelSprite.transform.localPosition + new Vector3 (150, -70), "@attributePanel.speed");
		starChartDatas [3] = new StarChartData (this.transform, starChartPanelSprite.transform.localPosition + new Vector3 (0, -150), "@attributePanel.acceleration");
		starChartDatas [4] = new StarChartData (this.transform, starChartPanelSprite.transform.localPosition + new Vector3 (-150, -70), "@attributePanel.power");
		starChartDatas [5] = new StarChartData (this.transform, starChartPanelSprite.transform.localPosition + new Vector3 (-150, 70), "@attributePanel.endurance");

		// Starts hidden. This call must come after the labels and chart entries above exist,
		// because the setter writes to them.
		this.walkInOut = 0;
	}

	public void WalkIn (Data.Character characterData)
	{
		// Update display.
		titleIconSprite.SetSprite (characterData.characterSettingPreset.uiIconSpriteName);
		// Stats are divided by 100, so a stat of 100 fills an axis to its limit. For example, 50
		// becomes 0.5, which CreateStarChartMesh turns into a 0.48 scale.
		starChartFilter.mesh = CreateStarChartMesh (characterData.displayBodySize / 100.0f,
		                                            characterData.displayStartSpeed / 100.0f,
		                                            characterData.displayMaxSpeed / 100.0f,
		                                            characterData.displayAcceleration / 100.0f,
		                                            characterData.displayPower / 100.0f,
		                                            characterData.displayEndurance / 100.0f);

		// The labels show the raw stat rounded to an integer, so 72.6 shows as 73.
		this.starChartDatas [0].SetValue (characterData.displayBodySize);
		this.starChartDatas [1].SetValue (characterData.displayStartSpeed);
		this.starChartDatas [2].SetValue (characterData.displayMaxSpeed);
		this.starChartDatas [3].SetValue (characterData.displayAcceleration);
		this.starChartDatas [4].SetValue (characterData.displayPower);
		this.starChartDatas [5].SetValue (characterData.displayEndurance);

		// Walk in
		Common.iTweenChange (this.gameObject, 0.3f, (offset) => {
			this.walkInOut = offset;
		}, null);
	}

	public void WalkOut ()
	{
		Common.iTweenChange (this.gameObject, 0.3f, (offset) => {
			this.walkInOut = 1 - offset;
		}, () => {
		});
	}

	/// <summary>
	/// Write-only progress value. At 0 the panel is turned -89 degrees about Y and fully
	/// transparent; at 1 it rests at -15 degrees and is opaque; 0.5 gives -52 degrees and half
	/// alpha. Mathf.Lerp clamps the angle, but the alphas use value as given.
	/// </summary>
	public float walkInOut
	{
		set {
			this.transform.localEulerAngles = new Vector3 (0, Mathf.Lerp (-89, -15, value), 0);
			
			titleLabel.SetColor (new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit ();
			breakLineSprite.color = new Color (titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
			titleIconSprite.color = new Color (1, 1, 1, value);
			
			starChartPanelSprite.color = new Color (1, 1, 1, value);
			// The chart fill keeps its own base alpha scaled by value, so it never gets more
			// opaque than that base.
			starChartFilter.GetComponent<Renderer> ().material.color = new Color (starChartPanelColor.r, starChartPanelColor.g, starChartPanelColor.b, starChartPanelColor.a * value);
			
			this.starChartDatas [0].walkInOut = value;
			this.starChartDatas [1].walkInOut = value;
			this.starChartDatas [2].walkInOut = value;
			this.starChartDatas [3].walkInOut = value;
			this.starChartDatas [4].walkInOut = value;
			this.starChartDatas [5].walkInOut = value;
		}
	}

	/// <summary>
	/// Each input goes through (v * 0.8 + 0.2) * 0.8, so 0 becomes 0.16 and 1 becomes 0.8. A zero
	/// stat still leaves a small shape, and no axis reaches the full hexagon. Each scale multiplies
	/// one fixed hexagon vertex, top first and then clockwise; value1 = 1 puts the top vertex at
	/// (0, 96).
	/// </summary>
	public Mesh CreateStarChartMesh (float value1, float value2, float value3, float value4, float value5, float value6)
	{
		value1 = (value1 * 0.8f + 0.2f) * 0.8f;
		value2 = (value2 * 0.8f + 0.2f) * 0.8f;
		value3 = (value3 * 0.8f + 0.2f) * 0.8f;
		value4 = (value4 * 0.8f + 0.2f) * 0.8f;
		value5 = (value5 * 0.8f + 0.2f) * 0.8f;
		value6 = (value6 * 0.8f + 0.2f) * 0.8f;

		List<Vector2> points = new List<Vector2> ();
		points.Add (new Vector2 (0 * value1, 120 * value1));
		points.Add (new Vector2 (105 * value2, 60 * value2));
		points.Add (new Vector2 (105 * value3, -60 * value3));
		points.Add (new Vector2 (0 * value4, -120 * value4));
		points.Add (new Vector2 (-105 * value5, -60 * value5));
		points.Add (new Vector2 (-105 * value6, 60 * value6));

		// The triangulator's indices become the mesh triangles directly, so the vertices below
		// must keep the order of points.
		Triangulator triangulator = new Triangulator (points.ToArray ());
		int[] morphTriangles = triangulator.Triangulate ();
		Vector3[] vertices = new Vector3[points.Count];
		for (int i = 0; i < vertices.Length; i++) {
			vertices [i] = new Vector3 (points [i].x, points [i].y, 0);
		}
		Mesh mesh = new Mesh ();
		mesh.vertices = vertices;
		mesh.triangles = morphTriangles;
		mesh.RecalculateNormals ();
		mesh.RecalculateBounds ();
		return mesh;
	}

	/// <summary>
	/// Name and value labels for one chart axis. Both are parented to the panel at the same point,
	/// with the name anchored above it and the value below.
	/// </summary>
	public class StarChartData
	{
		public Vector3 position;
		public string name;
		public Label nameLabel;
		public Label valueLabel;
		private Color titleTextColor = UIConfig.titleTextColor;
		private Color contentTextColor = UIConfig.contentTextColor;

		public StarChartData (Transform parent, Vector3 position, string name)
		{
			this.nameLabel = Label.Create (parent);
			this.nameLabel.transform.localPosition = position;
			this.nameLabel.SetSize (6.0f).SetTextAnchor (TextAnchor.LowerCenter).SetText (name).Commit ();

			this.valueLabel = Label.Create (parent);
			this.valueLabel.transform.localPosition = position;
			this.valueLabel.SetSize (9.0f).SetTextAnchor (TextAnchor.UpperCenter).SetText (string.Empty).Commit ();
		}

		public void SetValue (float value)
		{
			this.valueLabel.SetText (Mathf.RoundToInt (value).ToString ()).Commit ();
		}

		public float walkInOut
		{
			set {
				this.nameLabel.SetColor (new Color (contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit ();
				this.valueLabel.SetColor (new Color (titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit ();
			}
		}
	}
}
