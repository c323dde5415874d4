/*
 * Draws a fill fraction as the width of a sliced sprite. Refresh stores the value, hides the
 * sprite for values at or below 0.009, and otherwise sets the width to maxSize times the clamped
 * fraction, raised to at least minSize. Awake starts the bar empty.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public tk2dSlicedSprite sprite;
    public float minSize = 0f;

	public float maxSize = 100f;

	public float height = 0f;
	
	private float _current = 0f;

    public float _minSize {
        get {
            // A negative minSize is treated as 0, and maxSize is never allowed below it.
            return Mathf.Max(minSize, 0f);
        }
    }

    public float _maxSize {
        get {
            return Mathf.Max(_minSize, maxSize);
        }
    }

    public float _height {
        get {
            return Mathf.Abs(height);
        }
    }

    public float _width {
        get {
            float progress = Mathf.Clamp(_current, 0f, 1f);
            float targetWidth = _maxSize * progress;
            // With maxSize 100, minSize 20 and current 0.1, the width is 10, which is raised to
            // 20.
            if (targetWidth <= _minSize) {
                targetWidth = _minSize;
            }
            return targetWidth;
        }
    }

    void Awake() {
        Refresh(0f);
    }

    public void Refresh(float current)
    {
        this._current = current;
        // Near-zero progress hides the sprite instead of drawing a minimum-width sliver.
        if (_current <= 0.009f) {
            sprite.gameObject.SetActive(false);
        } else {
            sprite.gameObject.SetActive(true);
            sprite.dimensions = new Vector2(_width, _height);
        }
    }
}
