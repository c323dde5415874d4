/*
 * Shows a word-wrapped Label inside a fixed-height box that scrolls when the text is taller than
 * the box. Create loads the prefab, and Setup builds everything once. It commits the label to
 * measure it and sizes the container collider to the text. Only when the text is taller than
 * Setting.height does it add a ScrollArea, whose callback moves container_T, and build masks that
 * clip above and below. Touch events reach the scroll area through OnButtonEvent.
 */
using UnityEngine;

public class ScrollLabel : UIComponent
{
    public Transform container_T;
    public tk2dUIMask maskTop;
    public tk2dUIMask maskBot;
    public BoxCollider containerCollider;

    private Setting setting;
    public Label label;
    public float height;
    private ScrollArea scrollArea;

    public class Setting
    {
        public string text = "";
        public float height;
        public float width;
        public Color color = new Color(1, 1, 1, 1);
        public TextAlignment alignment;
        public float size = 1;

        public bool isFixedHeight = true;
        public RectOffset padding = new RectOffset(0, 0, 0, 0);

        public Setting(string text, float size, float height, float width)
        {
            this.text = text;
            this.size = size;
            this.height = height;
            this.width = width;
        }
    }

    public static ScrollLabel Create(Setting setting, Transform parent, ScrollBar scrollBar = null)
    {
        var c = PrefabLoader.Load<ScrollLabel>(PrefabID.ScrollLabel_Prefab, parent);
        c.Setup(setting, scrollBar);
        return c;
    }

    private void Setup(Setting setting, ScrollBar scrollBar)
    {
        this.setting = setting;

        label = Label.Create(container_T);

        label.SetTextAnchor(TextAnchor.UpperCenter);
        // The wrap width leaves out horizontal padding: width 200 with left and right padding of
        // 10 wraps at 180.
        label.SetText(setting.text).SetColor(setting.color).SetSize(setting.size).SetWordWarp(setting.width - setting.padding.left - setting.padding.right);
        // Commit must run before label.height is read, since the height is measured from the
        // committed mesh.
        label.Commit();

        label.localY = -setting.padding.top;

        containerCollider.size = new Vector3(setting.width, label.height + setting.padding.top + setting.padding.bottom, 0);
        // Centering half the height below zero puts the collider's top at the container origin, so
        // it extends downward over the text.
        containerCollider.center = new Vector3(0, -(containerCollider.size.y / 2), 0);

        // Visible height is the smaller of content and box: a 300-high text in a 200-high box
        // gives 200, which also places the bottom mask.
        height = Mathf.Min(containerCollider.size.y, setting.height);

        if (containerCollider.size.y > setting.height)
        {
            scrollArea = ScrollArea.Create(this.transform, new Vector2(setting.width, height), new Vector2(0, containerCollider.size.y), (Vector2 offsetVect) =>
            {
                // The scroll offset y is a fraction of the full content height: with a height of
                // 300 and an offset of 0.25, the container moves to y -75.
                container_T.localPosition = new Vector3(container_T.localPosition.x, -(containerCollider.size.y * offsetVect.y), container_T.localPosition.z);
            }, null, scrollBar);
            scrollArea.localX = -(setting.width / 2);

            maskTop.size = containerCollider.size;
            maskBot.size = containerCollider.size;

            maskTop.Build();
            maskBot.Build();

            maskBot.transform.localPosition = new Vector3(maskBot.transform.localPosition.x, -height, maskBot.transform.localPosition.z);

            scrollArea.scrollY = true;
            if (scrollBar != null)
            {
                scrollBar.SetActive(true);
            }
        }
        else
        {
            if (scrollBar != null)
                scrollBar.SetActive(false);
        }

        maskBot.GetComponent<Renderer>().sortingOrder = 50;
        maskTop.GetComponent<Renderer>().sortingOrder = 50;

        // The masks at 50 sit below the label's layers, which start at 51: shadow 51, borders 52,
        // main text 56.
        label.drawOrder = 51;
    }

    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if (scrollArea != null)
        {
            scrollArea.OnButtonEvent(button, buttonEventId, touchEvent);
        }
    }
}
