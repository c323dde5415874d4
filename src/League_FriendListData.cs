/// <summary>
/// List item data for a friend row holding a user, with its width fixed at construction and a
/// constant height of 100.
/// </summary>
public class League_FriendListData : ListAreaItemData
{
    public Data.BaseUser baseUser;
    private float width;
    public League_FriendListData(Data.BaseUser baseUser, float width)
    {
        this.baseUser = baseUser;
        this.width = width;
    }

    public override float GetWidth()
    {
        return width;
    }

    public override float GetHeight()
    {
        return 100f;
    }

}
