/*
 * Holds the stored transaction keys as a JSON object, read and written under the single key
 * storedTransactionKeys. PPs keeps one cached instance of it.
 */
using System.Collections.Generic;

public class CompletedTransactionsJson : JsonObject
{
    public CompletedTransactionsJson(string jsonString) : base(jsonString) { }
    public CompletedTransactionsJson(Dictionary<string, object> jsonObject) : base(jsonObject) { }

    /// <summary>
    /// Starts as an empty array, so it can be turned into a list before anything has been loaded.
    /// </summary>
    public string[] storedTransactionKeys = new string[0];

    public override void DeserializeFromDict(Dictionary<string, object> dict)
    {
        TryGetStringArray("storedTransactionKeys", out storedTransactionKeys);
    }

    public override Dictionary<string, object> SerializeToDict()
    {
        return new Dictionary<string, object>
        {{"storedTransactionKeys", storedTransactionKeys}};
    }
}
