/*
 * Abstract data for one list row. Subclasses give its size, ListArea sets index and listArea, and
 * guid is made once per instance to key its slot.
 */
using System;

public abstract class ListAreaItemData {
  public ListArea listArea;

  public ListAreaItemObject listObject {
    get {
      if (listArea == null) {
        return null;
      }
      return listArea.FindListObject(this);
    }
  }

  string _guid;
  public string guid {
    get {
      if (_guid == null) {
        _guid = Guid.NewGuid().ToString();
      }
      return _guid;
    }
  }

  public int index;

  public abstract float GetHeight();
  public abstract float GetWidth();
}
