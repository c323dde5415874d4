/*
 * Shows one jewel's name, description, gallery id text, position description and icon in a panel
 * that slides in from the left. Init must complete first: its coroutine hides the panel, waits a
 * frame, sizes the background, and creates four labels and the icon. SetupAndShow fills these in,
 * stacks the position text under the description, and walks the panel in on the first call only.
 */
using System;
using System.Collections;
using UnityEngine;

using Data;
using UnityEngine.UI;

public class Jewel_JewelDetailPanel : UIComponent
{
    public Transform mainJoint_T;
    public Transform containerJoint_T;

    public tk2dSlicedSprite backgroundSprite;

    public Transform jewelIconJoint_T;
    JewelIcon jewelIcon;

    bool isShown = false;

    #region External Data
    private Jewel jewelData;
    #endregion

    #region Color
    private Color headerTextColor = Common.HexToColor("#ffffff");
    private Color mainTextColor = Common.HexToColor("#dddddd");
    #endregion

    #region Label
    private Label[] labels = new Label[10];
    #endregion

    public float contentWidth
    {
        get
        {
            return canvasWidth-760;
        }
    }

    public void Init()
    {
        StartCoroutine(_Init());
    }

    public IEnumerator _Init()
    {
        OnWalkInOut (0f);
        yield return null;

        // Only the width follows the canvas; the prefab's height is kept.
        backgroundSprite.dimensions = new Vector2 (contentWidth, backgroundSprite.dimensions.y);

        labels [0] = AddLabel (containerJoint_T)
            .SetPosition (25f, -35f)
            .SetSize (6.5f)
            .SetTextAnchor (TextAnchor.MiddleLeft)
            .SetColor (headerTextColor)
            .SetBold (true)
            .SetBorder (true).Commit ();

        labels [1] = AddLabel (containerJoint_T)
            .SetPosition (140, -70)
            .SetSize (5.5f)
            .SetTextAnchor (TextAnchor.UpperLeft)
            .SetColor (mainTextColor)
            .SetBold (true)
            .SetBorder (true)
            .SetWordWarp(contentWidth)
            .Commit();

        // Placed 65 units in from the right end of the content width, for example x = 455 when
        // contentWidth is 520.
        labels [2] = AddLabel (containerJoint_T)
            .SetPosition (contentWidth - 65f, -182f)
            .SetTextAnchor (TextAnchor.MiddleCenter)
            .SetSize (5f)
            .SetColor (new Color (1f, 1f, 1f, 1f))
            .SetBorder (true)
            .SetBold (true);

        // Starts at the same position as labels[1]; SetupAndShow moves it below the description
        // once that text's height is known.
        labels [3] = AddLabel (containerJoint_T)
            .SetPosition (140,-70)
            .SetSize (5f)
            .SetTextAnchor (TextAnchor.UpperLeft)
            .SetColor (mainTextColor)
            .SetWordWarp(contentWidth)
            .Commit();

        jewelIcon = JewelIcon.Create (jewelIconJoint_T);

        drawOrder = 10;
    }

    public void SetupAndShow(Data.Jewel jewelData)
    {
        // This is a reference check, so selecting the same jewel object again leaves the labels,
        // the icon and the animation untouched.
        if (this.jewelData == jewelData)
            return;

        this.jewelData = jewelData;

        labels [0].SetText (jewelData.name).Commit ();
        labels [1].SetText (jewelData.description).Commit ();
        labels[2].SetText (jewelData.galleryIdText).Commit ();
        labels[3].SetText (jewelData.positionDescription).Commit ();
        // This line needs labels[1] to be committed first so its height matches the new text. A
        // description at y = -70 with height 60 puts this label at -140.
        labels[3].localY = labels[1].localY - labels[1].height - 10;

        jewelIcon.Setup (jewelData);

        if (isShown == false)
        {
            isShown = true;

            WalkIn (null, 0.2f);
        }
    }


    #region Attribute
    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            // The icon sits 10 above the sprites and the labels 30 above. This needs jewelIcon to
            // exist already, which Init's coroutine ensures.
            jewelIcon.drawOrder = value + 10;

            for (int i = 0; i < labels.Length; ++i)
            {
                if (labels[i] != null)
                {
                    labels[i].drawOrder = value + 30;
                }
            }
        }
    }
    #endregion

    #region Animation
    public override void OnWalkInOut(float offset)
    {
        // Uses the same slide as the action panel: from -(contentWidth + 50) at offset 0 to 0 at
        // offset 1.
        mainJoint_T.localPosition = new Vector3 ((Easing.EaseOutCubic(-contentWidth - 50.0f, 0.0f, offset)), 0, 0);
    }

    public override void WalkOutAndDestroy(Action onComplete = null, float time = 0.2f)
    {
        if (isShown == true)
            base.WalkOutAndDestroy (onComplete, time);
        else
        {
            if (onComplete != null)
                onComplete ();
            this.Destroy ();
        }
    }
    #endregion
}
