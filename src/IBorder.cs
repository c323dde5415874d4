/// <summary>
/// Holds four edge distances; the single-value constructor sets all sides alike, while the
/// parameterless one leaves them at zero.
/// </summary>
public class IBorder {
	public float top;
	public float bottom;
	public float left;
	public float right;

	public IBorder() {}

	public IBorder(float top, float bottom, float left, float right) {
		this.top = top;
		this.bottom = bottom;
		this.left = left;
		this.right = right;
	}

	public IBorder(float all) {
		this.top = all;
		this.bottom = all;
		this.left = all;
		this.right = all;
	}
}
