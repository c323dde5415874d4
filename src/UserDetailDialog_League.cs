/*
 * Fills the dialog's league section from a BaseUser. It shows an elite badge only for elite users,
 * plus a section title, the current rank's name and group, a season count, and per-tier season
 * counts. Labels are kept in one fixed array, positioned, and committed together at the end of
 * Setup. The drawOrder setter raises the rank icon and every created label by 10, and it needs
 * Setup to have run first because it uses rankIcon.
 */
using UnityEngine;

using Data;

public class UserDetailDialog_League : UIComponent{

    private Color mainColor = UIConfig.contentTextColor_Brown;
    private Color subColor = Common.HexToColor("#ac9b86");
    private Color sub2Color = Common.HexToColor("#ffffff");

    public Transform mainJoint_T;
    public Transform eliteJoint_T;
    public Transform eliteLabelJoint_T;
    public Transform leagueName_T;
    public Transform leaguePoint_T;
    public Transform leagueGroup_T;
    public Transform seasonHistoryJoint_T;
    public Transform rankIconJoint_T;

    private RankIcon rankIcon;
    
    private Label[] labels = new Label[10];
    
    public void Setup(BaseUser baseUser){

        // The elite joint is toggled on every Setup, so it is hidden again for a non-elite user.
        eliteJoint_T.gameObject.SetActive( baseUser.isElite );
        
        labels[0] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.leagueInfo" )
            .SetColor( subColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.LowerLeft );
        labels[1] = AddLabel(eliteLabelJoint_T)
            .SetText( "@ui.userdetail.league.elite" )
            .SetColor( mainColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.MiddleRight );
        labels[2] = AddLabel(leagueName_T)
            .SetText( baseUser.rank.fullName )
            .SetColor( mainColor )
            .SetSize( 7f )
            .SetTextAnchor( TextAnchor.LowerLeft )
            .SetBold(true);
        labels[4] = AddLabel(leagueGroup_T)
            .SetText( baseUser.rank.groupName2Lines )
            .SetColor( subColor )
            .SetSize( 4.8f )
            .SetTextAnchor( TextAnchor.UpperLeft );

        // The season total fills the "@num" placeholder of the localized history string.
        labels[5] = AddLabel(seasonHistoryJoint_T)
            .SetText( "@ui.userdetail.league.history", "@num", Common.NumberText(baseUser.stats.totalSeason) )
            .SetColor( subColor )
            .SetSize( 5f )
            .SetTextAnchor( TextAnchor.LowerLeft );
        // The rankWood, rankBronze and rankSliver counts are summed into one figure, so 3, 2 and 1
        // show as 6. Gold, platium and diamond each get their own label.
        labels[6] = AddLabel(seasonHistoryJoint_T)
            .SetText( Common.NumberText( baseUser.stats.rankWood + baseUser.stats.rankBronze + baseUser.stats.rankSliver ) )
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold( true );
        labels[7] = AddLabel(seasonHistoryJoint_T)
            .SetText( Common.NumberText( baseUser.stats.rankGold ) )
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold( true );
        labels[8] = AddLabel(seasonHistoryJoint_T)
            .SetText( Common.NumberText( baseUser.stats.rankPlatium ) )
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold( true );
        labels[9] = AddLabel(seasonHistoryJoint_T)
            .SetText( Common.NumberText( baseUser.stats.rankDiamond ) )
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold( true );

        // The four tier counts form a 2 by 2 grid on the history joint, at x 100 and 200 and at y
        // -30 and -70.
        labels[6].localX = 100;
        labels[6].localY = -30;

        labels[7].localX = 200;
        labels[7].localY = -30;

        labels[8].localX = 100;
        labels[8].localY = -70;

        labels[9].localX = 200;
        labels[9].localY = -70;

        labels[0].localX = 20;
        labels[0].localY = -40;
        
        rankIcon = RankIcon.Create(rankIconJoint_T);
        rankIcon.isShowPointPanel = true;
        rankIcon.Setup(baseUser, true);

        // The null check skips array slots that Setup does not fill. Commit runs after all the
        // texts and positions above have been set.
        for(int i=0; i<labels.Length; i++){
            if( labels[i] != null ){
                labels[i].Commit();
            }
        }
        
    }

    public new int drawOrder{
        set{
            spritesDrawOrder = value;
            rankIcon.drawOrder = value + 10;

            // The same null guard applies here, so only labels created in Setup are reordered.
            for(int i=0; i<labels.Length; i++){
                if( labels[i] != null ){
                    labels[i].drawOrder = value + 10;
                }
            }
        }
    }


}
