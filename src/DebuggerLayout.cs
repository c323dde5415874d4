/*
 * Computes every debugger GUI rectangle from the current screen size on each access, so the
 * results follow resolution changes with no cached state. Screen height is split by weights into a
 * header and a content area, with a thin strip between them. The header holds a square close
 * button on the left and four square action buttons packed leftward from the right edge, with the
 * command bar filling the gap. UpdateScale writes font sizes, paddings and widths derived from
 * these measures into the debugger's skin.
 */
using UnityEngine;

public class DebuggerLayout {

    private Debugger debugger;

    /// <summary>
    /// Header and content split the height in the ratio 1.8 to 10. With a screen height of 1180,
    /// the header is 180 and the content is 1000.
    /// </summary>
    private float headerWeight = 1.8f;
    private float contentWeight = 10;

    private float totalWeight {
        get {
            return headerWeight + contentWeight;
        }
    }

    public DebuggerLayout(Debugger debugger) {
        this.debugger = debugger;
    }

    public float headerHeight {
        get {
            return Screen.height * (headerWeight / totalWeight);
        }
    }


    public float contentHeight {
        get {
            return Screen.height * (contentWeight / totalWeight);
        }
    }

    public Rect headerRect {
        get {
            return new Rect(0, 0, Screen.width, headerHeight);
        }
    }

    public Rect headerBottomRect {
        get {

            // The strip is 3% of the header height, so a 180 header gives a strip of 5.4.
            return new Rect(0, headerHeight, Screen.width, headerRect.height * 0.03f);
        }
    }

    public Rect contentRect {
        get {
            // The content starts below the strip and is shortened by the strip's height, so
            // header, strip and content add up exactly to the screen height.
            return new Rect(0, headerHeight + headerBottomRect.height, Screen.width, contentHeight - headerBottomRect.height);
        }
    }

    public Rect headerCloseButtonRect {
        get {
            return new Rect(0, 0, headerRect.height, headerRect.height);
        }
    }

    /// <summary>
    /// Button 01 sits at the right edge, and each later button is one header height further left.
    /// With a width of 1000 and a header of 100, the x values are 900, 800, 700 and 600.
    /// </summary>
    public Rect headerActionButton01Rect {
        get {
            return new Rect(Screen.width - headerRect.height, 0, headerRect.height, headerRect.height);
        }
    }

    public Rect headerActionButton02Rect {
        get {
            return new Rect(headerActionButton01Rect.x - headerRect.height, 0, headerRect.height, headerRect.height);
        }
    }

    public Rect headerActionButton03Rect {
        get {
            return new Rect(headerActionButton02Rect.x - headerRect.height, 0, headerRect.height, headerRect.height);
        }
    }

    public Rect headerActionButton04Rect {
        get {
            return new Rect(headerActionButton03Rect.x - headerRect.height, 0, headerRect.height, headerRect.height);
        }
    }

    public float headerCommandBarPadding {
        get {
            return headerRect.height * 0.15f;
        }
    }

    /// <summary>
    /// Width leaves room for the close button on the left and the four header-height action
    /// button squares on the right, inset by the padding on each side.
    /// </summary>
    public Rect headerCommandBarRect {
        get {
            // With a width of 1000 and a header of 100, the padding is 15 and the bar is x 115, y
            // 15, width 470, height 70. It ends at 585, which leaves 15 before button 04 at 600.
            return new Rect(headerCloseButtonRect.width + headerCommandBarPadding, headerCommandBarPadding, Screen.width - headerCommandBarPadding * 2 - headerRect.height * 5, headerRect.height - headerCommandBarPadding * 2);
        }
    }

    private float bottomMarkSize {
        get {
            return headerRect.height * 1.1f;
        }
    }

    /// <summary>
    /// A square 1.1 header heights wide, inset 20% of the header height from the bottom and right
    /// edges. It is also shifted left by the slide bar width so it clears the scrollbar.
    /// </summary>
    public Rect bottomMarkWithScroll {
        get {
            return new Rect(Screen.width - bottomMarkSize - headerHeight * 0.2f - slideBarWidth, Screen.height - bottomMarkSize - headerHeight * 0.2f, bottomMarkSize, bottomMarkSize);
        }
    }

    /// <summary>
    /// 5% of the screen width. UpdateScale also uses it as the vertical scrollbar width.
    /// </summary>
    public float slideBarWidth {
        get {
            return Screen.width * 0.05f;
        }
    }

    public Vector2 fpsBoxVect {
        get {
            // The width is the larger of 1.3 header heights and 15% of the screen width.
            return new Vector2(Mathf.Max(headerHeight * 1.3f, Screen.width * 0.15f), headerHeight * 0.8f);
        }
    }

    public Rect fpsBoxRect {
        get {
            // Anchored at the bottom left with the same 20%-of-header inset as the other corner
            // boxes.
            return new Rect(headerHeight * 0.2f, Screen.height - fpsBoxVect.y - headerHeight * 0.2f, fpsBoxVect.x, fpsBoxVect.y);
        }
    }

