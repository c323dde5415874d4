/*
 * Scene root that owns the cameras, touch input, overlay, web view and analytics hooks. Cameras,
 * the touch manager and the analytics object are created from prefabs the first time their
 * property is read, so Setup's calls are what bring them into being. OpenURL swaps in a fresh web
 * view per call and mutes music until it closes. SetGAEvent fans one event out to several
 * analytics services under a "Category_action" name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Activity : iMono
{
    public Transform baseCameraContainer_T;
    public Transform activityCameraContainer_T;
    public Transform platformCameraContainer_T;
    public Transform dialogCameraContainer_T;
    public Transform buyAssetCameraContainer_T;
    /// <summary>
    /// Built from the camera prefab under activityCameraContainer_T on first read. Unity's
    /// overloaded null check also treats a destroyed camera as null, so the next read rebuilds it.
    /// Depth 40 draws it above the base camera (-99) and below the buy-asset (50) and dialog (60)
    /// cameras.
    /// </summary>
    public ActivityCamera activityCamera
    {
        get
        {
            if (_activityCamera == null)
            {
                _activityCamera = PrefabLoader.Load<ActivityCamera>(PrefabID.ActivityCamera_Prefab, this.activityCameraContainer_T);                
                _activityCamera.GetComponent<Camera>().depth = 40;
            }
            return _activityCamera;
        }
    }
    /// <summary>
    /// Same prefab and depth as activityCamera, but under its own container. Setup does not call
    /// Setup on it.
    /// </summary>
    public ActivityCamera platformCamera
    {
        get
        {
            if (_platformCamera == null)
            {
                _platformCamera = PrefabLoader.Load<ActivityCamera>(PrefabID.ActivityCamera_Prefab, this.platformCameraContainer_T);                
                _platformCamera.GetComponent<Camera>().depth = 40;
            }
            return _platformCamera;
        }
    }
    public ActivityCamera dialogCamera
    {
        get
        {
            if (_dialogCamera == null)
            {
                _dialogCamera = PrefabLoader.Load<ActivityCamera>(PrefabID.ActivityCamera_Prefab, this.dialogCameraContainer_T);
                _dialogCamera.GetComponent<Camera>().depth = 60;
            }
            return _dialogCamera;
        }
    }
    public ActivityCamera buyAssetCamera
    {
        get
        {
            if (_buyAssetCamera == null)
            {
                _buyAssetCamera = PrefabLoader.Load<ActivityCamera>(PrefabID.ActivityCamera_Prefab, this.buyAssetCameraContainer_T);
                _buyAssetCamera.GetComponent<Camera>().depth = 50;
            }
            return _buyAssetCamera;
        }
    }
    /// <summary>
    /// Depth -99 draws this camera beneath every camera created here.
    /// </summary>
    public BaseCamera baseCamera
    {
        get
        {
            if (_baseCamera == null)
            {
                _baseCamera = PrefabLoader.Load<BaseCamera>(PrefabID.BaseCamera_Prefab, this.baseCameraContainer_T);
                _baseCamera.GetComponent<Camera>().depth = -99;
            }
            return _baseCamera;
        }
    }
    private ActivityCamera _activityCamera;
    private ActivityCamera _platformCamera;
    private ActivityCamera _dialogCamera;
    private ActivityCamera _buyAssetCamera;
    private BaseCamera _baseCamera;
    private TouchManager touchManager
    {
        get
        {
            if (_touchManager == null)
            {
                this._touchManager = PrefabLoader.Load<TouchManager>(PrefabID.TouchManager_Prefab, this.transform);
            }
            return _touchManager;
        }
    }
    private TouchManager _touchManager;
    public PlaygroundControl playgroundControl;
    public TutorialPlaygroundControl tutorialPlaygroundControl;
    public CharacterPlatformControl characterPlatformControl;
    public Transform viewLayer_T;    
    public Transform hudController_T;

    public UniWebView uniWebView;
    public IdleHandler idleHandler;
    public tk2dSlicedSprite staticOverlaySprite;
    public Transform overlayContainer_T;
    public Canvas overlayCanvas;

    public GameObject GoogleAnalyticsPrefab;
    GoogleAnalyticsV3 _googleAnalytics;
    /// <summary>
    /// Instantiated from GoogleAnalyticsPrefab on first use and parented to this object. SetGAEvent
    /// and SetGAScreen both go through this property.
    /// </summary>
    GoogleAnalyticsV3 googleAnalytics
    {
        get
        {
            if (_googleAnalytics == null)
            {
                _googleAnalytics = (GoogleAnalyticsV3)((GameObject)GameObject.Instantiate(GoogleAnalyticsPrefab)).GetComponent(typeof(GoogleAnalyticsV3));
                _googleAnalytics.gameObject.transform.parent = this.transform;

            }
            return _googleAnalytics;
        }
    }

    public GameObject uniWebViewObject_Prefab;

    private Dictionary<ItemType, int> itemCheck = new Dictionary<ItemType, int>();

    /// <summary>
    /// Each property read here creates its object before that object's Setup runs, in the order
    /// shown. The method ends by logging the launch event and the landing screen.
    /// </summary>
    public void Setup()
    {
        RSProductionData.Get();
        this.activityCamera.Setup();
        this.dialogCamera.Setup();
        this.buyAssetCamera.Setup();
        this.baseCamera.Setup();
        this.touchManager.Setup();
        this.characterPlatformControl.Setup();
        SetupOverlay();
        idleHandler = new IdleHandler();

        InitTapjoySimple();

        this.SetGAEvent(GoogleAnalyticsEventCategory.GameAccess, "Launch");        
        this.SetGAScreen(GoogleAnalyticsScreen.LANDING);
    }

    /// <summary>
    /// Builds the final URL and replaces any previous web view with a new one from
    /// uniWebViewObject_Prefab. It then wires the callbacks, starts the load and mutes background
    /// music.
    /// </summary>
    public void OpenURL(string url, Action onClose = null, Action<UniWebViewMessage> onReceivedMessage = null, bool addUserInfo = true)
    {
        // The Uri constructor throws on a relative or malformed url before any view is created.
        Uri uri = new Uri(url);
        if (addUserInfo)
        {
            // A URL with no query gets "?uid=…", and one that already has a query gets "&uid=…".
            // The width and height come from the activity camera's canvas resolution.
            url += (string.IsNullOrEmpty((uri).Query) ? "?" : "&") + 
                "uid=" + PPs.userData.currentUid +
                "&session=" + PPs.userData.currentSession +
                "&lang=" + PPs.baseData.playerSetting_LanguageKey +
                "&w=" + Game.GetActivityCamera().canvasResolution.x +
                "&h=" + Game.GetActivityCamera().canvasResolution.y;
        }

        // Only one web view is kept alive, so the previous one is destroyed first.
        if (uniWebView != null)
        {
            GameObject.DestroyObject(uniWebView.gameObject);
        }

        this.uniWebView = ((GameObject)Instantiate(uniWebViewObject_Prefab)).GetComponent<UniWebView>();
       
        // The wrapper lets callers pass a null onReceivedMessage.
        this.uniWebView.OnReceivedMessage += delegate(UniWebView webview, UniWebViewMessage message) {
            if(onReceivedMessage != null)
            {
                onReceivedMessage(message);
            }
        };

        // Music state is restored from the player setting, undoing the mute applied when the page
        // opened.
        Action onClosed = delegate {
            AudioManager.UpdateBGMStats();
            if(onClose != null)
            {
                onClose();
            }
        };

        // Returning true lets the view close.
        this.uniWebView.OnWebViewShouldClose += delegate(UniWebView webView) {
            onClosed();
            
            return true;
        };

        // On a failed load the web view object is destroyed, music state is restored and onClose runs.
        this.uniWebView.OnLoadComplete += delegate(UniWebView webView, bool success, string errorMessage) {
            if(success)
            {
                // On success the toolbar is hidden. The view shows itself because
                // autoShowWhenLoadComplete is set below.
                this.uniWebView.ShowToolBar(false);
            }
            else
            {
                if (uniWebView != null)
                {
                    GameObject.DestroyObject(uniWebView.gameObject);
                }
                onClosed();
            }
        };

        this.uniWebView.autoShowWhenLoadComplete = true;
        this.uniWebView.url = url;
        this.uniWebView.bouncesEnable = true;
        this.uniWebView.SetShowSpinnerWhenLoading(true);
        this.uniWebView.Load();

        // Music is muted after the load starts. Every close path goes through onClosed, which
        // restores music from the player setting.
        AudioManager.bgm.Mute(true);
    }

    /// <summary>
    /// Scales the overlay container uniformly by the activity camera's ratio and renders the
    /// overlay canvas through that camera. It also sizes the static sprite to the full canvas
    /// resolution on the HUD sorting layer at order 1.
    /// </summary>
    private void SetupOverlay()
    {
        var ratio = Game.GetActivityCamera().ratio;
        overlayContainer_T.localScale = new Vector3(ratio, ratio, ratio);
        overlayCanvas.worldCamera = Game.GetActivityCamera().GetComponent<Camera>();
        staticOverlaySprite.dimensions = new Vector2(Game.GetActivityCamera().canvasResolution.x, Game.GetActivityCamera().canvasResolution.y);
        staticOverlaySprite.GetComponent<Renderer>().sortingLayerName = DrawLayerIds.HUD.ToString();
        staticOverlaySprite.GetComponent<Renderer>().sortingOrder = 1;
    }

    /// <summary>
    /// The same event is passed to the view, dialog and buy-asset controllers, in that order.
    /// </summary>
    public void OnButtonEventListener(ButtonEventId buttonEventId, TouchEvent touchEvent, Button button = null)
    {
        ViewController.OnButtonEventListener(buttonEventId, touchEvent, button);
        DialogController.OnButtonEventListener(buttonEventId, touchEvent, button);
        BuyAssetController.OnButtonEventListener(buttonEventId, touchEvent, button);
    }

    public void RunDelayAction(Action action, float delay)
    {
        StartCoroutine(DelayAction(action, delay));
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so a zero timeScale holds the action back. An exception
    /// from the action is logged and not rethrown. Deactivating or destroying this object stops the
    /// coroutine, so the action never runs.
    /// </summary>
    IEnumerator DelayAction(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        try
        {
            action();
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
    }
    /// <summary>
    /// The label and value are attached only when both label and action are non-empty. The other
    /// services get a joined name, for example GameAccess with "Launch" becomes
    /// "GameAccess_Launch". Any exception is swallowed, so a throw partway skips the services after
    /// it without reaching the caller.
    /// </summary>
    public void SetGAEvent(GoogleAnalyticsEventCategory category, string action = null, string lable = null, int value = 0)
    {
        try
        {
            EventHitBuilder builder = new EventHitBuilder();

            builder.SetEventCategory(category.ToString());
            builder.SetEventAction(action);
            if (!string.IsNullOrEmpty(lable) && !string.IsNullOrEmpty(action))
            {
                builder.SetEventLabel(lable);
                builder.SetEventValue(value);
            }
            googleAnalytics.LogEvent(builder);
            FacebookController.LogEvent(category.ToString() + "_" + action, lable, value);
            FlurryManager.logEvent(category.ToString() + "_" + action, lable, value);
            TapjoyService.LogEvent(category.ToString() + "_" + action, lable, value);
            MATService.LogEvent(category.ToString() + "_" + action, lable, value);
        }catch(Exception)
        {
            
        }
    }
    /// <summary>
    /// Unlike SetGAEvent, this call has no exception guard.
    /// </summary>
    public void SetGAScreen(GoogleAnalyticsScreen googleAnalyticsScreen)
    {
        googleAnalytics.LogScreen(googleAnalyticsScreen.ToString());
    }
    public void InitTapjoySimple()
    {
        if (!TapjoyService.Inited)
        {
            TapjoyService.Init();
        }
    }
    /// <summary>
    /// Handlers and the "ShopOfferwall" placement are registered only on the call that performs the
    /// initialisation. If Tapjoy is already initialised, for example by InitTapjoySimple during
    /// Setup, nothing happens.
    /// </summary>
    public void InitTapjoy()
    {
        if (!TapjoyService.Inited)
        {
            TapjoyService.Init();
            TapjoyService.instance.OnReportBalance += delegate(int balance)
            {
                // Reports the balance to the server and marks Tapjoy server-ready when the
                // request's callback runs.
                new API.FreeGem.TapjoyEnable(balance, delegate{ TapjoyService.serverReady = true;}).Request(false);
            };
            TapjoyService.instance.OnEarnReward += delegate(int reward, int balance)
            {
                // After the claim request succeeds, a dialog shows the reward amount, a gem sound
                // plays and the balance is fetched again.
                new API.FreeGem.TapjoyClaim(reward, balance, delegate(int count) 
                {
                    var ds = new DialogSetting();
                    ds.SetTitle("@shop.dialog.purchase.freeGem.complete.title");
                    ds.SetSubTitle("@shop.dialog.purchase.freeGem.complete.description", "@gain", reward.ToString());
                    ds.AddButton("@button.ok", null, true);
                    DialogController.Show(ds);

                    AudioManager.sfx.Play(SfxIds.UI_GEM_USE);

                    TapjoyService.GetBalance(true);
                }).Request();
            };
            TapjoyService.SetupPlacement("ShopOfferwall");
        }
    }

	/// <summary>
	/// pauseStatus is false when the app returns to the foreground, and only then is the Facebook
	/// init re-run.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus) 
	{
		if (!pauseStatus) 
		{
			FacebookController.FacebookInit(null);
		}
	}
}
