/*
 * Lobby header showing the current user's avatar, name, level progress text and bar, level icon
 * and league panel. Setup creates the elements and hides them through walkInOut, and Refresh fills
 * them from Game.runtimeData.user and reapplies draw order. walkInOut and drawOrder touch every
 * element, so Setup must run before either.
 */
using UnityEngine;

public class Lobby_UserInfo_Panel : UIComponent
{
    public Transform mainJoint_T;

    public Transform headerJoint_T;

    public Transform avatarContainer_T;
    UserAvatar avatar;

    public Transform nameLabelContainer_T;
    Label nameLabel;

    public Transform levelProgressLabelContainer_T;
    Label levelProgressLabel;

    /// <summary>
    /// Its width is set in Refresh from the user's experience fraction.
    /// </summary>
    public tk2dSlicedSprite progressSprite;

    public GameObject leaguePanel_Prefab;
    Home_LeaguePanel leaguePanel;

    Color mainColor = UIConfig.titleTextColor;
    Color subColor = Common.HexToColor("#837058");


    /// <summary>
    /// Created on first access at a fixed spot under the header joint. In practice that first
    /// access is Setup's walkInOut call, and later accesses reuse the same icon.
    /// </summary>
    GameLevelIcon _gameLevelIcon;
    GameLevelIcon gameLevelIcon{
        get
        {
            if(_gameLevelIcon==null)
            {
                _gameLevelIcon = GameLevelIcon.Create(headerJoint_T);
                _gameLevelIcon.localX = 150f;
                _gameLevelIcon.localY = -85f;
                _gameLevelIcon.localScale = 0.8f;
            }
            return _gameLevelIcon;
        }
    }

    public void Setup()
    {
        this.avatar = UserAvatar.Create(avatarContainer_T, 1.2f);

        this.nameLabel = AddLabel(nameLabelContainer_T).SetSize(7f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor("#ffffff").SetBorder(true, new Color(0, 0, 0)).SetBold(true);
        this.levelProgressLabel = AddLabel(levelProgressLabelContainer_T).SetColor("#ffffff").SetSize(6.5f).SetTextAnchor(TextAnchor.MiddleCenter).SetBorder(true, Common.HexToColor("#164575"));

        leaguePanel = Common.InstantiateAt<Home_LeaguePanel>(leaguePanel_Prefab, headerJoint_T);
        // The league panel's callback opens the league view and passes LOBBY as backIndex.
        leaguePanel.Setup(Game.runtimeData.user,()=> {

            ViewController.SwitchView(ViewIndex.LEAGUE,"backIndex",ViewIndex.LOBBY);

        });
        leaguePanel.localX = 410f;
        leaguePanel.localY = -140f;
        // The league panel's inner joint is reset to no rotation.
        leaguePanel.mainJoint_T.localEulerAngles = new Vector3(0f, 0f,0f);



        // Hides every element until a walk-in raises the value.
        walkInOut = 0f;
    }
    /// <summary>
    /// Layers the elements above the base order. With 10, as Refresh uses, the avatar is at 20,
    /// both labels at 30, the level icon at 50 and the league panel at 110.
    /// </summary>
    public int drawOrder
    {
        set
        {
            this.spritesDrawOrder = value;
            this.avatar.drawOrder = value+10;
            this.nameLabel.drawOrder = value + 20;
            this.levelProgressLabel.drawOrder = value + 20;
            this.gameLevelIcon.drawOrder = value + 40;
            this.leaguePanel.drawOrder = value + 100;

        }
    }
    public void Refresh()
    {

        this.avatar.SetAvatar(Game.runtimeData.user);
        nameLabel.SetText(Game.runtimeData.user.name).Commit();
        levelProgressLabel.SetText(Game.runtimeData.user.gameLevel.expPrecentString).Commit();
        gameLevelIcon.Setup(Game.runtimeData.user);

        // Lerp clamps the fraction to 0..1, so the width runs from 50 to 250. A fraction of 0.5
        // gives 150, and the height is kept.
        progressSprite.dimensions = new Vector2(Mathf.Lerp(50f,250f, Game.runtimeData.user.gameLevel.expPrecent),progressSprite.dimensions.y);

        // Draw order is reapplied after every Refresh.
        drawOrder = 10;

    }

    public override void OnButtonTap(Button button)
    {
        base.OnButtonTap(button);

        // Taps go to the league panel after the base handling, so its own button can open the
        // league view.
        leaguePanel.OnButtonTap(button);
    }

    public float walkInOut
    {
        set
        {
            this.spritesAlpha = value;

            this.avatar.alpha = value;
            this.nameLabel.alpha = value;
            this.levelProgressLabel.alpha = value;
            this.gameLevelIcon.alpha = value;
            this.leaguePanel.alpha = value;

        }
    }
}
