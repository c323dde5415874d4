/// <summary>
/// Language ids valued 1 to 8 without gaps; none is 0, so a default value names no language.
/// </summary>
public enum LanguageId : int
{
    EN=1,
	TH=2,
	ID=3,
	JP=4,
	KR=5,
	ZH_TW=6,
	CN=7,
    Pt_Br=8
}
