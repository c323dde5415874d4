/*
 * Avatar button that shows a user's picture inside a border chosen by user state.
 * Facebook-connected users get the default texture at once, and then their profile picture once an
 * asynchronous fetch returns. Other users get the default texture or, for base users, their
 * current character's icon. donwloadUrl remembers the latest requested picture, so a late download
 * for an earlier request is ignored.
 */
using UnityEngine;
using System.Linq;

public class UserAvatar : Button
{
    public Transform mainJoin_T;
	public Renderer avatarRenderer;
    public MeshFilter avatarMeshFilter;
    public tk2dSprite borderSprite;
    public Texture2D defaultTexture;
     
    string donwloadUrl = string.Empty; 
 
    /// <summary>
    /// Scale applies to the inner joint, not the root. Draw order 0, alpha 1 and the disabled flag
    /// are set again on every load, including reused pooled instances.
    /// </summary>
    public static UserAvatar Create(Transform parentTransform, float scale = 1f)
	{
		
		UserAvatar userAvatar = UIComponentPool.Load<UserAvatar>(PrefabID.UserAvatar_Prefab, parentTransform);

        userAvatar.mainJoin_T.localScale = new Vector3(scale,scale,scale);

        userAvatar.drawOrder = 0;

        userAvatar.alpha = 1f;

        userAvatar.isEnable = false;

		return userAvatar;
	}

    public int drawOrder
    {
        set
        {
            this.avatarRenderer.sortingOrder = value;
            this.borderSprite.SortingOrder = value + 1;
        }
    }

    /// <summary>
    /// Write-only. Gives every vertex of the avatar mesh the colour (1,1,1,value), and gives the
    /// border sprite the same alpha.
    /// </summary>
    public float alpha
    {
        set
        {
            var avatarColors = new Color[this.avatarMeshFilter.mesh.vertices.Count()];

            for(int i=0; i < this.avatarMeshFilter.mesh.vertices.Count(); i++)
            {
                avatarColors[i] = new Color(1,1,1,value);
            }

            this.avatarMeshFilter.mesh.colors = avatarColors;

            this.borderSprite.color = new Color(1,1,1,value);
        }
    }

    public void SetAvatar(Data.LeagueUser leagueUser)
    {
        // Cleared first, so a download still pending for a previous user no longer matches.
        donwloadUrl = string.Empty; 

        if(leagueUser.facebook.isFacebookConnected)
        {
            Vector2 size = new Vector2(100, 100);

            string pictureUrl = FacebookController.GetProfilePicUrl(leagueUser.facebook.facebookUid, size);

            donwloadUrl = pictureUrl;

            SetAvatar(defaultTexture);
            
            // The callback compares the returned cache's URL with donwloadUrl, so only the most
            // recent request is applied.
            TextureDownloader.GetTexture(pictureUrl, size, (isDone, textureCache) =>
            {
                if(textureCache.downloadUrl == donwloadUrl)
                {
                    SetAvatar(textureCache.texture);
                }
            });
        }
        else
        {
            SetAvatar(defaultTexture);
        }

        //border

        if(leagueUser.isMe)
        {
            // The local player's avatar uses the Me borders and everyone else uses the Other
            // borders, each with an Elite variant.
            this.borderSprite.SetSprite(leagueUser.isElite ? "AvatarBorder_MeElite" : "AvatarBorder_Me");
        }
        else
        {
            this.borderSprite.SetSprite(leagueUser.isElite ? "AvatarBorder_OtherElite" : "AvatarBorder_Other");
        }

    }

    /// <summary>
    /// Always fetches a profile picture and always uses the plain Other border; donwloadUrl is
    /// overwritten directly with the new URL.
    /// </summary>
    public void SetAvatar(Data.FacebookUser facebookUser)
    {
        Vector2 size = new Vector2(100, 100);

        string pictureUrl = FacebookController.GetProfilePicUrl(facebookUser.facebookUid, size);

        donwloadUrl = pictureUrl;

        SetAvatar(defaultTexture);
        
        TextureDownloader.GetTexture(pictureUrl, size, (isDone, textureCache) =>
        {
            if(textureCache.downloadUrl == donwloadUrl)
            {
                SetAvatar(textureCache.texture);
            }
        });

        //border

        this.borderSprite.SetSprite("AvatarBorder_Other");
    }

    public void SetAvatar(Data.BaseUser baseUser)
    {
        donwloadUrl = string.Empty; 

        if(baseUser.facebook.isFacebookConnected)
        {
            Vector2 size = new Vector2(100, 100);

            string pictureUrl = FacebookController.GetProfilePicUrl(baseUser.facebook.facebookUid, size);

            donwloadUrl = pictureUrl;

            SetAvatar(defaultTexture);
            
            TextureDownloader.GetTexture(pictureUrl, size, (isDone, textureCache) =>
            {
                if(textureCache.downloadUrl == donwloadUrl)
                {
                    SetAvatar(textureCache.texture);
                }
            });
        }
        else
        {
            // Base users without a linked account show their current character's icon instead of
            // the default texture.
            SetAvatar(baseUser.currentCharacter.characterId);
        }

        //border

        if(baseUser.isMe)
        {
            this.borderSprite.SetSprite(baseUser.isElite ? "AvatarBorder_MeElite" : "AvatarBorder_Me");
        }
        else
        {
            this.borderSprite.SetSprite(baseUser.isElite ? "AvatarBorder_OtherElite" : "AvatarBorder_Other");
        }

    }

    /// <summary>
    /// If the preset dictionary has no entry for the character, the texture stays as it was and
    /// only the border changes.
    /// </summary>
    public void SetAvatar(CharacterId characterId)
    {
        int characterIndex = Common.CharacterEnum2CharacterId(characterId);

        if(RSProductionData.Get().characterSettingPresetDict.ContainsKey(characterId))
        {
            SetAvatar(RSProductionData.Get().characterSettingPresetDict[characterId].avatarIconTexture);
        }

        //border

        this.borderSprite.SetSprite("AvatarBorder_Other");

    }

    /// <summary>
    /// Does nothing unless the renderer exists and its object has a MeshRenderer. A null texture
    /// falls back to defaultTexture.
    /// </summary>
    void SetAvatar(Texture2D texture = null)
    {
        if(avatarRenderer == null)
        {
            return;
        }

        if(avatarRenderer.GetComponent<Renderer>() == null)
        {
            return;
        }

        if(avatarRenderer.GetComponent<MeshRenderer>() == null)
        {
            return;
        }

        if(texture != null)
        {
            avatarRenderer.material.mainTexture = texture;
        }
        else
        {
            avatarRenderer.material.mainTexture = defaultTexture;
        }
    }

}
