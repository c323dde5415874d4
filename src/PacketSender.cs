/*
 * Converts gameplay events and periodic player state into pipe-delimited strings and back.
 * EventPackage is built locally from a player and an event type. It is stamped with the network
 * time, the player's position, and a short random hash signed by the player's battle validation.
 * GetPackage writes eight fields, and the string constructor reads them back, resolving the player
 * through the current match. SyncPackage does the same with seven fields for position, character
 * data, action type and coins. Both types expose isValid so a receiver can drop packages whose
 * fields did not parse or resolve.
 */
using UnityEngine;

/// <summary>
/// One discrete gameplay event; the parsed eventType decides which one of the item, skill or
/// emotion payloads is filled and serialized.
/// </summary>
public class EventPackage
{
    public Data.Player player;

    public double packageTime;

    public Vector3 position;

    public EventPackageType eventType;

    public Data.PlayerItemData playerItemData;

    public Data.UserItemData userItemData;

    public Data.PlayerSkillData playerSkillData;

    public int emotionId;

    /// <summary>
    /// hash is eight hex characters taken from a GUID, and v is the value the sender's battle
    /// validation derives from it; isValid runs the check again on receipt.
    /// </summary>
    public string hash = string.Empty;

    public string v = string.Empty;

    public EventPackage(Data.Player player, EventPackageType eventType)
    {
        this.player = player;

        this.packageTime = PhotonNetwork.time;

        this.eventType = eventType;

        // Only x and y survive GetPackage, so the z taken here is lost, and a receiver rebuilds
        // the position with z = 0.
        this.position = new Vector3(player.playerControl.physicsControl.localX, player.playerControl.physicsControl.localY, player.playerControl.physicsControl.localZ);

        // ToString("N") gives 32 hex digits with no hyphens, of which the first 8 are kept.
        this.hash = System.Guid.NewGuid().ToString("N");
        hash = hash.Substring(0, 8);
        this.v = player.battleValidation.GenerateHash(hash);
    }

    public EventPackage(string package)
    {
        var match = Data.Match.GetCurrentMatch();

        // The eight fields are searchKey, time, x, y, event type, payload, hash and signature. Any
        // other count, for example when a payload itself contains '|', leaves every field at its
        // default, so player stays null and isValid is false.
        var arr = package.Split('|');

        if (arr.Length == 8)
        {
            int playerSearchKey;
            
            // A zero, negative or unparsable key leaves player null, which makes isValid false.
            if (int.TryParse(arr[0], out playerSearchKey) && playerSearchKey > 0)
            {
                this.player = match.GetPlayerBySearchKey(playerSearchKey);
            }

            float posX, posY;
            int eventTypeInt;

            // An unreadable time falls back to the local network time, so the zero check in
            // isValid only catches a time actually sent as 0.
            if (double.TryParse(arr[1], out this.packageTime) == false)
            {
                this.packageTime = PhotonNetwork.time;
            }

            if (float.TryParse(arr[2], out posX) && float.TryParse(arr[3], out posY))
            {
                this.position = new Vector3(posX, posY, 0);
            }
            else
            {
                this.position = new Vector3(0, 0, 0);
            }

            if (int.TryParse(arr[4], out eventTypeInt))
            {
                this.eventType = (EventPackageType)eventTypeInt;
            }

            switch (eventType)
            {
            case EventPackageType.ITEM_FIRE:
            case EventPackageType.ONHIT_ITEM:
                this.playerItemData = new Data.PlayerItemData(match, arr[5]);
                break;

            case EventPackageType.ITEM_GET:
                this.userItemData = new Data.UserItemData(match, arr[5]);
                break;

            case EventPackageType.EMOTION:
                // A failed parse leaves emotionId at 0, which isValid rejects.
                int.TryParse(arr[5], out emotionId);
                break;

            case EventPackageType.CHARACTER_SKILL:
            case EventPackageType.ONHIT_SKILL:
                this.playerSkillData = new Data.PlayerSkillData(match, arr[5]);
                break;

            case EventPackageType.RESPAWN:
                // NOT NECESSARY DATA
                break;
            }

            this.hash = arr[6];
            this.v = arr[7];
        }
    }

    public string uniqueHash 
    {
        get {
            // Key and hash are concatenated: searchKey 3 with hash "a1b2c3d4" gives "3a1b2c3d4",
            // so equal hashes from different players stay distinct.
            return player.searchKey + hash;
        }
    }

