/*
 * Lays out a user's basic info. It shows a heading taken from the search key's display name, a
 * two-column table of battle statistics, and the Facebook name when one is connected. Captions and
 * values are built as labels in one fixed array, placed on a grid, and committed together. The
 * whole section is then given a draw order of -50. The Facebook label is created only for
 * connected users, so its slot may stay null, and each loop over the array checks for that.
 */
using UnityEngine;

using Data;

public class UserDetailDialog_UserInfo : UIComponent{

    private Color mainColor = UIConfig.contentTextColor_Brown;
    private Color subColor = Common.HexToColor("#ac9b86");
    
    public Transform mainJoint_T;
    public Transform facebookJoint_T;
    public Transform facebookNameJoint_T;
    
    private Label[] labels = new Label[10];
    
    public void Setup(BaseUser baseUser){
        
        // Slot 0 is the section heading. Slots 1 to 4 are captions, and slots 5 to 8 are their
        // values.
        labels[0] = AddLabel(mainJoint_T)
            .SetText( baseUser.searchKeyObject.displayName )
            .SetColor( subColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.LowerLeft );

        labels[1] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.basicInfo.battle" )
            .SetColor( mainColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.MiddleLeft );
        labels[2] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.basicInfo.battle.win" )
            .SetColor( mainColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.MiddleLeft );
        labels[3] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.basicInfo.battle.keepWin" )
            .SetColor( mainColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.MiddleLeft );
        labels[4] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.basicInfo.battle.killDeath" )
            .SetColor( mainColor )
            .SetSize( 5.5f )
            .SetTextAnchor( TextAnchor.MiddleLeft );

        // Each value label fills the "@num" placeholder of a localized string with the formatted
        // statistic.
        labels[5] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.basicInfo.battle.battle.value", "@num", Common.NumberText(baseUser.stats.totalRankRace) )
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold(true);
        labels[6] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.basicInfo.battle.win.value", "@num", Common.NumberText(baseUser.stats.totalRankWins) )
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold(true);
        labels[7] = AddLabel(mainJoint_T)
            .SetText( "@ui.userdetail.basicInfo.battle.keepWin.value", "@num", Common.NumberText(baseUser.stats.maxKeepWins) )
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold(true);
        labels[8] = AddLabel(mainJoint_T)
            .SetColor( mainColor )
            .SetSize( 6f )
            .SetTextAnchor( TextAnchor.MiddleRight )
            .SetBold(true);
        // The kill/death line takes three placeholder and value pairs in one object array: the
        // kill count, the death count, and the ratio passed through Common.Round with 2.
        labels[8].SetText( "@ui.userdetail.basicInfo.battle.killDeath.value" , 
                           new object[] {"@kill", Common.NumberText(baseUser.stats.battleKill),
                                   "@death", Common.NumberText(baseUser.stats.battleDeath),
                                   "@ratio", Common.Round(baseUser.stats.killDeathRatio, 2)}
                         );

        labels[0].localX = 20;
        labels[0].localY = -40;

        // Captions are left-anchored at x 60 and values are right-anchored at x 500, so the values
        // line up on their right edges.
        labels[1].localX = 60;
        labels[2].localX = 60;
        labels[3].localX = 60;
        labels[4].localX = 60;
        labels[5].localX = 500;
        labels[6].localX = 500;
        labels[7].localX = 500;
        labels[8].localX = 500;

        // Rows step down 40 units, from -80 to -200. Caption 1 pairs with value 5, 2 with 6, 3
        // with 7 and 4 with 8.
        labels[1].localY = -80;
        labels[2].localY = -120;
        labels[3].localY = -160;
        labels[4].localY = -200;

        labels[5].localY = -80;
        labels[6].localY = -120;
        labels[7].localY = -160;
        labels[8].localY = -200;


        // The Facebook joint is shown or hidden on every Setup to match the connection state.
        if(baseUser.facebook.isFacebookConnected){
            facebookJoint_T.gameObject.SetActive(true);

            labels[9] = AddLabel( facebookNameJoint_T )
                .SetColor( mainColor )
                .SetSize( 5.5f )
                .SetTextAnchor( TextAnchor.MiddleRight );
            labels[9].SetText(baseUser.facebook.facebookName).Commit();

        }else{
            facebookJoint_T.gameObject.SetActive(false);
        }

        for(int i=0; i<labels.Length; i++){
            if( labels[i] != null ){
                labels[i].Commit();
            }
        }

        // Setting drawOrder here puts the sprites at -50 and every created label 5 above that.
        drawOrder = -50;
        
    }

    public new int drawOrder{
        set{
            spritesDrawOrder = value;

            for(int i=0; i<labels.Length; i++){
                if( labels[i] != null ){
                    labels[i].drawOrder = value + 5;
                }
            }

        }
    }


}