    private float strokeSize {
        get {
            return Screen.width * 0.002f;
        }
    }


    public void DrawStroke(float x, float y, float height) {
        GUI.Box(new Rect(x, y, strokeSize, height), string.Empty,debugger.skin.GetStyle("stroke"));
    }

    /// <summary>
    /// Changes the shared skin styles in place, so every screen drawing with this skin sees the new
    /// sizes. It reads measures through debugger.layout rather than through this instance, and it
    /// does nothing without a debugger.
    /// </summary>
    public void UpdateScale() {
        if (debugger == null) return;
        // The padding is 11% of the command bar height, truncated to an integer. A bar of 70 gives
        // a padding of 7 and a header font size of 49.
        int commandBarPadding = (int)(debugger.layout.headerCommandBarRect.height * 0.11f);
        debugger.skin.GetStyle("headerCommandBox").padding = new RectOffset(commandBarPadding, commandBarPadding, commandBarPadding, commandBarPadding);
        debugger.skin.GetStyle("headerCommandBox").fontSize = (int)(debugger.layout.headerCommandBarRect.height * 0.7f);

        debugger.skin.GetStyle("headerTitleBox").padding = new RectOffset(commandBarPadding, commandBarPadding, commandBarPadding, commandBarPadding);
        debugger.skin.GetStyle("headerTitleBox").fontSize = (int)(debugger.layout.headerCommandBarRect.height * 0.7f);

        debugger.skin.verticalScrollbar.fixedWidth = debugger.layout.slideBarWidth;
        debugger.skin.verticalScrollbarThumb.fixedWidth = debugger.layout.slideBarWidth;

        debugger.skin.GetStyle("commandButton").fontSize = (int)(debugger.layout.headerCommandBarRect.height * 0.37f);
        // Fits three buttons per row across the width left of the scrollbar, each 1 unit narrower.
        debugger.skin.GetStyle("commandButton").fixedWidth = (Screen.width - debugger.skin.verticalScrollbar.fixedWidth) / 3 - 1;
        debugger.skin.GetStyle("commandButton").fixedHeight = debugger.layout.headerHeight * 1.25f;

        debugger.skin.GetStyle("fpsBox").fontSize = (int)(debugger.layout.headerCommandBarRect.height * 0.35f);


        // A bar of 70 gives an info font size of 21 and a padding of 16 + 21 = 37.
        int infoBoxFontIncrease = (int)(debugger.layout.headerCommandBarRect.height * 0.3f);
        int infoBoxPadding = 16 + infoBoxFontIncrease;
        debugger.skin.GetStyle("infoBox").fontSize = infoBoxFontIncrease;
        debugger.skin.GetStyle("infoBox").padding = new RectOffset(infoBoxPadding, infoBoxPadding, infoBoxPadding, infoBoxPadding);


        // Log rows span the width left of the scrollbar, less 1, with no padding or margin.
        debugger.skin.GetStyle("logRecord").fixedWidth = Screen.width - debugger.skin.verticalScrollbar.fixedWidth - 1;
        debugger.skin.GetStyle("logRecord").padding = new RectOffset(0, 0, 0, 0);
        debugger.skin.GetStyle("logRecord").margin = new RectOffset(0, 0, 0, 0);

        debugger.skin.GetStyle("logRecordAlt").fixedWidth = Screen.width - debugger.skin.verticalScrollbar.fixedWidth - 1;
        debugger.skin.GetStyle("logRecordAlt").padding = new RectOffset(0, 0, 0, 0);
        debugger.skin.GetStyle("logRecordAlt").margin = new RectOffset(0, 0, 0, 0);

        debugger.skin.GetStyle("logRecordTitle").fixedWidth = Screen.width - debugger.skin.verticalScrollbar.fixedWidth - 1;
        debugger.skin.GetStyle("logRecordTitle").fontSize = (int)(debugger.layout.headerCommandBarRect.height * 0.25f);
        debugger.skin.GetStyle("logRecordTitle").padding = new RectOffset(commandBarPadding, commandBarPadding, commandBarPadding, commandBarPadding);

        debugger.skin.GetStyle("logRecordStack").fixedWidth = Screen.width - debugger.skin.verticalScrollbar.fixedWidth - 1;
        debugger.skin.GetStyle("logRecordStack").fontSize = (int)(debugger.layout.headerCommandBarRect.height * 0.22f);
        // The left padding is twice the title font size, which equals the mark button width in
        // DrawLogs, so stack text lines up under the title text.
        debugger.skin.GetStyle("logRecordStack").padding = new RectOffset((int)(debugger.skin.GetStyle("logRecordTitle").fontSize * 2), commandBarPadding, 0, commandBarPadding);

    }
     /// <summary>
     /// Placed at the bottom right with the same inset, sized to the given information box.
     /// </summary>
     public Rect GetInfoBoxRect(Vector2 informationSize) {
        return new Rect(Screen.width - informationSize.x - headerHeight * 0.2f, Screen.height - informationSize.y - headerHeight * 0.2f, informationSize.x, informationSize.y);
    }


}
