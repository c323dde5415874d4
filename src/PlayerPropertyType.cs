/// <summary>
/// A single player property key, LOADING_PROGRESS, at 0; with no underlying type given, the enum is
/// int.
/// </summary>
public enum PlayerPropertyType
{
    LOADING_PROGRESS = 0
}
