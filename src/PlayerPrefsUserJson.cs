/*
 * Holds the current login's uid, secret, session, account name and account password as strings.
 * Each reads as empty when its key is absent and is written back under the same five key names.
 * PPs caches one instance loaded from PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsUserJson : JsonObject
{
    public PlayerPrefsUserJson(string jsonString) : base(jsonString) { }
    public PlayerPrefsUserJson(Dictionary<string, object> jsonObject) : base(jsonObject) { }

    public string currentUid = string.Empty;
    public string currentSecret = string.Empty;
    public string currentSession = string.Empty;
    public string currentAccName = string.Empty;
    public string currentAccPassword = string.Empty;

    public override void DeserializeFromDict(Dictionary<string, object> dict)
    {
        // Because of the empty-string fallback, a missing or never-saved login reads as empty
        // strings.
        this.TryGetString("currentUid", out currentUid, string.Empty);
        this.TryGetString("currentSecret", out currentSecret, string.Empty);
        this.TryGetString("currentSession", out currentSession, string.Empty);
        this.TryGetString("currentAccName", out currentAccName, string.Empty);
        this.TryGetString("currentAccPassword", out currentAccPassword, string.Empty);
    }

    public override Dictionary<string, object> SerializeToDict()
    {
        return new Dictionary<string, object>
        {
            {"currentUid", currentUid},
            {"currentSecret", currentSecret},
            {"currentSession", currentSession},
            {"currentAccName", currentAccName},
            {"currentAccPassword", currentAccPassword}
        };
    }
}
