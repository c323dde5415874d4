/*
 * Base for cameras that scale a fixed design resolution to the current screen. Setup reads the
 * screen size and recomputes ratio only when the screen size or either aspect ratio changed. It
 * then calls the subclass's OnCameraSetup, which relies on ratio, screenRatio and fixedRatio being
 * current.
 */
using UnityEngine;

public abstract class iCamera : MonoBehaviour
{
    public Vector2 fixedResolution = new Vector2(0, 0);
    public Vector2 safeResolution = new Vector2(0, 0);
    public Vector2 screenResolution = new Vector2(0, 0);
    public Vector2 calculatedResoultion = new Vector2(0, 0);
    public Vector2 canvasResolution
    {
        get
        {
            // This reads the active camera from Game rather than this instance and clamps its
            // calculated size to its safe size on each axis.
            float width = Game.GetActivityCamera().calculatedResoultion.x > Game.GetActivityCamera().safeResolution.x ?
                          Game.GetActivityCamera().safeResolution.x : Game.GetActivityCamera().calculatedResoultion.x;
            float height = Game.GetActivityCamera().calculatedResoultion.y > Game.GetActivityCamera().safeResolution.y ?
                           Game.GetActivityCamera().safeResolution.y : Game.GetActivityCamera().calculatedResoultion.y;
            return new Vector2(width, height);
        }
    }

    private Vector2 storedScreenResolution = Vector2.zero;
    protected float fixedRatio = 0f, screenRatio = 0f;
    public float ratio = 0f;
    private float storedScreenRatio = 0f, storedFixedRatio = 0f;

    protected abstract void OnCameraSetup();

    public void Setup()
    {
        screenResolution = new Vector2(Screen.width, Screen.height);
        screenRatio = screenResolution.y / screenResolution.x;
        fixedRatio = fixedResolution.y / fixedResolution.x;
        if (storedScreenResolution != screenResolution || storedScreenRatio != screenRatio || storedFixedRatio != fixedRatio)
        {
            // Ratios are height over width, and a screen wider in shape fits by height. Example: a
            // 1080x1920 design on a 1080x1800 screen gives 1.667 < 1.778, so ratio = 1800/1920 =
            // 0.9375.
            if (screenRatio < fixedRatio)
            {
                ratio = screenResolution.y / fixedResolution.y;
            }
            else
            {
                ratio = screenResolution.x / fixedResolution.x;
            }
            storedScreenResolution = new Vector2(screenResolution.x, screenResolution.y);
            storedScreenRatio = screenRatio;
            storedFixedRatio = fixedRatio;
        }

        OnCameraSetup();
    }
}
