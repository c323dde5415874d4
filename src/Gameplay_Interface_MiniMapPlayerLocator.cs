/*
 * Draws one player's avatar marker on the minimap. Setup picks the border style, a grey tint and
 * an avatar texture. The texture is loaded asynchronously from the Facebook profile picture when
 * the player is connected, otherwise it comes from the character preset. UpdatePosition reorders
 * and rescales the marker when the player's rank changes. OnEventUpdate plays a spin-and-colour
 * tween for race events or a squash-and-rise exit for END_GAME, with eventHandler carrying those
 * tweens.
 */
using UnityEngine;

public class Gameplay_Interface_MiniMapPlayerLocator : UIComponent
{
    public GameObject eventHandler;
    public Transform mainJoint_T;

    public tk2dSprite border_Sprite;

    public Transform avatarJoint_T;
    public MeshRenderer avatar_R;
    public MeshFilter mesh_MF;

    public Gradient eventGradient;

    private Color[] meshColors = new Color[0];
    /// <summary>
    /// Sets every vertex colour of the mesh to one value; the array is sized from the vertex count
    /// on first use and reused afterwards.
    /// </summary>
    public Color meshColor
    {
        set
        {
            if (meshColors.Length == 0)
            {
                meshColors = new Color[mesh_MF.mesh.vertexCount];
            }

            for (int i = 0; i < meshColors.Length; i++)
            {
                meshColors[i] = value;
            }

            mesh_MF.mesh.colors = meshColors;
        }
    }

    public void Setup(Data.Player player)
    {
        border_Sprite.SetSprite(player.isMe ? "MiniMap_PlayerLocator_BorderMe" : "MiniMap_PlayerLocator_BorderOther");
        meshColor = new Color(0.5f, 0.5f, 0.5f);

        if (player.facebook.isFacebookConnected)
        {
            string profilePicUrl = FacebookController.GetProfilePicUrl(player.facebook.facebookUid, new Vector2(100, 100));

            downloadUrl = profilePicUrl;
            TextureDownloader.GetTexture(profilePicUrl, new Vector2(100, 100), (isDone, textureCache) =>
            {
                // downloadUrl holds the most recently requested URL, so a callback for an earlier
                // request does not overwrite the avatar.
                if (textureCache.downloadUrl == downloadUrl)
                {
                    SetAvatar(textureCache.texture);
                }
            });
        }
        else
        {
            SetAvatar(RSProductionData.Get().characterSettingPresetDict[player.currentCharacter.characterId].avatarIconTexture);
        }
    }

    private void SetAvatar(Texture2D texture)
    {
        avatar_R.material.mainTexture = texture;
    }

    /// <summary>
    /// The border always sorts one above the avatar so that it draws on top.
    /// </summary>
    public int drawOrder
    {
        set
        {
            avatar_R.sortingOrder = value;
            border_Sprite.SortingOrder = value + 1;
        }
    }

    private string downloadUrl = string.Empty;
    private int currentPosition = -1;
    public void UpdatePosition(Data.Player player)
    {
        int playerRank = player.playerControl.physicsControl.rank;

        // Nothing changes while the rank stays the same, so the scale tween only restarts when the
        // rank changes.
        if (currentPosition == playerRank)
        {
            return;
        }

        currentPosition = playerRank;
        // Better ranks draw on top: rank 1 gives 30 and rank 4 gives 15, while the local player is
        // forced to 35, above everyone.
        drawOrder = (5 - currentPosition) * 5 + 10;

        if (player.isMe)
        {
            drawOrder = 35;
        }

        // Stopping first lets the new tween start from whatever scale the interrupted one reached.
        iTween.Stop(mainJoint_T.gameObject);
        float fromScale = mainJoint_T.localScale.x;
        // Each rank shrinks the marker by 5%: rank 1 gives 0.85 × 0.95 = 0.8075, and rank 2 gives
        // about 0.767.
        float toScale = 0.85f * Mathf.Pow(0.95f, (float)currentPosition);

        Common.iTweenChange(mainJoint_T.gameObject, 0.3f, (offset) =>
        {
            float scale = Easing.EaseOutBack(fromScale, toScale, offset);
            mainJoint_T.localScale = new Vector3(scale, scale, scale);
        });
    }

    public void OnEventUpdate(MiniMapEvent miniMapEvent)
    {
        float rotationZFrom = 0;
        float rotationZTo = 0;

        float rotationYFrom = 0;
        float rotationYTo = 0;

        // A hit spins the avatar two turns one way and a trap two turns the other way, while death
        // flips the whole marker two turns about y. Other events leave every target at 0.
        switch (miniMapEvent)
        {
            case MiniMapEvent.HIT_BY_ITEM:
                rotationZTo = 720f;
                break;
            case MiniMapEvent.TRAP:
                rotationZTo = -720f;
                break;
            case MiniMapEvent.DEAD:
                rotationYTo = 720f;
                break;
        }

        // Cancels any running event tween so the new event replaces it.
        iTween.Stop(eventHandler);

        if (miniMapEvent == MiniMapEvent.END_GAME)
        {
            border_Sprite.color = new Color(0.5f, 0.5f, 0.5f);
            meshColor = new Color(0.5f, 0.5f, 0.5f);
            mainJoint_T.localEulerAngles = Vector3.zero;
            avatarJoint_T.localEulerAngles = Vector3.zero;

            Common.iTweenChange(eventHandler, 0.25f, (offset) =>
            {
                mainJoint_T.localScale = new Vector3(Easing.EaseInBack(1f, 0.3f, offset), Easing.EaseInBack(1f, 2f, offset), 1f);
                mainJoint_T.localPosition = new Vector3(0f, Easing.EaseInBack(0f, 100f, offset), 0f);
            });
        }
        else
        {
            Common.iTweenChange(eventHandler, 1f, (offset) =>
            {
                border_Sprite.color = eventGradient.Evaluate(offset);
                meshColor = eventGradient.Evaluate(offset);
                avatarJoint_T.localEulerAngles = new Vector3(0, 0, Easing.Linear(rotationZFrom, rotationZTo, offset));
                mainJoint_T.localEulerAngles = new Vector3(0, Easing.Linear(rotationYFrom, rotationYTo, offset), 0);
            });
        }
    }
}
