/*
 * Shows a player level number on a panel sprite and switches to the max-level panel at the cap.
 * Each Setup overload sets the lazily built label and the panel sprite. The alpha and drawOrder
 * setters also create the label if it does not exist yet.
 */
using UnityEngine;

public class GameLevelIcon : UIComponent {

	GameLevel gameLevel;
	public tk2dSprite panelSprite;
	
	public MeshRenderer expPanel_MR;
	public MeshRenderer expProgress_MR;
	
	Label _levelLabel;
	Color lightColor = new Color(0.95f,0.95f,0.95f,1f);

	public static GameLevelIcon Create(Transform parent){
		GameLevelIcon gli = PrefabLoader.Load<GameLevelIcon>(PrefabID.GameLevelIcon_Prefab,parent);
		return gli;
	}

	public float alpha{ set{
			spritesAlpha = value;
			levelLabel.alpha = value;
		}}
	
	public int drawOrder{ set{
			spritesDrawOrder = value;
			// Stacks the exp panel, the progress bar and the label one above another over the
			// sprites.
			expPanel_MR.sortingOrder = value +1;
			expProgress_MR.sortingOrder = value +2;
			levelLabel.drawOrder = value +3;
		}}
	
	public void Setup(Data.BaseUser baseUser){
		Setup(baseUser.gameLevel);
	}
	
	public void Setup(int level){
		levelLabel.SetText(level.ToString()).Commit();
		// This overload treats 30 or more as max level, while the GameLevel overload asks
		// isMaxLevel.
		panelSprite.SetSprite(level >= 30 ? "UI_LevelPanelMax" : "UI_LevelPanel" );
	}
	Label levelLabel{ get{
			if(_levelLabel == null){
				_levelLabel = AddLabel(transform)
					.SetSize(7.5f)
						.SetTextAnchor(TextAnchor.MiddleCenter)
						.SetBorder(true, new Color(0,0,0))
						.SetColor(lightColor)
						.SetBold(true);
			}
			return _levelLabel;
		}}
	
	public void Setup(GameLevel gameLevel){
		// Only this overload keeps the level object.
		this.gameLevel = gameLevel;
		levelLabel.SetText(gameLevel.level.ToString()).Commit();
		panelSprite.SetSprite(gameLevel.isMaxLevel ? "UI_LevelPanelMax" : "UI_LevelPanel");
	}
}
