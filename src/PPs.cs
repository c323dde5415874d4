/*
 * Keeps lazily loaded, cached copies of the JSON data stored in PlayerPrefs: transaction keys,
 * login user data and base game data. Each is parsed from an empty object when its key is missing.
 * Callers change the cached object and then call the matching save method. That method writes the
 * object back and drops the cache, so the next read parses the stored string again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class PPs
{
    public const string PLAYER_PREF_USER_KEY = "PLAYER_PREF_KEY_RS_USER_DATA"; // login user summary key
    public const string PLAYER_PREF_BASE_KEY = "PLAYER_PREF_KEY_RS_BASE_DATA"; // user game created key
    public const string PLAYER_PREF_STORED_TRANSACTIONS = "PLAYER_PREF_KEY_RS_TRANSACTIONS"; // stored transactions key
    public const string PLAYER_PREF_FIRST_PLAY_VIDEO = "PLAYER_PREF_KEY_RS_FIRST_PLAY_VIDEO"; // first video play flag key

    private static CompletedTransactionsJson _completedTransactions;
    public static CompletedTransactionsJson completedTransactions
    {
        get
        {
            if (_completedTransactions == null)
            {
                var pref = UnityEngine.PlayerPrefs.GetString(PLAYER_PREF_STORED_TRANSACTIONS, "{}");
                _completedTransactions = new CompletedTransactionsJson(pref);
            }
            return _completedTransactions;
        }
    }

    public static void AddTransactions(string transactionKey)
    {
        // Copies the cached array into a new list, appends the key without checking for
        // duplicates, puts the array back and writes the whole object at once.
        var transactionList = GetTransactions();
        transactionList.Add(transactionKey);
        completedTransactions.storedTransactionKeys = transactionList.ToArray();
        UnityEngine.PlayerPrefs.SetString(PLAYER_PREF_STORED_TRANSACTIONS, completedTransactions.Serialize());
    }

    public static List<string> GetTransactions()
    {
        return completedTransactions.storedTransactionKeys.ToList();
    }

    private static PlayerPrefsUserJson _userData;
    public static PlayerPrefsUserJson userData
    {
        get
        {
            if (_userData == null)
            {
                var pref = UnityEngine.PlayerPrefs.GetString(PLAYER_PREF_USER_KEY, "{}");
                _userData = new PlayerPrefsUserJson(pref);
            }
            return _userData;
        }
    }

    private static PlayerPrefsBaseJson _baseData;
    public static PlayerPrefsBaseJson baseData
    {
        get
        {
            if (_baseData == null)
            {
                var pref = UnityEngine.PlayerPrefs.GetString(PLAYER_PREF_BASE_KEY, "{}");
                _baseData = new PlayerPrefsBaseJson(pref);
            }
            return _baseData;
        }
    }

    public static void SaveUserData()
    {
        UnityEngine.PlayerPrefs.SetString(PLAYER_PREF_USER_KEY, userData.Serialize());

        // Any reference taken before this call now points to an object that userData no longer
        // returns.
        _userData = null;   // recollect data
    }

    public static void SaveBaseData()
    {
        UnityEngine.PlayerPrefs.SetString(PLAYER_PREF_BASE_KEY, baseData.Serialize());

        _baseData = null;   // recollect data
    }

    public static void CleanAll()
    {
        // Deletes every key and resets the user, base and transaction caches.
        UnityEngine.PlayerPrefs.DeleteAll();
        _userData = null;
        _baseData = null;
        _completedTransactions = null;
    }

    public static bool FirstPlayVideo {
        get{
            // A missing key reads as 1, so the flag is true until it is first set.
            var bool_value = UnityEngine.PlayerPrefs.GetInt(PLAYER_PREF_FIRST_PLAY_VIDEO, 1);
            return bool_value == 1 ? true : false;
        }
        set{
            UnityEngine.PlayerPrefs.SetInt(PLAYER_PREF_FIRST_PLAY_VIDEO, value? 1 : 0);
            // Unlike the other writers here, this setter calls PlayerPrefs.Save straight away.
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
