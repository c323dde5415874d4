/*
 * One tile of the result summary, showing league points and any tier change. Setup stores the gain
 * and builds ranks for the current season from the old and new peak points. If the tile is
 * covered, Setup hides the labels and shows a cover sprite. Init skips covered tiles and zero
 * gains; otherwise it counts the points, then shows the new tier when the rank type changed.
 * FixedUpdate plays the roll sound while counting.
 */
using System;
using UnityEngine;

public class ResultOverViewPanel_LeagueOption : UIComponent
{
    public Transform mainJoint;
    Label titleLabel;
    Label valueLabel;

    int leaguePointGain;

    Data.Rank fromRank;
    Data.Rank toRank;

    public tk2dSprite coverSprite;


    bool isPrivateRoom = false;
    /// <summary>
    /// A private room is always covered. Otherwise the tile is covered only in BO3 rank mode when
    /// bo3_1 is not STANDYBY. This is read from live runtime data on every access.
    /// </summary>
    bool isCovered
    {
        get
        {
            if(isPrivateRoom)
            {
                return true;
            }
            else
            {
                if (Game.runtimeData.user.rank.currentRankMode == Data.RankMode.CURRENT_BO3)
                {
                    if (Game.runtimeData.user.rank.bo3_1 == Data.BO3Status.STANDYBY)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
    }

    bool isRolling;

    float currentInterval = 0;
    float interval = 0.065f;

    public int drawOrder
    {
        set
        {
            spritesDrawOrder = value;
            titleLabel.drawOrder = value + 20;
            valueLabel.drawOrder = value + 20;
        }
    }

    public float alpha
    {
        set
        {
            spritesAlpha = value;
            titleLabel.alpha = value;
            valueLabel.alpha = value;
        }
    }

    public void Setup(bool isPrivateRoom, int leaguePointGain, int fromPeakPoint, int toPeakPoint)
    {
        this.isPrivateRoom = isPrivateRoom;
        this.leaguePointGain = leaguePointGain;
        // Both ranks use the current season, with the same peak point passed as both numeric
        // arguments.
        this.fromRank = new Data.Rank(Game.runtimeData.leagueData.currentSeason, fromPeakPoint, fromPeakPoint); ;
        this.toRank = new Data.Rank(Game.runtimeData.leagueData.currentSeason, toPeakPoint, toPeakPoint);

        titleLabel = AddLabel(mainJoint)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(new Color(1, 1, 1))
            .SetBold(true)
            .SetBorder(true)
            .SetSize(8.5f)
            .Commit();
        titleLabel.localY = -40;

        valueLabel = AddLabel(mainJoint)
            .SetTextAnchor(TextAnchor.MiddleCenter)
            .SetColor(new Color(1, 1, 1))
            .SetBold(true)
            .SetBorder(true)
            .SetSize(13.5f)
            .Commit();
        valueLabel.localY = 10;

        // A covered tile hides both labels and shows the cover sprite instead.
        titleLabel.SetActive(!isCovered);
        valueLabel.SetActive(!isCovered);
        coverSprite.gameObject.SetActive(isCovered);

        ValueChange(0);
        OnWalkInOut(0);
    }

    public void Init(Action onComplete)
    {
        // Covered tiles and zero gains call back at once. A negative gain is still animated,
        // unlike in the coin tile.
        if(isCovered)
        {
            onComplete();
        }
        else if (leaguePointGain == 0)
        {
            onComplete();
        }
        else
        {
            isRolling = true;

            Common.iTweenChange(gameObject, 0.5f,
                   (offset) =>
                   {
                       // For a gain of -40 at offset 0.5, Lerp gives -20.
                       ValueChange(Mathf.RoundToInt(Mathf.Lerp(0, leaguePointGain, offset)));
                   },
                   () =>
                   {
                       isRolling = false;
                       ValueChange(leaguePointGain);

                       // This branch runs whenever fullType differs, so a drop in rank also shows
                       // the tier display. In that case, after 0.5 s the tier name replaces the
                       // number, the division name becomes the title, and onComplete follows 1.5 s
                       // later.
                       if (fromRank.fullType == toRank.fullType)
                       {
                           Common.RunDelayAction(onComplete, 0.5f);
                       }
                       else
                       {
                           // 티어업시
                           Common.RunDelayAction(() =>
                           {
                               AudioManager.sfx.Play(SfxIds.UI_LEVEL_UP);
                               valueLabel.SetText(toRank.tierName).Commit();
                               titleLabel.SetText(toRank.divisionName).Commit();
                               titleLabel.localY = -50;

                               Common.RunDelayAction(onComplete, 1.5f);
                           }, 0.5f);

                       }
                   });
        }
    }



    public override void OnWalkInOut(float offset)
    {
        mainJoint.localPosition = new Vector3(0, Easing.EaseOutBack(-100, 0, offset), 0);
        alpha = offset;

        base.OnWalkInOut(offset);
    }

    void ValueChange(int value)
    {
        string text = Common.NumberText(value);

        // Zero and positive values get a leading "+". Negative values keep whatever NumberText
        // produces.
        if (value >= 0)
        {
            text = "+" + text;
        }

        valueLabel.SetText(text).Commit();
        titleLabel.SetText("@keyword.leaguePoints").Commit();
    }

    private void FixedUpdate()
    {
        if (currentInterval > interval)
        {
            currentInterval = 0;

            if (isRolling)
            {
                AudioManager.sfx.Play(SfxIds.UI_ROLL);
            }
        }
        // The timer runs all the time, but the roll sound plays only while isRolling is set.
        currentInterval += Time.deltaTime;
    }
}
