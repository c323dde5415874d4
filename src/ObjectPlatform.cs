/*
 * Loads a platform model from Resources by its platform type's name. It attaches the model to a
 * parent with a reset local transform and scales the model's main joint.
 */
using UnityEngine;

public class ObjectPlatform : iMono
{
    public enum PlatformType
    {
        Platform_Empty_Model = 0,
        Platform_Desmond_Model = 1,
        Platform_Liz_Model = 2,
        Platform_Kapu_Model = 3,
        Platform_Pago_Model = 4
    };

    public Transform mainJoint_T;
    public PlatformType currentPlatformType;

    public float scale
    {
        set
        {
            if (mainJoint_T != null)
            {
                // This setter is write-only; it scales the main joint uniformly and does nothing
                // if the joint is unassigned.
                mainJoint_T.localScale = new Vector3(value, value, value);
            }
        }
    }

    public static ObjectPlatform Load(PlatformType platformType, Transform parent, float scale = 1.0f)
    {
        ObjectPlatform ret = Load(
            platformType.ToString(),
            parent,
            scale
            );
        ret.currentPlatformType = platformType;
        return ret;
    }

    private static ObjectPlatform Load(string prefabName, Transform parent, float scale = 1.0f)
    {
        // The path is Models/Platforms/ plus the enum member's name, so each PlatformType name
        // must match a prefab name.
        GameObject go = Instantiate(Resources.Load("Models/Platforms/" + prefabName)) as GameObject;
        ObjectPlatform ret = go.GetComponent<ObjectPlatform>();
        ret.scale = scale;
        go.name = "[ObjectPlatform]" + go.name;
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        // The root is reset to unit scale, and only mainJoint_T carries the requested scale.
        go.transform.localScale = Vector3.one;
        return ret;
    }
}
