/// <summary>
/// Stored as its int value, the frame rate itself.
/// </summary>
public enum TargetFPS : int
{
	THIRTY=30,
	SIXTY=60
}
