/*
 * Draws a character's stats card: a title row with icon, name, subtitle and level, and a hexagonal
 * star chart. The chart mesh is rebuilt from six attributes, and each axis is labelled by a nested
 * StarChartData holding name, value and bonus labels. Setup creates the labels and fixes the
 * layout, Refresh fills them from a Character, and the walkInOut setter fades and swings the whole
 * card. Setup must run first, because the other two use the labels it creates. Attributes are read
 * on a 0–100 scale and divided by 100 before they become chart radii.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;

public class Character_InfoPanel_Data : UIComponent {

    public tk2dSprite titleIconSprite;
    public tk2dSlicedSprite breakLineSprite;

    public tk2dSprite starChartPanelSprite;

    private Label titleLabel;
    private Label subLabel;

    public MeshFilter starChartFilter;
    public tk2dSlicedSprite levelBackground;

    public Transform levelContainer_T;
    private Label levelLabel;
    
    /// <summary>
    /// Layout sizes in local units: card width, title row height and content height. The spacing
    /// field below is the gap reused between title elements.
    /// </summary>
    private float mainWidth = 430f;
    private float titleHeight = 60f;
    private float contentHeight = 320f;

    private Color titleTextColor = UIConfig.titleTextColor;
    private Color titleBreakLineColor = UIConfig.titleBreakLineColor;
    private Color contentTextColor = UIConfig.contentTextColor;

    /// <summary>
    /// Tint for the star chart mesh. walkInOut multiplies this colour's own alpha by the progress
    /// instead of replacing it.
    /// </summary>
    private Color starChartPanelColor = Common.HexToColor("#ffa800bb");

    private float spacing = 10f;

    /// <summary>
    /// One entry per chart axis, in the same clockwise order as the mesh vertices: top, upper
    /// right, lower right, bottom, lower left, upper left.
    /// </summary>
    private StarChartData[] starChartDatas = new StarChartData[6];

    public void Setup() {

        titleIconSprite.transform.localPosition = new Vector3(titleHeight / 2, -titleHeight / 2);
        
        // The break line starts one gap to the right of the square icon cell and runs to the
        // card's right edge. With the defaults it is 430 - 60 - 10 = 360 wide, starts at x = 70
        // and sits on the bottom of the title row at y = -60.
        breakLineSprite.dimensions = new Vector2(mainWidth - titleHeight - spacing, breakLineSprite.dimensions.y);
        breakLineSprite.transform.localPosition = new Vector3(titleHeight + spacing, -titleHeight);
        
        titleLabel = Label.Create(transform);
        titleLabel.SetSize(9f).SetColor(titleTextColor).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(10);
        // Both title labels sit with their baseline one gap above the break line (y = -50). Their
        // x positions are set later, once the text widths are known.
        titleLabel.localY = -titleHeight + spacing;

        subLabel = Label.Create(transform);
        subLabel.SetSize(7f).SetColor(titleTextColor).SetTextAnchor(TextAnchor.LowerLeft).SetDrawOrder(10);
        subLabel.localY = -titleHeight + spacing;
        
        levelLabel = Label.Create(levelContainer_T);
        levelLabel.SetSize(6f).SetColor(titleTextColor).SetTextAnchor(TextAnchor.MiddleCenter).SetDrawOrder(15);
        // The level badge is anchored at the card's right edge, one gap below the title row.
        levelBackground.transform.localPosition = new Vector3(mainWidth, -titleHeight - spacing);

        starChartPanelSprite.transform.localPosition = new Vector3(mainWidth / 2f, -250f);
        
        starChartFilter.GetComponent<Renderer>().sortingOrder = 15;
        // The starting mesh is the chart at full value on every axis, so a shape is drawn before
        // the first Refresh.
        starChartFilter.mesh = CreateStarChartMesh(1f, 1f, 1f, 1f, 1f, 1f);

        // Positions are offsets from the chart panel sprite's centre: 150 up or down for the top
        // and bottom axes, and 150 across with 70 up or down for the four side axes.
        starChartDatas[0] = new StarChartData(transform, starChartPanelSprite.transform.localPosition + new Vector3(0f, 150f), "@attributePanel.startSpeed");
        starChartDatas[1] = new StarChartData(transform, starChartPanelSprite.transform.localPosition + new Vector3(150f, 70f), "@attributePanel.speed");
        starChartDatas[2] = new StarChartData(transform, starChartPanelSprite.transform.localPosition + new Vector3(150f, -70f), "@attributePanel.acceleration");
        starChartDatas[3] = new StarChartData(transform, starChartPanelSprite.transform.localPosition + new Vector3(0f, -150f), "@attributePanel.power");
        starChartDatas[4] = new StarChartData(transform, starChartPanelSprite.transform.localPosition + new Vector3(-150f, -70f), "@attributePanel.endurance");
        starChartDatas[5] = new StarChartData(transform, starChartPanelSprite.transform.localPosition + new Vector3(-150f, 70f), "@attributePanel.bodyType");

        // Must follow the creation of the labels and the StarChartData entries, because the setter
        // colours every one of them.
        walkInOut = 0;
    }

    public void Refresh(Character characterData) {
        
        // The text is committed before subLabel is placed, so that titleLabel.width reflects the
        // new name; the subtitle then starts one gap after it.
        titleLabel.SetText(characterData.name).Commit();
        subLabel.SetText(characterData.title).Commit();
        subLabel.localX = titleLabel.localX + titleLabel.width + spacing;
        levelLabel.SetText("Lv." + characterData.currentLevel).Commit();

        titleIconSprite.SetSprite(characterData.characterSettingPreset.uiIconSpriteName);
        
        // Each display value is divided by 100, so a stat of 75 becomes 0.75 before
        // CreateStarChartMesh remaps it into a radius.
        starChartFilter.mesh = CreateStarChartMesh(
            characterData.displayStartSpeed / 100f,
            characterData.displayMaxSpeed / 100f,
            characterData.displayAcceleration / 100f,
            characterData.displayPower / 100f,
            characterData.displayEndurance / 100f,
            characterData.displayBodySize / 100f
            );

        // Each axis gets both its base and its displayed value, so StarChartData can show the
        // difference as a bonus.
        starChartDatas[0].SetValue(characterData.displayBaseStartSpeed, characterData.displayStartSpeed);
        starChartDatas[1].SetValue(characterData.displayBaseMaxSpeed, characterData.displayMaxSpeed);
        starChartDatas[2].SetValue(characterData.displayBaseAcceleration, characterData.displayAcceleration);
        starChartDatas[3].SetValue(characterData.displayBasePower, characterData.displayPower);
        starChartDatas[4].SetValue(characterData.displayBaseEndurance, characterData.displayEndurance);
        starChartDatas[5].SetValue(characterData.displayBodySize, characterData.displayBodySize);
    }

    public float walkInOut {
        set {
            
            // Progress 0 turns the card to -89 degrees about y, nearly edge-on, and progress 1
            // turns it to -15. Mathf.Lerp clamps the progress to 0–1.
            transform.localEulerAngles = new Vector3(0, Mathf.Lerp(-89, -15, value), 0);

            titleLabel.SetColor(new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit();
            subLabel.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();
            // The title's x is fixed here at 60 + 10 + 10 = 80, and the subtitle is placed again
            // after it from the title's current width.
            titleLabel.localX = titleHeight + spacing + spacing;
            subLabel.localX = titleLabel.localX + titleLabel.width + spacing;

            breakLineSprite.color = new Color(titleBreakLineColor.r, titleBreakLineColor.g, titleBreakLineColor.b, value);
            titleIconSprite.color = new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value);

            starChartPanelSprite.color = new Color(1f, 1f, 1f, value);
            // Alpha is the tint's own alpha scaled by progress, so a full walk-in reaches the hex
            // colour's partial opacity rather than full opacity.
            starChartFilter.GetComponent<Renderer>().material.color = new Color(starChartPanelColor.r, starChartPanelColor.g, starChartPanelColor.b, starChartPanelColor.a * value);
            starChartDatas[0].walkInOut = value;
            starChartDatas[1].walkInOut = value;
            starChartDatas[2].walkInOut = value;
            starChartDatas[3].walkInOut = value;
            starChartDatas[4].walkInOut = value;
            starChartDatas[5].walkInOut = value;

            levelBackground.color = new Color(levelBackground.color.r, levelBackground.color.g, levelBackground.color.b, value);
            levelLabel.SetColor(new Color(1f, 1f, 1f, value)).Commit();
        }
    }

    public Mesh CreateStarChartMesh(float value1, float value2, float value3, float value4, float value5, float value6) {

        // Each raw value v becomes (v * 0.8 + 0.2) * 0.8, a radius factor from 0.16 at v = 0 up to
        // 0.8 at v = 1. On the 120-unit top axis, v = 0.5 gives (0.4 + 0.2) * 0.8 = 0.48, a point
        // 57.6 units up. The 0.2 floor keeps a zero stat from collapsing its vertex onto the
        // centre.
        value1 = (value1 * 0.8f + 0.2f) * 0.8f;
        value2 = (value2 * 0.8f + 0.2f) * 0.8f;
        value3 = (value3 * 0.8f + 0.2f) * 0.8f;
        value4 = (value4 * 0.8f + 0.2f) * 0.8f;
        value5 = (value5 * 0.8f + 0.2f) * 0.8f;
        value6 = (value6 * 0.8f + 0.2f) * 0.8f;

        List<Vector2> points = new List<Vector2>();
        
        // The unscaled vertices form a hexagon around the origin, reaching 120 units up and down
        // and 105 across, listed clockwise from the top.
        points.Add(new Vector2( 0 * value1, 120 * value1));
        points.Add(new Vector2(105 * value2,  60 * value2));
        points.Add(new Vector2(105 * value3, -60 * value3));
        points.Add(new Vector2(  0 * value4,-120 * value4));
        points.Add(new Vector2(-105 * value5, -60 * value5));
        points.Add(new Vector2(-105 * value6,  60 * value6));
        
        // The Triangulator returns triangle indices into these same points, which is why the
        // vertex array below keeps the points in their original order.
        Triangulator triangulator = new Triangulator(points.ToArray());
        int[] array = triangulator.Triangulate();
        Vector3[] array2 = new Vector3[points.Count];
        
        for (int i = 0; i < array2.Length; i++) {
            array2[i] = new Vector3(points[i].x, points[i].y, 0f);
        }
        
        Mesh mesh = new Mesh();
        mesh.vertices = array2;
        mesh.triangles = array;
        // A new Mesh is built on every call, so its normals and bounds are computed here from the
        // fresh vertices.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        
        return mesh;
    }

    /// <summary>
    /// Three labels stacked on one axis position. The name is anchored by its bottom edge and the
    /// value by its top edge, so the name reads above the point and the value below it, with the
    /// bonus to the value's right.
    /// </summary>
    public class StarChartData {

        public Vector3 position;
        public string name;

        public Label nameLabel;
        public Label valueLabel;
        public Label powerUpLabel;

        private Color titleTextColor = UIConfig.titleTextColor;
        private Color contentTextColor = UIConfig.contentTextColor;
        
        public StarChartData(Transform parent, Vector3 position, string name) {
            
            nameLabel = Label.Create(parent);
            nameLabel.transform.localPosition = position;
            nameLabel.SetSize(6f).SetTextAnchor(TextAnchor.LowerCenter).SetText(name).Commit();
            
            valueLabel = Label.Create(parent);
            valueLabel.transform.localPosition = position;
            valueLabel.SetSize(9f).SetTextAnchor(TextAnchor.UpperCenter).SetText(string.Empty).Commit();

            powerUpLabel = Label.Create(parent);
            powerUpLabel.transform.localPosition = position;
            powerUpLabel.SetSize(6f).SetTextAnchor(TextAnchor.UpperLeft).SetText(string.Empty).Commit();
        }

        public void SetValue(float baseValue, float value) {
            
            valueLabel.SetText(Mathf.RoundToInt(value).ToString()).Commit();
            
            // The bonus compares the rounded numbers the player sees. For example, base 62.4 and
            // value 70.6 show "71" with "(+9)". A zero or negative difference clears the bonus
            // text.
            int result = Mathf.RoundToInt(value) - Mathf.RoundToInt(baseValue);

            if(result > 0) {
                // The bonus is placed half the value label's width plus 10 to the right of the
                // centred value, so it starts just past the value's right edge.
                powerUpLabel.transform.localPosition = valueLabel.transform.localPosition + new Vector3(valueLabel.width / 2f + 10f, 0f, 0f);
                powerUpLabel.SetText("(+" + result + ")").Commit();
            } else {
                powerUpLabel.SetText(string.Empty).Commit();
            }
        }

        public float walkInOut {
            set {
                nameLabel.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();
                valueLabel.SetColor(new Color(titleTextColor.r, titleTextColor.g, titleTextColor.b, value)).Commit();
                powerUpLabel.SetColor(new Color(contentTextColor.r, contentTextColor.g, contentTextColor.b, value)).Commit();

                // Placing the bonus label again here keeps it beside the value label at that
                // label's current width.
                powerUpLabel.transform.localPosition = valueLabel.transform.localPosition + new Vector3(valueLabel.width / 2f + 10f, 0f, 0f);
            }
        }
    }
}
