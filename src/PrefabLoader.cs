/*
 * Instantiates prefabs from Resources under Prefabs, building the path from the PrefabID enum
 * name, and returns a component of type T from the new object. The shorter Load overloads fill in
 * defaults in a chain: the loader's own transform as parent, zero position and unit scale. Every
 * overload ends in one instance method on a component created on first use.
 */
using UnityEngine;




public class PrefabLoader : iMono
{
    private static PrefabLoader __instance;
    private static PrefabLoader _instance
    {
        get
        {
            if (__instance == null)
            {
                __instance = Game.CreateSystemComponent<PrefabLoader>("[PrefabLoader]");
            }
            return __instance;
        }
    }
    
    public static T Load<T>(PrefabID id) where T : MonoBehaviour
    {
        return Load<T>(id, _instance.transform);
    }

    public static T Load<T>(PrefabID id, Transform parent) where T : MonoBehaviour
    {
        return Load<T>(id, parent, Vector3.zero);
    }

    public static T Load<T>(PrefabID id, Transform parent, Vector3 position) where T : MonoBehaviour
    {
        return Load<T>(id, parent, position, Vector3.one);
    }
    
    public static T Load<T>(PrefabID id, Transform parent, Vector3 position, Vector3 scale) where T : MonoBehaviour
    {
        return _instance._Load<T>(id, parent, position, scale);
    }

    private T _Load<T>(PrefabID id, Transform parent, Vector3 position, Vector3 scale) where T : MonoBehaviour
    {
        var obj = Instantiate(Resources.Load("Prefabs/" + id)) as GameObject;
        obj.name = "[PL]" + obj.name;
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = position;
        obj.transform.localScale = scale;
        obj.transform.localEulerAngles = Vector3.zero;
        // GetComponent gives null if the prefab root has no component of type T.
        return (T)obj.GetComponent<T>();
    }
}