    public bool isValid
    {
        get {
            if (player == null)
                return false;

            if (eventType == EventPackageType.NONE)
                return false;

            if (this.packageTime == 0)
                return false;

            // The signature is checked with the battle validation of the player resolved from
            // field 0, before any per-type payload check runs.
            if (player.battleValidation.CheckHash(this.hash, this.v) == false)
                return false;

            switch (eventType)
            {
            case EventPackageType.NONE:
                return false;

            case EventPackageType.ONHIT_ITEM:
            case EventPackageType.ITEM_FIRE:
                if (playerItemData == null) return false;
                break;

            case EventPackageType.ITEM_GET:
                if (userItemData == null) return false;
                break;

            case EventPackageType.EMOTION:
                if (this.emotionId <= 0) return false;
                break;

            case EventPackageType.ONHIT_SKILL:
                if (playerSkillData == null) return false;
                break;

            case EventPackageType.CHARACTER_SKILL:
                if (playerSkillData == null) return false;

                // 다른 사람의 스킬을 사용할 수 없도록 방어
                if (this.playerSkillData.player.searchKey != this.player.searchKey)
                    return false;

                break;

            case EventPackageType.RESPAWN:
                // NOT NECESSARY DATA
                break;
            }

            return true;
        }
    }

    public string GetPackage()
    {
        // Field 5 stays null for RESPAWN and any type without a payload; string.Join writes null
        // as an empty string, so the output still has eight fields for the parser.
        var arr = new string[8];

        arr[0] = player.searchKey.ToString();
        arr[1] = this.packageTime.ToString();
        arr[2] = this.position.x.ToString();
        arr[3] = this.position.y.ToString();

        arr[4] = ((int)eventType).ToString();

        switch (eventType)
        {
        case EventPackageType.ITEM_FIRE:
        case EventPackageType.ONHIT_ITEM:
            arr[5] = this.playerItemData.GetPackage(); 
            break;

        case EventPackageType.ITEM_GET:
            arr[5] = this.userItemData.GetPackage();
            break;

        case EventPackageType.EMOTION:
            arr[5] = this.emotionId.ToString();
            break;

        case EventPackageType.CHARACTER_SKILL:
        case EventPackageType.ONHIT_SKILL:
            arr[5] = this.playerSkillData.GetPackage();
            break;
        }

        arr[6] = this.hash;
        arr[7] = this.v;

        return string.Join("|", arr);
    }
}

/// <summary>
/// Periodic snapshot of a player's position, character data package, current action type and coin
/// count, sent as seven pipe-separated fields.
/// </summary>
public class SyncPackage
{
    public Data.Player player;

    public double packageTime;

    public Vector3 position;

    public string characterDataPackage;

    public ActionManager.Type currentActionManageType;
    
    public int collectedCoins;

    public SyncPackage(PlayerControl pc)
    {
        this.player = pc.player;
        this.packageTime = PhotonNetwork.time;
        // As with EventPackage, z is dropped on serialization and restored as 0 on the receiving
        // side.
        this.position = new Vector3(pc.physicsControl.localX, pc.physicsControl.localY, pc.physicsControl.localZ);
        this.characterDataPackage = pc.player.characterData.GetPackage();
        this.currentActionManageType = pc.currentActionManagerType;
    }

    public SyncPackage(string package)
    {
        var arr = package.Split('|');

        if (arr.Length == 7)
        {
            // Unlike EventPackage, any parsed key, including 0 or a negative one, is looked up; an
            // unknown key leaves player null.
            int playerSearchKey = -1;
            if (int.TryParse(arr[0], out playerSearchKey))
            {
                this.player = Data.Match.GetCurrentMatch().GetPlayerBySearchKey(playerSearchKey);
            }

            float posX, posY;
            int actionId;

            if (double.TryParse(arr[1], out this.packageTime) == false)
            {
                this.packageTime = PhotonNetwork.time;
            }

            if (float.TryParse(arr[2], out posX) && float.TryParse(arr[3], out posY))
            {
                this.position = new Vector3(posX, posY, 0);
            }
            else
            {
                this.position = new Vector3(0, 0, 0);
            }

            this.characterDataPackage = arr[4];

            if (int.TryParse(arr[5], out actionId))
            {
                this.currentActionManageType = (ActionManager.Type)actionId;
            }
            
            // A failed parse leaves collectedCoins at 0; the empty body means the parse result is
            // not otherwise used.
            if (int.TryParse(arr[6], out collectedCoins))
            {
            }
        }
    }

    public bool isValid
    {
        get {
            if (player == null)
                return false;

            // characterDataPackage is passed through as a raw string, so only its presence is
            // checked here.
            if (string.IsNullOrEmpty(characterDataPackage))
                return false;

            if (currentActionManageType == ActionManager.Type.NONE)
                return false;

            return true;
        }
    }

    public string GetPackage()
    {
        var arr = new string[7];

        arr[0] = this.player.searchKey.ToString();
        arr[1] = this.packageTime.ToString();
        arr[2] = this.position.x.ToString();
        arr[3] = this.position.y.ToString();
        arr[4] = this.characterDataPackage;
        arr[5] = ((int)this.currentActionManageType).ToString();
        // Coins are read live from the player's character data at send time rather than from the
        // collectedCoins field.
        arr[6] = this.player.characterData.collectedCoins.ToString();

        return string.Join("|", arr);
    }
}
