/*
 * Instantiates 3D models from Resources under the Models folder, found either by a path or by a
 * ModelID looked up in a fixed table. One loader component is created on first use through
 * Game.CreateSystemComponent. Every static Load overload forwards to the same instance method,
 * which names, parents and resets the new object.
 */
using UnityEngine;
using System.Collections.Generic;




public class ModelLoader : iMono
{
    private static ModelLoader _instance;
    private static ModelLoader instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Game.CreateSystemComponent<ModelLoader>("[ModelLoader]");
            }
            return _instance;
        }
    }

    Dictionary<ModelID, string> modelMap = new Dictionary<ModelID, string>
    {
        {ModelID.ITEM_00, "Items/Item00_Model"},
        {ModelID.ITEM_01, "Items/Item01_Model"},
        {ModelID.ITEM_02, "Items/Item02_Model"},
        {ModelID.ITEM_03, "Items/Item03_Model"},
        {ModelID.ITEM_04, "Items/Item04_Model"},
        {ModelID.ITEM_05, "Items/Item05_Model"},
        {ModelID.ITEM_06, "Items/Item06_Model"},
        {ModelID.ITEM_07, "Items/Item07_Model"},
        {ModelID.ITEM_08, "Items/Item08_Model"},
        {ModelID.ITEM_09, "Items/Item09_Model"},
        {ModelID.ITEM_10, "Items/Item10_Model"},
        {ModelID.ITEM_11, "Items/Item11_Model"},
        {ModelID.ITEM_12, "Items/Item12_Model"},
        {ModelID.ITEM_DESMOND, "Items/ItemDesmond_Model"},
        {ModelID.ITEM_KAPU, "Items/ItemKapu_Model"},
        {ModelID.ITEM_LIZ, "Items/ItemLiz_Model"},
        {ModelID.ITEM_PAGO, "Items/ItemPago_Model"},
    };
    
    public static GameObject Load(string modelPath)
    {
        return instance._Load(modelPath, null);
    }
    
    public static GameObject Load(string modelPath, Transform parent)
    {
        return instance._Load(modelPath, parent);
    }

    public static GameObject Load(ModelID id)
    {
        // The dictionary indexer throws KeyNotFoundException for any ID that is not in modelMap.
        return instance._Load(instance.modelMap[id], null);
    }

    public static GameObject Load(ModelID id, Transform parent)
    {
        return instance._Load(instance.modelMap[id], parent);
    }

    private GameObject _Load(string modelPath, Transform parent)
    {
        var obj = Instantiate(Resources.Load("Models/" + modelPath)) as GameObject;
        obj.name = "[ML]" + obj.name;
        // Setting parent keeps the world pose, so the local position, scale and rotation are reset
        // afterwards to put the model exactly at the parent's origin. A null parent places it at
        // the scene root.
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.transform.localEulerAngles = Vector3.zero;
        return obj;
    }
}
