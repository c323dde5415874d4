/*
 * Shows a label and four small character icons, each switched between a normal sprite and its
 * N-suffixed sprite by whether its flag is set in a CharacterId mask. Create loads the prefab
 * under a parent and runs Setup at once.
 */
using UnityEngine;

public class CharacterAvailability : UIComponent {
	
	public tk2dSprite icon01_Sprite;
	public tk2dSprite icon02_Sprite;
	public tk2dSprite icon03_Sprite;
	public tk2dSprite icon04_Sprite;
	
	public Transform labelContainer; Label _label;
	
	public static CharacterAvailability Create(Transform parent, CharacterId availableCharacter){
		CharacterAvailability ca = PrefabLoader.Load<CharacterAvailability>(PrefabID.CharacterAvailability_Prefab,parent);
		ca.Setup(availableCharacter);
		return ca;
	}

	/// <summary>
	/// Built once on first read and then reused, so repeated Setup calls add no extra labels.
	/// </summary>
	Label label{ get{
			if(_label == null){
				_label = Label.Create(labelContainer);
				_label.SetSize(6.5f)
					.SetTextAnchor(TextAnchor.MiddleCenter)
					.SetDrawOrder(4,DrawLayerIds.DEFAULT)
					.SetColor(new Color(0.4f,0.4f,0.4f))
					.SetText("@ui.characterAvailability")
					.Commit();
			}
			return _label;
		}
	}
	
	public void Setup(CharacterId availableCharacter){
		label.Commit();
		// The masked value equals the flag only when every bit of that flag is set, so an empty
		// mask gives all four N sprites.
		icon01_Sprite.SetSprite((availableCharacter&CharacterId.DESMOND)==CharacterId.DESMOND?"CharacterSmall01":"CharacterSmall01N");
		icon02_Sprite.SetSprite((availableCharacter&CharacterId.LIZ)==CharacterId.LIZ?"CharacterSmall02":"CharacterSmall02N");
		icon03_Sprite.SetSprite((availableCharacter&CharacterId.KAPU)==CharacterId.KAPU?"CharacterSmall03":"CharacterSmall03N");
		icon04_Sprite.SetSprite((availableCharacter&CharacterId.PAGO)==CharacterId.PAGO?"CharacterSmall04":"CharacterSmall04N");
	}
}
