/*
 * Fixed MyCard payment button shown in the shop. Setup installs the hover sprite swap and creates
 * three labels with constant localized texts. It then centres the product row, sets the draw order
 * and calls the base Reset. The alpha and draw order setters forward their values to every label
 * that exists.
 */
using UnityEngine;


public class ShopProductItem_MyCard : Button{

	public Transform mainJoint_T;
	public Transform centerJoint_T;
	public Transform productJoint_T;
	public tk2dSlicedSprite backgroundSprite;

	Color mainTextColor = Common.HexToColor("#ffffff");
	/// <summary>
	/// Only slots 0 to 2 are filled; the loops skip the null slots.
	/// </summary>
	Label[] labels = new Label[10];


    public int drawOrder {
        set {
            spritesDrawOrder = value;

			for(var i=0; i<labels.Length; i++){
				if (labels[i] != null){
					labels[i].drawOrder = value+30;
				}
			}
        }
    }

    public float alpha {
        set {
            spritesAlpha = value;

			for(var i=0; i<labels.Length; i++){
				if (labels[i] != null){
					labels[i].alpha = value;
				}
			}
        }
    }

	public void Setup() {
		Button button = this;

		button.onHover = () => {
    		backgroundSprite.SetSprite("MineTypePanelSelected");
		};
		button.onLeave = () => {
    		backgroundSprite.SetSprite("MineTypePanel");
		};
		

		// The texts are set only when a label is created, so calling Setup again does not change
		// them.
		if (labels[0] == null){
			labels[0] = AddLabel(centerJoint_T)
				.SetPosition(0, -35)
				.SetSize(6.5f)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor(this.mainTextColor)
				.SetText("@ui.shop.mycard.title")
				.SetBold(true)
				.SetBorder(true)
				.Commit();
		}
		
		if (labels[1] == null){
			labels[1] = AddLabel(productJoint_T)
				.SetPosition(45, 0)
				.SetSize(7)
				.SetTextAnchor(TextAnchor.MiddleLeft)
				.SetColor(this.mainTextColor)
				.SetText("@ui.shop.mycard.buy")
				.SetBold(true)
				.SetBorder(true)
				.Commit();
		}

		if (labels[2] == null){
			labels[2] = AddLabel(centerJoint_T)
				.SetPosition(0, -330)
				.SetSize(5)
				.SetTextAnchor(TextAnchor.MiddleCenter)
				.SetColor(this.mainTextColor)
				.SetText("@ui.shop.mycard.description")
				.SetBold(true)
				.SetBorder(true)
				.Commit();
		}


		// Centres the row around the label that starts at x 45, in the same way as the list
		// entries.
		productJoint_T.localPosition = new Vector3((labels[1].localX+labels[1].width)/-2f, -90, 0);
		// 510 matches the list entries, keeping this item above masks at sorting order 500.
		drawOrder = 510;
		base.Reset();
	}
}
