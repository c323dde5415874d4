using UnityEngine;

// Photon FAQ: http://doc.exitgames.com/en/pun/current/faq
/// <summary>
/// Defines methods that PhotonNetwork uses to Instantiate and Destroy objects based on some PrefabID.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>Called to get a prefab's GameObject </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>Called to destroy a GameObject <p>The pool should disable the object and make it available for future Instantiate() calls. </p></summary>
    void Destroy(GameObject gameObject);
}
