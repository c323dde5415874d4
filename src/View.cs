/*
 * Abstract base for full-screen views. Subclasses supply their view index and may override the
 * lifecycle hooks for preloading, walking in and out, and native back. These hooks default to
 * doing nothing or to allowing the move. A header is loaded from the pool the first time a title
 * or back button is set, and it receives button taps before the base handling.
 */
using UnityEngine;

public abstract class View : UIComponent
{

    protected abstract ViewIndex _GetViewIndex();

    public BackgroundId backgroundId;

    public CharacterPlatformControl.Position characterPlatformPosition;

    public ViewIndex viewIndex
    {
        get
        {
            return _GetViewIndex();
        }
    }

    public bool haveWalkInAnimation = true;
    public bool haveWalkOutAnimation = true;

    [HideInInspector]
    public ViewHeader viewHeader;

    protected ViewData _viewData;

    public void SetViewData(ViewData viewData)
    {
        _viewData = viewData;
    }

    /// <summary>
    /// The default calls onComplete immediately, in the same call.
    /// </summary>
    public virtual void OnPreLoading(System.Action onComplete)
    {
        onComplete();
    }

    public virtual bool ShouldWalkIn()
    {
        return true;
    }

    public virtual void OnWalkIn(float process) { }

    public virtual void OnWalkedIn() { }

    public virtual bool ShouldWalkOut()
    {
        return true;
    }

    public virtual void OnWalkOut(float process) { }

    public virtual void OnWalkedOut() { }

    public virtual void OnWalkInOut(float process) { }

    public virtual void OnNativeBack() { }

    override public void OnButtonTap(Button button)
    {
        if (viewHeader != null)
        {
            viewHeader.OnButtonTap(button);
        }
        base.OnButtonTap(button);
    }

    protected void SetViewTitle(string title)
    {
        if (viewHeader == null)
        {
            viewHeader = UIComponentPool.Load<ViewHeader>(PrefabID.ViewHeader_Prefab, this.transform);
        }
        viewHeader.SetTitle(title, 12f);
    }

    protected void SetViewBackButton(System.Action backAction)
    {
        if (viewHeader == null)
        {
            viewHeader = UIComponentPool.Load<ViewHeader>(PrefabID.ViewHeader_Prefab, this.transform);
        }
        viewHeader.SetButton(backAction);
    }

    /// <summary>
    /// Needs a header to exist already, unlike the two setters above, which create one.
    /// </summary>
    protected void ResetBackButton()
    {
        viewHeader.ResetBackAction();
    }

    /// <summary>
    /// Read from the current activity on each access; never cached.
    /// </summary>
    protected CharacterPlatformControl characterPlatformControl
    {
        get
        {
            return Game.GetActivity().characterPlatformControl;
        }
    }
}
