/*
 * Builds character display objects. Both Load overloads instantiate the CharacterObject prefab
 * under the given parent through PrefabLoader. They then hand it to the matching Setup overload,
 * which builds body parts, accessories and animators. The PlayerControl overload also binds that
 * control and takes the outlook set from the player's current character.
 */
using UnityEngine;

public class CharacterLoader : iMono
{
    private static CharacterLoader _instance = null;
    private static CharacterLoader instance
    {
        get
        {
            // Created lazily on the first read and reused on every later read.
            if (_instance == null)
            {
                _instance = Game.CreateSystemComponent<CharacterLoader>("[CharacterLoader]");
            }
            return _instance;
        }
    }

    public static CharacterObject Load(Data.OutlookSet outlookSet, Transform parent, AnimationType animationType = AnimationType.NORMAL)
    {
        CharacterObject characterObject = PrefabLoader.Load<CharacterObject>(PrefabID.CharacterObject_Prefab, parent);
        characterObject.Setup(outlookSet, animationType);
        return characterObject;
    }

    public static CharacterObject Load(PlayerControl playerControl, Transform parent, AnimationType animationType = AnimationType.NORMAL)
    {
        CharacterObject characterObject = PrefabLoader.Load<CharacterObject>(PrefabID.CharacterObject_Prefab, parent);
        characterObject.Setup(playerControl, playerControl.player.currentCharacter.outlookSet, animationType);
        return characterObject;
    }
}
