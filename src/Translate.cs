/*
 * Turns translation keys into display strings from RSProductionData's translation dictionary and
 * fills in placeholders. T looks a key up through _Translate. When arguments are given, it
 * replaces each key of a key/value pair with its value. A key with no entry comes back unchanged.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Translate : iMono
{
    public static string T(string key, params object[] args)
    {
        var message = _Translate(key);

        if (string.IsNullOrEmpty(message))
        {
            return key;
        }
        else
        {
            if (args.Count() > 0)
            {
                // Arguments must come in pairs, so ("{n}", 3) turns "Hi {n}" into "Hi 3". An odd
                // count logs an error and returns the key.
                if (args.Length % 2 != 0)
                {
                    Debug.LogError("[Translation Error] Invalid Parameters");
                    return key;
                }

                var mapDicObject = _Mapping(args);
                if (mapDicObject != null)
                {
                    foreach (var map in mapDicObject)
                    {
                        message = message.Replace(map.Key, map.Value);
                    }
                }
            }
        }

        return message;
    }

    private static Dictionary<string, string> _Mapping(params object[] args)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++, i++)
        {
            var objKey = args[i];
            var objVal = args[i + 1];

            // Pairs with a null key or value are skipped, and a repeated key makes Dictionary.Add
            // throw.
            if (objKey != null && objVal != null)
                dic.Add(objKey + "", objVal + "");
        }
        return dic;
    }

    private static string _Translate(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return "";
        }

        if (key.Substring(0,1) == "@")
        {
            key = key.Substring(1);
        }

        // Inline parameters follow '#': "score#{n}#5" becomes T("score", "{n}", "5"). One empty
        // last segment, left by a trailing '#', is dropped.
        if (key.Contains("#"))
        {
            var keys = key.Split('#');
            key = keys[0];
            var _paramtersToTrans = keys.ToList();
            _paramtersToTrans.RemoveAt(0);

            if (string.IsNullOrEmpty(_paramtersToTrans.Last()))
            {
                _paramtersToTrans.RemoveAt(_paramtersToTrans.Count - 1); //걍 마지막 지워버린다. 정규식으로 구분하다고 생각하자.
            }

            return T(keys[0], _paramtersToTrans.ToArray());
        }

        // The key is lowercased before lookup, so only lowercase dictionary keys can match.
        key = key.ToLower();

        if (RSProductionData.Get().translationDict.ContainsKey(key))
            return RSProductionData.Get().translationDict[key];

        return null;
    }
}
