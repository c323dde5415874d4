/*
 * Plays an egg sound chosen by an integer code: 1 open, 2 draw, 3 raise, 4 shake and 10 ground;
 * any other value, such as 5, plays nothing.
 */
using UnityEngine;

public class Fairy_PlatformEggEvent : iMono {

    public void PlaySound(int value) {
        if (value == 1) {
            AudioManager.sfx.Play(SfxIds.UI_EGG_OPEN);
        }
        if (value == 2) {
            AudioManager.sfx.Play(SfxIds.UI_EGG_DRAW);
        }
        if (value == 3) {
            AudioManager.sfx.Play(SfxIds.UI_EGG_RAISE);
        }
        if (value == 4) {
            AudioManager.sfx.Play(SfxIds.UI_EGG_SHAKE);
        }
        if (value == 10) {
            AudioManager.sfx.Play(SfxIds.UI_EGG_GROUND);
        }
    }

}
