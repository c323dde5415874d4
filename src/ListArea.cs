/*
 * Builds a scrollable list of slots laid out along one axis, one slot per item data, and keeps a
 * pooled item object loaded only in the slots that are currently in view. Create must run first,
 * because Setup stores the Setting that nearly every member reads. Build and Refresh go through
 * _Build, which renumbers the items, clears the cached content size, rebuilds the slots and masks,
 * and recreates the ScrollArea with OnScrollUpdate as its callback. Each scroll update moves the
 * content and loads or unloads each slot by its position. Taps are passed to the loaded objects
 * and reported through the Setting callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ListArea : UIComponent {
  Setting setting;

  List<ListAreaItemData> itemDataList;
  /// <summary>
  /// A value of -1 marks the size as not yet computed; _Build resets it to -1 so the next read sums
  /// the items again.
  /// </summary>
  float _contentHeight = -1;

  /// <summary>
  /// Sums every item height and adds the top and bottom padding. For example, three items of 40
  /// with padding 5 and 5 give 130. A null or empty list gives the padding alone.
  /// </summary>
  float contentHeight {
    get {
      if (_contentHeight < 0) {
        var height = 0f;
        if ((itemDataList != null) && (itemDataList.Count() > 0)) {
          itemDataList.ForEach((item) => height += item.GetHeight());
        }
        _contentHeight = height + setting.padding.top + setting.padding.bottom;
      }
      return _contentHeight;
    }
  }

  float _contentWidth = -1;
  /// <summary>
  /// Same as contentHeight, but sums item widths and adds left and right padding.
  /// </summary>
  float contentWidth {
    get {
      if (_contentWidth < 0) {
        var width = 0f;
        if ((itemDataList != null) && (itemDataList.Count() > 0)) {
          itemDataList.ForEach((item) => width += item.GetWidth());
        }
        _contentWidth = width + setting.padding.left + setting.padding.right;
      }
      return _contentWidth;
    }
  }

  /// <summary>
  /// Along the scroll axis this uses the summed item size; across it, the canvas size. For example,
  /// a vertical list with canvas 200x300 and content height 130 gives (200, 130). Any other
  /// direction gives zero.
  /// </summary>
  Vector2 contentSize {
    get {
      switch (setting.direction) {
        case Direction.HORIZONTAL:
          return new Vector2(contentWidth, setting.canvasSize.y);
        case Direction.VERTICAL:
          return new Vector2(setting.canvasSize.x, contentHeight);
      }
      return Vector2.zero;
    }
  }

  /// <summary>
  /// Keyed by item guid, so two entries sharing one data instance make Dictionary.Add throw.
  /// OnScrollUpdate pairs the n-th entry enumerated here with itemDataList[n].
  /// </summary>
  private Dictionary<string, ListAreaItemContainer> listItemContainers =
    new Dictionary<string, ListAreaItemContainer>();
  ScrollArea scrollArea;

  public Transform scrollAreaContainer_T;

  public Transform contentContainer_T;
  public BoxCollider contentCollider;

  public tk2dUIMask topMask;
  public tk2dUIMask rightMask;
  public tk2dUIMask bottomMask;
  public tk2dUIMask leftMask;

  /// <summary>
  /// direction picks the single scroll axis and canvasSize is the visible area. order goes to the
  /// scroll area button, and sortingOrder goes to the four masks.
  /// </summary>
  public class Setting {
    public Direction direction;
    public Vector2 canvasSize;
    public ScrollBar scrollBar;
    public RectOffset padding;
    public bool autoMask = true;
    public PrefabID itemPrefabId;
    public System.Action<int, ListAreaItemData, ListAreaItemObject> onListItemTapped;
    public System.Action<int, ListAreaItemData, ListAreaItemObject> onListItemDoubleTapped;
    public System.Action<Vector2> onListPositionUpdated;
    public int order;
    public int sortingOrder;
  }

  /// <summary>
  /// These hold the previous tap for double-tap detection. They are only written when a double-tap
  /// callback is set.
  /// </summary>
  ITime lastTapTime;
  int lastTapIndex = -1;

  public static ListArea Create(Setting setting, Transform parent) {
    var go = PrefabLoader.Load<ListArea>(PrefabID.ListArea_Prefab, parent);
    go.Setup(setting);
    return go;
  }

  void Setup(Setting setting) {
    this.setting = setting;
  }

  ScrollBar scrollBarX {
    get {
      return (setting.direction == Direction.HORIZONTAL) ? setting.scrollBar : null;
    }
  }

  ScrollBar scrollBarY {
    get {
      return (setting.direction == Direction.VERTICAL) ? setting.scrollBar : null;
    }
  }

  public bool isOverflowLeft {
    get {
      if (scrollArea == null) {
        return false;
      }
      return scrollArea.isOverflowLeft;
    }
  }

  public bool isOverflowRight {
    get {
      if (scrollArea == null) {
        return false;
      }
      return scrollArea.isOverflowRight;
    }
  }

  public bool isOverflowTop {
    get {
      if (scrollArea == null) {
        return false;
      }
      return scrollArea.isOverflowTop;
    }
  }

  public bool isOverflowBottom {
    get {
      if (scrollArea == null) {
        return false;
      }
      return scrollArea.isOverflowBottom;
    }
  }

  public void Build(ListAreaItemData[] itemDataArray) {
    _Build(itemDataArray, Vector2.zero);
  }

  /// <summary>
  /// restorePosition is the scroll position, as a fraction of content size, the list opens at.
  /// </summary>
  public void Build(ListAreaItemData[] itemDataArray, Vector2 restorePosition) {
    _Build(itemDataArray, restorePosition);
    scrollArea.Refresh();
  }

  /// <summary>
  /// Turns the current content offset back into fractions of content size before rebuilding. For
  /// example, local y -150 with a collider height of 600 gives 0.25, so the list reopens at the
  /// same place. It reads the previous build's collider and scroll area, so it must follow a Build.
  /// </summary>
  public void Refresh(ListAreaItemData[] itemDataArray) {
    _Build(itemDataArray, new Vector2(contentContainer_T.localPosition.x / contentCollider.size.x, -(contentContainer_T.localPosition.y / contentCollider.size.y)));
    scrollArea.Refresh();
  }

  void _Build(ListAreaItemData[] itemDataArray, Vector2 position) {
    // Each item's index becomes its array position; the tap callbacks report this index.
    for (int i = 0; i < itemDataArray.Count(); i++) {
      itemDataArray[i].index = i;
    }

    itemDataList = itemDataArray.ToList<ListAreaItemData>();
    // Clearing both caches makes contentSize below reflect the new items.
    _contentHeight = -1;
    _contentWidth = -1;

    // Only one ScrollArea exists at a time; the old one is destroyed before the new one is
    // created.
    if (scrollArea != null) {
      DestroyObject(scrollArea.gameObject);
    }
    BuildContainers();
    BuildMask();

    scrollArea = ScrollArea.Create(scrollAreaContainer_T,
                     setting.canvasSize,
                     contentSize,
                     OnScrollUpdate,
                     scrollBarX, scrollBarY,
                     position.x, position.y);
    scrollArea.scrollX = (setting.direction == Direction.HORIZONTAL);
    scrollArea.scrollY = (setting.direction == Direction.VERTICAL);

    // The collider spans the content with its top-left corner at the container origin. For
    // example, 200x130 puts the center at (100, -65).
    contentCollider.size = new Vector3(contentSize.x, contentSize.y, 0);
    contentCollider.center = new Vector3(contentCollider.size.x / 2, -contentCollider.size.y / 2, 0);
    scrollArea.scrollArea_Button.order = setting.order;
  }

  /// <summary>
  /// Unloads the old slots first so their objects get Unset, then clears the children. Items are
  /// then stacked from the padding: rightward by width when horizontal, downward by height
  /// otherwise. For example, vertical with top padding 5 and heights 40, 40 places the slots at y
  /// -5 and -45.
  /// </summary>
  void BuildContainers() {
    foreach (var kv in listItemContainers) {
      kv.Value.Unload();
    }

    Common.RemoveAllChilds(contentContainer_T);
    listItemContainers = new Dictionary<string, ListAreaItemContainer>();

    // Foreach item
    var i = 0;
    var totalOffsetX = (float)setting.padding.left;
    var totalOffsetY = (float)-setting.padding.top;
    itemDataList.ForEach((item) => {
      // Create item container
      var itemContainer = PrefabLoader.Load<ListAreaItemContainer>(PrefabID.ListAreaItemContainer_Prefab, contentContainer_T);
      listItemContainers.Add(item.guid, itemContainer);
      var x = 0f;
      var y = 0f;

      // Join position
      if (setting.direction == Direction.HORIZONTAL) {
        x = totalOffsetX;
        y = -setting.padding.top;
        totalOffsetX += item.GetWidth();
      } else {
        x = setting.padding.left;
        y = totalOffsetY;
        totalOffsetY += -item.GetHeight();
      }
      itemContainer.transform.localPosition = new Vector3(x, y, 0);
      // Each slot's collider takes its own item's width and height, whatever the direction.
      itemContainer.boxCollider.size = new Vector3(item.GetWidth(), item.GetHeight(), 0);
      itemContainer.boxCollider.center = Common.GetColliderCenter(itemContainer.boxCollider);

      // Going to next item
      i++;
    });
  }

  /// <summary>
  /// Returns null when the item is not in the current build or its slot is unloaded.
  /// </summary>
  public ListAreaItemObject FindListObject(ListAreaItemData itemData) {
    if (listItemContainers.ContainsKey(itemData.guid)) {
      return listItemContainers[itemData.guid].listObject;
    }
    return null;
  }

  public List<ListAreaItemObject> GetCurrentListObjects() {
    var returnList = new List<ListAreaItemObject>();
    if (listItemContainers.Count > 0) {
      foreach (var kv in listItemContainers) {
        if (kv.Value.listObject != null) {
          returnList.Add(kv.Value.listObject);
        }
      }
    }
    return returnList;
  }

  /// <summary>
  /// Keeps only the loaded objects that also carry a T component.
  /// </summary>
  public List<T> GetCurrentListObjects<T>() where T : ListAreaItemObject {
    var returnList = new List<T>();
    if (listItemContainers.Count > 0) {
      foreach (var kv in listItemContainers) {
        if (kv.Value.listObject != null) {
          var listObject = kv.Value.listObject.GetComponent<T>();
          if (listObject != null) {
            returnList.Add(listObject);
          }
        }
      }
    }
    return returnList;
  }

  /// <summary>
  /// Only runs when autoMask is set. All four masks get the larger of canvas and content on each
  /// axis. Top and left are anchored at the canvas's top-left corner, right and bottom at its
  /// bottom-right corner, and only the pair along the scroll axis is built.
  /// </summary>
  void BuildMask() {
    if (setting.autoMask) {
      // Set sorting layer
      topMask.GetComponent<Renderer>().sortingOrder = setting.sortingOrder;
      rightMask.GetComponent<Renderer>().sortingOrder = setting.sortingOrder;
      bottomMask.GetComponent<Renderer>().sortingOrder = setting.sortingOrder;
      leftMask.GetComponent<Renderer>().sortingOrder = setting.sortingOrder;

      // Set anchor type
      topMask.anchor = tk2dBaseSprite.Anchor.LowerLeft;
      rightMask.anchor = tk2dBaseSprite.Anchor.LowerLeft;
      bottomMask.anchor = tk2dBaseSprite.Anchor.UpperRight;
      leftMask.anchor = tk2dBaseSprite.Anchor.UpperRight;

      // Setup size
      topMask.size = new Vector2(Mathf.Max(setting.canvasSize.x, contentSize.x), Mathf.Max(setting.canvasSize.y, contentSize.y));
      rightMask.size = new Vector2(Mathf.Max(setting.canvasSize.x, contentSize.x), Mathf.Max(setting.canvasSize.y, contentSize.y));
      bottomMask.size = new Vector2(Mathf.Max(setting.canvasSize.x, contentSize.x), Mathf.Max(setting.canvasSize.y, contentSize.y));
      leftMask.size = new Vector2(Mathf.Max(setting.canvasSize.x, contentSize.x), Mathf.Max(setting.canvasSize.y, contentSize.y));

      topMask.transform.localPosition = new Vector3(0f, 0);
      rightMask.transform.localPosition = new Vector3(setting.canvasSize.x, -setting.canvasSize.y);
      bottomMask.transform.localPosition = new Vector3(setting.canvasSize.x, -setting.canvasSize.y);
      leftMask.transform.localPosition = new Vector3(0f, 0);

      // For horizontal list need two mask (left and right)
      if (setting.direction == Direction.HORIZONTAL) {
        leftMask.Build();
        rightMask.Build();
      } else {
        // For vertical list need two mask (top and bottom)
        topMask.Build();
        bottomMask.Build();
      }
    }
  }

  /// <summary>
  /// offsetVect is a fraction of content size. The content moves by that fraction times the
  /// collider size, with y negated, so 0.25 on a height of 600 moves it to -150, which Refresh
  /// reads back as 0.25.
  /// </summary>
  void OnScrollUpdate(Vector2 offsetVect) {
    if (setting.onListPositionUpdated != null) {
      setting.onListPositionUpdated(offsetVect);
    }
    contentContainer_T.localPosition = new Vector3(contentCollider.size.x * offsetVect.x, -(contentCollider.size.y * offsetVect.y), contentContainer_T.localPosition.z);

    var i = 0;
    foreach (var kv in listItemContainers) {
      // World positions are divided by the slot's x scale to get list units; the same x scale is
      // used for y.
      var scaleX = kv.Value.transform.lossyScale.x;

      // List item position check
      if (setting.direction == Direction.HORIZONTAL) {
        // Stays loaded while the slot's left edge is between minus its width and the canvas width.
        // With width 50 and canvas 300, x -60 unloads and x -40 loads.
        var x = kv.Value.transform.position.x / scaleX - this.transform.position.x / scaleX;
        if ((x < -itemDataList[i].GetWidth()) || (x > setting.canvasSize.x)) {
          kv.Value.Unload();
        } else {
          kv.Value.Load(this, setting.itemPrefabId, itemDataList[i]);
        }
      } else {
        // Unloads when the slot's top is above its own height or below minus the canvas height.
        // With height 40 and canvas 300, y 50 and y -310 unload, while y -100 loads.
        var y = kv.Value.transform.position.y / scaleX - this.transform.position.y / scaleX;
        if ((y > itemDataList[i].GetHeight()) || (y < -setting.canvasSize.y)) {
          kv.Value.Unload();
        } else {
          kv.Value.Load(this, setting.itemPrefabId, itemDataList[i]);
        }
      }
      i++;
    }
  }

  public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) {
    // Every event reaches the scroll area before tap handling, so the list must be built first.
    scrollArea.OnButtonEvent(button, buttonEventId, touchEvent);

    switch (buttonEventId) {
      case ButtonEventId.TAP:
        OnButtonTap(button);
        break;
    }
  }

  public override void OnButtonTap(Button button) {
    // Every loaded object hears the tap, but only the one that is the tapped button fires the
    // callbacks.
    foreach (var kv in listItemContainers) {
      if (kv.Value.listObject != null) {
        kv.Value.listObject.OnButtonTap(button);
        if ((kv.Value.listObject == button) && (kv.Value.listObject.listData != null)) {
          // --> Tap
          if (setting.onListItemTapped != null) {
            setting.onListItemTapped(kv.Value.listObject.listData.index, kv.Value.listObject.listData, kv.Value.listObject);
          }
          // --> DoubleTap
          if (setting.onListItemDoubleTapped != null) {
            // This is a double tap when the previous tap on the same index came within 0.3 s. The
            // time is reset after each tap, so a third quick tap counts as a double tap again.
            if ((lastTapTime != null) && (lastTapTime.GetSecondFromNow() < 0.3f) && (lastTapIndex == kv.Value.listObject.listData.index)) {
              // Double Tap
              setting.onListItemDoubleTapped(kv.Value.listObject.listData.index, kv.Value.listObject.listData, kv.Value.listObject);
            }
            lastTapTime = new ITime();
            lastTapIndex = kv.Value.listObject.listData.index;
          }
        }
      }
    }
    base.OnButtonTap(button);
  }
}
