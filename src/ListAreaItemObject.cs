/*
 * A tappable Button that carries the data of its row.
 */
using UnityEngine;

public class ListAreaItemObject : Button {
  public ListAreaItemData listData;
}
