/*
 * Keeps one lazily created pool object that holds deactivated UI components for reuse. Unload
 * parks a component under the pool. Load takes the first parked component with a matching prefab
 * id, or instantiates a fresh prefab, then reparents it, resets its transform and activates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIComponentPool : iMono
{
    /// <summary>
    /// Shared by all loads and appended to the names of fresh instances, giving suffixes such as #0
    /// and #1.
    /// </summary>
    private static int counter = 0;
    private static UIComponentPool _instance = null;
    private static UIComponentPool instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Game.CreateSystemComponent<UIComponentPool>("UIComponentPool");
            }
            return _instance;
        }
    }
    List<UIComponent> uiComponents = new List<UIComponent>();

    /// <summary>
    /// Components with the None id are not reusable and are destroyed; all others are
    /// deactivated and parked under the pool object.
    /// </summary>
    public static void Unload(UIComponent uiComponent)
    {
        if (uiComponent.prefabId != PrefabID.None)
        {
            uiComponent.transform.parent = instance.transform;
            uiComponent.transform.localPosition = Vector3.zero;
            uiComponent.SetActive(false);

            instance.uiComponents.Add(uiComponent);
        }
        else
        {
            GameObject.DestroyObject(uiComponent.gameObject);
        }
    }

    public static T Load<T>(PrefabID prefabId, Transform parent) where T : UIComponent
    {
        T uiComponent = null;

        bool found = false;
        int poolIndex = 0;
        // Finds the first pooled entry with the requested id; poolIndex stops counting once that
        // entry is found, so it ends at its position. If nothing matches, found stays false and
        // the index is ignored.
        instance.uiComponents.ForEach((uiComponentInPool) =>
        {
            if (!found)
            {
                if (uiComponentInPool.prefabId == prefabId)
                {
                    found = true;
                }
                else
                {
                    poolIndex++;
                }
            }
        });

        if (found)
        {
            // The entry leaves the pool even if it has no T component; in that case a fresh prefab
            // is loaded below.
            uiComponent = instance.uiComponents[poolIndex].GetComponent<T>();
            instance.uiComponents.RemoveAt(poolIndex);
        }

        if (uiComponent == null)
        {
            uiComponent = PrefabLoader.Load<T>(prefabId);
            uiComponent.name = uiComponent.name + "#" + counter;
            counter++;
        }

        if (uiComponent == null)
        {
            Debug.LogError("Calling Missing Prefab: " + prefabId);
        }

        uiComponent.prefabId = prefabId;

        uiComponent.transform.parent = parent;
        uiComponent.transform.localPosition = Vector3.zero;
        uiComponent.transform.localScale = Vector3.one;
        uiComponent.transform.localEulerAngles = Vector3.zero;

        uiComponent.SetActive(true);

        return uiComponent;
    }
}
