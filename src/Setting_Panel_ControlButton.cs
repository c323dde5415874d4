/*
 * Settings control button with an icon and a text label. Setup creates the label as transparent
 * white and starts hidden, so it must run before Refresh or walkInOut. walkInOut fades the label
 * and sprites together.
 */
using UnityEngine;
using Data;
using API;

public class Setting_Panel_ControlButton : Button {

	public tk2dSprite iconSprite;
	public Transform nameLabelContainer_T;
	private Label nameLabel;

	public void Setup () {
		
		nameLabel = AddLabel ( nameLabelContainer_T );
		nameLabel.SetColor ( new Color ( 1.0f , 1.0f , 1.0f , 0.0f ) ).SetSize ( 6.5f ).SetDrawOrder ( 20 , DrawLayerIds.DEFAULT ).SetTextAnchor ( TextAnchor.MiddleCenter );
		nameLabel.Commit ();
		
		walkInOut = 0.0f;
	}

	/// <summary>
	/// An empty or missing icon name keeps the current sprite, which is how the language and
	/// frame-rate buttons only change text.
	/// </summary>
	public void Refresh ( string name , string iconSpriteName = "" ){

		if ( ! string.IsNullOrEmpty ( iconSpriteName ) ){
			iconSprite.SetSprite ( iconSpriteName );
		}
		nameLabel.SetText ( name ).Commit ();
	}
	
	public override void OnWalkInOut (float offset) {
		
		walkInOut = offset;
		
		base.OnWalkInOut (offset);
	}
	
	public float walkInOut{
		set{

			nameLabel.SetColor ( new Color ( 1.0f , 1.0f , 1.0f , value ) );
			nameLabel.Commit ();

			spritesAlpha = value;
		}
	}

}
