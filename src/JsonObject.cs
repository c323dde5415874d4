/*
 * Base classes for data parsed by MiniJSON: JsonArray wraps a deserialized list and JsonObject a
 * deserialized dictionary. Each data constructor hands the parsed data to the subclass's
 * DeserializeFromDict, where fields are read through the TryGet helpers. These helpers convert the
 * stored value through its ToString and fall back to a default when the index or key is absent or
 * holds null. JsonObject also produces JSON again from the subclass's SerializeToDict.
 */
using System.Collections.Generic;
using MiniJSON;

public abstract class JsonArray
{
    /// <summary>
    /// Runs inside the base constructor, so it sees no assignments made in a subclass constructor
    /// body.
    /// </summary>
    public abstract void DeserializeFromDict(List<object> objects);

    private List<object> objects = new List<object>();

    public JsonArray(List<object> objects)
    {
        this.objects = objects;
        DeserializeFromDict(objects);
    }

    public JsonArray(string jsonString)
    {
        objects = MiniJSON.Json.Deserialize(jsonString) as List<object>;
        DeserializeFromDict(objects);
    }

    bool isContainIndex(int index)
    {
        // The index must lie in [0, Count) and point at a non-null entry; with 3 items, -1 and 3
        // are both rejected.
        return index >= 0 && index < objects.Count && objects[index] != null;
    }

    public void TryGetInt(int index, out int variable, int defaultInt = 0)
    {
        // TryParse only runs for a valid index, and either failure yields the default; "12" gives
        // 12, and "abc" gives defaultInt.
        if (!isContainIndex(index) || !int.TryParse(objects[index].ToString(), out variable))
        {
            variable = defaultInt;
        }
    }

    public void TryGetFloat(int index, out float variable, float defaultFloat = 0)
    {
        if (!isContainIndex(index) || !float.TryParse(objects[index].ToString(), out variable))
        {
            variable = defaultFloat;
        }
    }

    public void TryGetString(int index, out string variable, string defaultString = "")
    {
        if (isContainIndex(index))
        {
            // Any value kind is returned as text, so a stored number comes back in its string
            // form.
            variable = objects[index].ToString();
        }
        else
        {
            variable = defaultString;
        }
    }

    public void TryGetBool(int index, out bool variable, bool defaultBool = false)
    {
        if (isContainIndex(index))
        {
            // "true"/"false" text parses directly. Otherwise integer 1 means true and any other
            // integer false; "0" gives false, and "yes" gives defaultBool.
            if (!bool.TryParse(objects[index].ToString(), out variable))
            {
                int intValue = 0;
                if (int.TryParse(objects[index].ToString(), out intValue))
                {
                    variable = (intValue == 1) ? true : false;
                }
                else
                {
                    variable = defaultBool;
                }
            }
        }
        else
        {
            variable = defaultBool;
        }
    }
}

public abstract class JsonObject
{
	public abstract void DeserializeFromDict(Dictionary<string, object> dict);
	public abstract Dictionary<string, object> SerializeToDict();

	/// <summary>
	/// Null when the string constructor's input is not a JSON object, since the as cast yields
	/// null; the TryGet helpers check for this.
	/// </summary>
	protected  Dictionary<string, object> dict;
    
	public JsonObject()
	{
		// Leaves dict empty and does not call DeserializeFromDict, for objects built in code and
		// then serialized.
		dict = new Dictionary<string, object>();
	}
	
	public JsonObject(string jsonString)
	{
		dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
		DeserializeFromDict(dict);
	}

	public JsonObject(Dictionary<string, object> jsonDict)
	{
		dict = jsonDict;
		DeserializeFromDict(dict);
	}

	public string Serialize()
	{
		// Serializes SerializeToDict's result, not dict, so the output reflects the subclass's
		// fields rather than the parsed input.
		return MiniJSON.Json.Serialize(SerializeToDict());
	}

    public static T GetValueByKey<T>(string jsonString, string key)
    {
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
        object variable;
        if(dict.TryGetValue(key, out variable))
        {
            // This is an unboxing cast, so T has to be the exact type MiniJSON stored for the
            // value.
            return (T)variable;
        }
        else
        {
            return default(T);
        }
    }

