/*
 * Fades the landing sprite in and out. OnSetup makes it fully transparent, OnWalkIn tweens alpha
 * from 0 to 1 over one second, and OnWalkOut tweens it from 1 to 0, each then calling its
 * callback.
 */
using UnityEngine;

public class LandingThemeBackground : BackgroundTemplate 
{
    public tk2dSlicedSprite backgroundSprite;

    public override void OnSetup()
    {
        // Only alpha changes, and the sprite's RGB is kept as authored.
        this.backgroundSprite.color = new Color(backgroundSprite.color.r, backgroundSprite.color.g, backgroundSprite.color.b, 0);
    }

    public override void OnWalkIn(System.Action onWalkInCompleted)
    {
        Common.iTweenChange(this.gameObject, 1, delegate(float offset) {
            backgroundSprite.color = new Color(backgroundSprite.color.r, backgroundSprite.color.g, backgroundSprite.color.b, offset);
        }, onWalkInCompleted);
    }

    public override void OnWalkOut(System.Action onWalkOutCompleted)
    {
        Common.iTweenChange(this.gameObject, 1, delegate(float offset) {
            backgroundSprite.color = new Color(backgroundSprite.color.r, backgroundSprite.color.g, backgroundSprite.color.b, 1 - offset);
        }, onWalkOutCompleted);
    }
}
