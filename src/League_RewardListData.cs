/// <summary>
/// Holds one reward-tier row for the league overview list: display strings, sprite names and an
/// optional reward. ListArea reads the caller-chosen width and a fixed 140-unit height through
/// GetWidth and GetHeight.
/// </summary>
public class League_RewardListData : ListAreaItemData
{
	private float width;

	public string rankName = string.Empty;
	public string rankSpriteName = string.Empty;
	public string rankMarkSpriteName = string.Empty;
	public string description = string.Empty;
	public string pointRange = string.Empty;
	public Data.Reward reward;


	public League_RewardListData(string rankName, string pointRange, string rankSpriteName, string rankMarkSpriteName, string description, Data.Reward reward, float width)
	{
		this.rankName = rankName;
		this.pointRange = pointRange;
		this.reward = reward;
		this.width = width;
		this.description = description;
		this.rankSpriteName = rankSpriteName;
		this.rankMarkSpriteName = rankMarkSpriteName;
	}

	public override float GetWidth() 		{ return this.width;  }
	public override float GetHeight() 		{ return 140f; }
}
