/// <summary>
/// The track sections are the numbers the server sends; the theme start and end sections lie
/// apart from them.
/// </summary>
public enum StageSectionId : int
{
	StageSection_Start=901,
	StageSection_End=902,
	StageSection_M_Start=903,
	StageSection_M_End=904
}
