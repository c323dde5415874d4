/*
 * Common base for pooled UI pieces built on tk2d sprites. It reads its size from an attached
 * BoxCollider and runs walk-in and walk-out transitions as a 0..1 tween that feeds the OnWalkIn,
 * OnWalkOut and OnWalkInOut hooks. It can also fade or reorder a fixed list of sprites. Unset
 * hands the component back to UIComponentPool, while Destroy removes the GameObject outright.
 * Subclasses override the hooks and button callbacks, which are empty here.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIComponent : iMono
{
    protected BoxCollider _boxCollider;
    public tk2dBaseSprite[] spritesCollection;
    /// <summary>
    /// Stores each sprite's colour the first time alpha is set, keyed by instance id. Later fades
    /// then scale that original alpha instead of compounding.
    /// </summary>
    protected Dictionary<int, UnityEngine.Color> spritesColorDict = new Dictionary<int, UnityEngine.Color>();

    // property to access _boxCollider with lazy loading 
    protected BoxCollider boxCollider
    {
        get
        {
            if (_boxCollider == null)
            {
                _boxCollider = GetComponent<BoxCollider>();
            }
            return _boxCollider;
        }
    }

    /// <summary>
    /// Local height of the collider box, or 0 when no BoxCollider is attached.
    /// </summary>
    public float uiHeight
    {
        get
        {
            if (boxCollider != null)
            {
                return boxCollider.size.y;
            }
            else
            {
                return 0f;
            }
        }
    }

    public float uiWidth
    {
        get
        {
            if (boxCollider != null)
            {
                return boxCollider.size.x;
            }
            else
            {
                return 0f;
            }
        }
    }

    // click event callback only for subclass
    public virtual void OnButtonTap(Button button) { }

    // common button event callback
    public virtual void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent) { }

    // reset this uiComponent to the status as if it is just loaded from prefab
    public virtual void Reset() { }

    virtual public void Unset()
    {
        UIComponentPool.Unload(this);
    }

    public Label AddLabel(Transform transform)
    {
        return Label.Create(transform);
    }

    public Label AddLabel()
    {
        return Label.Create(transform);
    }

    /// <summary>
    /// Jumps straight to the fully shown state, offset 1, with no tween.
    /// </summary>
    public virtual void ForceIn()
    {
        OnWalkInOut(1f);
    }

    public virtual void ForceOut()
    {
        OnWalkInOut(0f);
    }

    /// <summary>
    /// The tween offset runs from 0 to 1 over time seconds, and each step calls OnWalkIn and
    /// OnWalkInOut. On completion ForceIn pins the state at 1 before onComplete runs.
    /// </summary>
    public virtual void WalkIn(System.Action onComplete = null, float time = 0.2f)
    {
        Common.iTweenChange(gameObject, time, new System.Action<float>((offset) =>
        {
            OnWalkIn(offset);
            OnWalkInOut(offset);
        }), () =>
        {
            ForceIn();
            if (onComplete != null)
                onComplete();
        });
    }

    /// <summary>
    /// OnWalkInOut gets the inverted value, so 1 always means fully shown; a walk-out at offset
    /// 0.25 passes 0.75. ForceOut pins the end state at 0.
    /// </summary>
    public virtual void WalkOut(System.Action onComplete = null, float time = 0.2f)
    {
        Common.iTweenChange(gameObject, time, new System.Action<float>((offset) =>
        {
            OnWalkOut(offset);
            OnWalkInOut(1f - offset);
        }), () =>
        {
            ForceOut();
            if (onComplete != null)
                onComplete();
        });
    }

    /// <summary>
    /// The object is destroyed before onComplete runs, so the callback should not use this
    /// component.
    /// </summary>
    public virtual void WalkOutAndDestroy(System.Action onComplete = null, float time = 0.2f)
    {
        WalkOut(() =>
        {
            Destroy();
            if (onComplete != null)
                onComplete();
        }, time);
    }
    
    public void Destroy()
    {
        GameObject.DestroyObject(this.gameObject);
    }

    public virtual void OnWalkInOut(float offset) { }
    public virtual void OnWalkIn(float offset) { }
    public virtual void OnWalkOut(float offset) { }

    public float canvasHeight
    {
        get
        {
            return Game.GetActivityCamera().canvasResolution.y;
        }
    }

    public float canvasWidth
    {
        get
        {
            return Game.GetActivityCamera().canvasResolution.x;
        }
    }
    /// <summary>
    /// Write-only. Multiplies each sprite's stored original alpha by value, so an original 0.8 with
    /// value 0.5 gives 0.4. Null entries are skipped.
    /// </summary>
    public float spritesAlpha
    {
        set
        {
            for (int i = 0; i < spritesCollection.Length; i++)
            {
                if (spritesCollection[i] != null)
                {
                    if (!spritesColorDict.ContainsKey(spritesCollection[i].GetInstanceID()))
                    {
                        spritesColorDict.Add(
                        spritesCollection[i].GetInstanceID(), spritesCollection[i].color);
                    }

                    UnityEngine.Color baseColor =
                    spritesColorDict[spritesCollection[i].GetInstanceID()];

                    spritesCollection[i].color = new UnityEngine.Color(
                        baseColor.r, baseColor.g, baseColor.b, baseColor.a * value);
                }
            }
        }
    }

    /// <summary>
    /// Gives the sprites consecutive sorting orders from value, in array order. Value 10 gives 10,
    /// 11, 12, so later entries get higher orders.
    /// </summary>
    public int spritesDrawOrder
    {
        set
        {
            for (int i = 0; i < spritesCollection.Length; i++)
            {
                if (spritesCollection[i] != null)
                {
                    spritesCollection[i].SortingOrder = value + i;
                }
            }
        }
    }

    #region Helper
    public GameObject InstantiateAt(GameObject prefab, Transform parent)
    {
        return Common.InstantiateAt(prefab, parent);
    }

    public T InstantiateAt<T>(GameObject prefab, Transform parent) where T : MonoBehaviour
    {
        return Common.InstantiateAt<T>(prefab, parent);
    }
    #endregion
}
