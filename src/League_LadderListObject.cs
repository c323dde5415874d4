/*
 * Shows one ladder tier as a rank icon under rankIconJoint_T, created on first use. Reset re-reads
 * the row data and refreshes the icon, and the ladder panel calls it again whenever the selection
 * changes.
 */
using UnityEngine;

public class League_LadderListObject : ListAreaItemObject {
    public Transform rankIconJoint_T;

    RankIcon _rankIcon;

    RankIcon rankIcon {
        get {
            if(_rankIcon == null) {
                _rankIcon = RankIcon.Create(rankIconJoint_T);
            }

            return _rankIcon;
        }
    }
    
    League_LadderListData ladderListData;

    public Transform mainJoint;

    public override void Reset() {
        ladderListData = (League_LadderListData)listData;
        
        rankIcon.Setup(ladderListData.rank, true);

        // Puts the sprites at 110 and the rank icon 10 above them at 120.
        drawOrder = 110;
    }
    
    int drawOrder {
        set {
            spritesDrawOrder = value;
            rankIcon.drawOrder = value + 10;
        }
    }
}