    public static string GetValueByKey(string jsonString, string key)
    {
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
        object variable;
        if (dict.TryGetValue(key, out variable))
        {
            return variable.ToString();
        }
        else
        {
            return string.Empty;
        }
    }

    public T GetValueByIndex<T>(int index)
    {
        return default(T);
    }

	public void TryGetInt(string key, out int variable, int defaultInt = 0)
	{
        // A missing key or a null value gives defaultInt.
        if (dict != null && dict.ContainsKey(key) && dict[key] != null)
        {
            int.TryParse(dict[key].ToString(), out variable);
        }
        else
        {
            variable = defaultInt;
        }
	}

    public void TryGetFloat(string key, out float variable, float defaultFloat = 0)
    {
        if (dict != null && dict.ContainsKey(key) && dict[key] != null)
        {
            float.TryParse(dict[key].ToString(), out variable);
        }
        else
        {
            variable = defaultFloat;
        }
    }

    public void TryGetString(string key, out string variable, string defaultString = "")
    {
        if (dict != null && dict.ContainsKey(key) && dict[key] != null)
        {
            variable = dict[key].ToString();
        }
        else
        {
            variable = defaultString;
        }
    }

    public void TryGetBool(string key, out bool variable, bool defaultBool = false)
    {
        // Follows the same text and 1/other-integer rules as JsonArray.TryGetBool.
        if (dict != null && dict.ContainsKey(key) && dict[key] != null)
        {
            if (!bool.TryParse(dict[key].ToString(), out variable))
            {
                int intValue = 0;
                if (int.TryParse(dict[key].ToString(), out intValue))
                {
                    variable = (intValue == 1) ? true : false;
                }
                else
                {
                    variable = defaultBool;
                }
            }
        }
        else
        {
            variable = defaultBool;
        }
    }

	public void TryGetIntArray(string key, out int[] intArray)
	{
        if (dict != null && dict.ContainsKey(key) && dict[key] != null)
        {
            object obj;
            List<int> lstItr = new List<int>();
            if (dict.TryGetValue(key, out obj))
            {
                // The value is read as a MiniJSON array; entries that do not parse as int are
                // dropped, so ["1","x",3] gives [1,3].
                if (((List<object>)obj).Count > 0)
                {
                    foreach (object var in (List<object>)obj)
                    {
                        int intValue = 0;
                        if (int.TryParse(var.ToString(), out intValue))
                            lstItr.Add(intValue);
                    }
                }
                intArray = lstItr.ToArray();
            }
            else
            {
                intArray = new int[0];
            }
        }
        else
        {
            intArray = new int[0];
        }
	}

    public void TryGetStringArray(string key, out string[] stringArray)
    {
        if (dict != null && dict.ContainsKey(key) && dict[key] != null)
        {
            object obj;
            List<string> lstItr = new List<string>();
            if (dict.TryGetValue(key, out obj))
            {
                if (((List<object>)obj).Count > 0)
                {
                    foreach (object var in (List<object>)obj)
                    {
                        // Each entry is kept as its ToString text, whatever its JSON type.
                        lstItr.Add(var.ToString());
                    }
                }
                stringArray = lstItr.ToArray();
            }
            else
            {
                stringArray = new string[0];
            }
        }
        else
        {
            stringArray = new string[0];
        }
    }

	/// <summary>
	/// Returns a new list holding the entries, so callers can change it without touching dict; an
	/// absent or null key gives an empty list, never null.
	/// </summary>
	public List<object> TryGetObjectList(string key)
	{
        if (dict != null && dict.ContainsKey(key) && dict[key] != null)
        {
            object obj;
            List<object> lstItr = new List<object>();
            if (dict.TryGetValue(key, out obj))
            {
                foreach (object var in (List<object>)obj)
                {
                    lstItr.Add(var);
                }
            }
            return lstItr;
        }
        else
        {
            return new List<object>();
        }
	}
}
