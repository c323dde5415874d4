/*
 * A list slot that holds at most one pooled item object at a time, taking it from UIComponentPool
 * when the slot comes into view.
 */
using UnityEngine;

public class ListAreaItemContainer : iMono {
  public BoxCollider boxCollider;
  public ListAreaItemObject listObject;

  /// <summary>
  /// Does nothing if an object is already held, so repeated scroll updates don't reload it. The
  /// data and the list area are bound before Reset.
  /// </summary>
  public void Load(ListArea listArea, PrefabID prefabId, ListAreaItemData listData) {
    if (listObject == null) {
      listObject = UIComponentPool.Load<ListAreaItemObject>(prefabId, this.transform);
      listObject.listData = listData;
      listData.listArea = listArea;
      listObject.Reset();
    }
  }

  public void Unload() {
    if (listObject != null) {
      listObject.Unset();
      listObject.listData = null;
      listObject = null;
    }
  }
}
