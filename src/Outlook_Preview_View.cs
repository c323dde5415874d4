/*
 * Runs the outlook preview screen, combining a selection panel, a position panel and the character
 * model platform. OnPreLoading reads InitData from the view parameters, builds both panels at the
 * starting position, walks them in and draws the model from the current character's real outlook
 * set. A position change either returns to the home view for NONE, after storing pending outlook
 * data, or rebuilds the selection panel, with trail-effect drawing for EFFECT. Picking an item
 * previews it on a copied outlook set, applying changes the real set, and unlocking runs a
 * currency check, a confirm dialog and an API call that ends by applying the item.
 */
using UnityEngine;

public class Outlook_Preview_View : DragView
{
    /// <summary>
    /// The caller has to store an InitData under this key in the view parameters; OnPreLoading
    /// reads it back from there.
    /// </summary>
    public static string DATA_KEY = "OUTLOOK_CHARACTER_DATA";

    public class InitData
    {
        public OutlookPosition outlookPosition;
    }

    InitData initData;

    public Transform outlookSelectionPanelContainer_T;
    Outlook_Preview_SelectionPanel outlookSelectionPanel;

    public Transform outlookPositionPanelContainer_T;
    Outlook_Preview_PositionPanel outlookPositionPanel;

    public Transform userInfoPanelContainer_T;
    public GameObject userInfoPanel_Prefab;

    #region Setup    
    protected override ViewIndex _GetViewIndex() { return ViewIndex.OUTLOOK_PREVIEW; }

    float contentWidth = 720f;
    /// <summary>
    /// The model area is the canvas width minus the 720 content width, e.g. 1280 gives 560.
    /// </summary>
    float modelViewWidth { get { return canvasWidth - contentWidth; } }
    float contentHeight { get { return canvasHeight; } }

    public override void OnPreLoading(System.Action onComplete)
    {
        AudioManager.bgm.Play(BgmIds.SHOPPING);

        // initData is dereferenced without a check, and its position seeds both panels.
        initData = _viewData.GetParam<InitData>(DATA_KEY);

        outlookSelectionPanel = PrefabLoader.Load<Outlook_Preview_SelectionPanel>(PrefabID.Outlook_Preview_SelectionPanel_Prefab, outlookSelectionPanelContainer_T);
        
        outlookPositionPanel = Outlook_Preview_PositionPanel.Create(outlookPositionPanelContainer_T, initData.outlookPosition, OnPositionChanged);

        outlookSelectionPanel.Setup(initData.outlookPosition, OnOutlookChanged, OnUnlockItem, OnApplyItem, OnRemoveItem);
        outlookSelectionPanel.WalkIn(null, 0.2f);

        // Centres the position panel over the model area, e.g. x 280 for a 1280-wide canvas.
        outlookPositionPanelContainer_T.localPosition = new Vector3(modelViewWidth / 2,  80,  0f);
        outlookPositionPanel.WalkIn(null, 0.2f);

        characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet);

        base.OnPreLoading(onComplete);
    }

    public override void OnWalkedIn()
    {
        // On the first visit, four tutorial scripts run; when they finish, the checkpoint is saved
        // and OnPositionChanged(NONE) leaves for the home view.
        if (!TutorialControl.IsPassed(TutorialCheckPoint.OUTLOOK_VIEW))
        {
            var setting = new GroundySetting();
            setting.AddScript(new GroundyScript("Tutorial.39"));
            setting.AddScript(new GroundyScript("Tutorial.40"));
            setting.AddScript(new GroundyScript("Tutorial.41"));
            setting.AddScript(new GroundyScript("Tutorial.42"));

            setting.SetCompleteAction(() => {
                TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.OUTLOOK_VIEW);
                OnPositionChanged(OutlookPosition.NONE);
            });

            DialogController.Show(setting);
        }

        base.OnWalkedIn();
    }

    #endregion

    void OnPositionChanged(OutlookPosition position)
    {
        // NONE acts as the back action.
        if(position == OutlookPosition.NONE)
        {
            AudioManager.sfx.Play(SfxIds.UI_TAP_BACK);

            // Stores an empty string when the user's outlooks are synced with the server,
            // otherwise the outlook string, and saves it before leaving.
            PPs.baseData.pendingUpdate_Outlooks = Game.runtimeData.user.isOutlookSyncWithServer ? string.Empty : Game.runtimeData.user.outlooksString;
            PPs.SaveBaseData();

            // Redraws from the real set, dropping any preview made by OnOutlookChanged.
            characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet);

            BackgroundController.SetBrightness(false);

            ViewController.SwitchView(ViewIndex.HOME);
        }
        else
        {
            AudioManager.sfx.Play(SfxIds.UI_TAP);

            // EFFECT draws with the trail effect and turns background brightness on; every other
            // position turns it off.
            if (position != OutlookPosition.EFFECT)
            {
                characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet);

                BackgroundController.SetBrightness(false);
            }
            else
            {
                characterPlatformControl.SetupWithTrailEffect(Game.runtimeData.user.currentCharacter.outlookSet);

                BackgroundController.SetBrightness(true);
            }

            // The position panel has already updated its own highlight before this call arrives.
            outlookSelectionPanel.ChangePosition(position);
        }
    }

    #region Animation
    public override bool ShouldWalkOut()
    {
        // Both walk-outs start here but are not awaited; the base decides the return value.
        outlookSelectionPanel.WalkOut(() =>
        {
        }, 0.3f);

        outlookPositionPanel.WalkOut(() =>
        {
        }, 0.3f);

        return base.ShouldWalkOut();
    }
    #endregion

    #region Button event
    public override void OnButtonEvent(Button button, ButtonEventId buttonEventId, TouchEvent touchEvent)
    {
        if (outlookSelectionPanel != null)
        {
            outlookSelectionPanel.OnButtonEvent(button, buttonEventId, touchEvent);
        }

        base.OnButtonEvent(button, buttonEventId, touchEvent);
    }

    public override void OnButtonTap(Button button)
    {
        if(outlookSelectionPanel != null)
        {
            outlookSelectionPanel.OnButtonTap(button);
        }

        if(outlookPositionPanel != null)
        {
            outlookPositionPanel.OnButtonTap(button);
        }

        base.OnButtonTap(button);
    }
    #endregion

    /// <summary>
    /// Previews without touching real data: a temporary character is given a copy of the outlook
    /// set, made by a ToString round trip, and the picked item is added only to that copy.
    /// </summary>
    void OnOutlookChanged(int outlookId, OutlookPosition position)
    {
        AudioManager.sfx.Play(SfxIds.UI_TAP_LIGHT);

    Data.Character tempCharacter = new Data.Character(Game.runtimeData.user.currentCharacter.characterId);
        tempCharacter.outlookSet = new Data.OutlookSet(Game.runtimeData.user.currentCharacter.outlookSet.ToString());
        tempCharacter.outlookSet.AddOutlook(outlookId);

        // The position argument, not the position panel, picks between normal and trail-effect
        // drawing.
        if(position != OutlookPosition.EFFECT)
        {
            characterPlatformControl.Setup(tempCharacter.outlookSet);
        }
        else
        {
            characterPlatformControl.SetupWithTrailEffect(tempCharacter.outlookSet);
        }
    }

    #region Drag event
    public override void OnDragAreaUpdate(float x, float y)
    {
    }
    #endregion

    #region Function
    void OnUnlockItem(int outlookId)
    {
        var targetOutlook = Game.runtimeData.outlookDb[outlookId];

        // Any buy type other than COIN goes through the diamond path.
        if (targetOutlook.buyType == BuyType.COIN)
        {
            OnUnlockItemByCoin(targetOutlook);
        }
        else
        {
            OnUnlockItemByDiamond(targetOutlook);
        }
    }

    void OnUnlockItemByCoin(OutlookData.PartsData outlook)
    {
        // The dialog opens from the first callback; the second one is empty.
        Game.runtimeData.user.CoinRequire(outlook.finalCost, () =>
        {
            ShowUnlockDialog(outlook, string.Format("@dialog.outlook.unlock.description.coin#@outlookName#{0}#@coin#{1}#", outlook.name, Common.NumberText(outlook.finalCost)));
        },
        () =>
        {
        });
    }

    void OnUnlockItemByDiamond(OutlookData.PartsData outlook)
    {
        Game.runtimeData.user.DiamondRequire(outlook.finalCost, () =>
        {
            ShowUnlockDialog(outlook, string.Format("@dialog.outlook.unlock.description.diamond#@outlookName#{0}#@diamond#{1}#", outlook.name, Common.NumberText(outlook.finalCost)));
        },
        () =>
        {
        });
    }

    void ShowUnlockDialog(OutlookData.PartsData outlook, string subTitle)
    {
        var dialogSetting = new DialogSetting();
        dialogSetting.SetTitle("@dialog.outlook.unlock.title");
        dialogSetting.SetSubTitle(subTitle);
        dialogSetting.SetCancelButton(() =>
        {
        });

        dialogSetting.SetDialogIcon("UI_Icon_Unlock");

        // The dialog shows the item in its locked state, since it is not yet owned.
        var itemIcon = OutlookIcon.Create(null);
        itemIcon.Setup(OutlookIcon.Type.ICON, outlook.id, 50);
        itemIcon.status = OutlookIcon.Status.LOCKED;

        dialogSetting.SetObject(itemIcon, 1f);

        // Only the dialog's action button starts the unlock request; cancel does nothing.
        dialogSetting.AddButton("@dialog.outlook.unlock.action", () => { CallUnlockAPI(outlook); }, true);

        DialogController.Show(dialogSetting);
    }

    void CallUnlockAPI(OutlookData.PartsData outlook)
    {
        // Stores the same pending outlook data as leaving the view does, before the request is
        // sent.
        PPs.baseData.pendingUpdate_Outlooks = Game.runtimeData.user.isOutlookSyncWithServer ? string.Empty : Game.runtimeData.user.outlooksString;
        PPs.SaveBaseData();

        // On success, plays the coin or diamond purchase sound and equips the newly unlocked item
        // straight away.
        var api = new API.User.OutlookUnlock(outlook.id, () =>
        {
            AudioManager.sfx.Play(outlook.buyType == BuyType.COIN ? SfxIds.UI_BUY_COIN : SfxIds.UI_BUY_DIAMOND);
            OnApplyItem(outlook.id);
        });
        api.Request(true);
    }

    void OnApplyItem(int outlookId)
    {
        // An item already in use is skipped, with no sound and no redraw.
        if (Game.runtimeData.user.currentCharacter.IsUsingOutlook(outlookId) == false)
        {
            AudioManager.sfx.Play(SfxIds.UI_OUTLOOK_WEAR);

            Game.runtimeData.user.currentCharacter.outlookSet.AddOutlook(outlookId);
            
            outlookSelectionPanel.Refresh();

            // Trail-effect drawing follows the position panel's current selection here.
            if (outlookPositionPanel.position != OutlookPosition.EFFECT)
            {
                characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet);
            }
            else
            {
                characterPlatformControl.SetupWithTrailEffect(Game.runtimeData.user.currentCharacter.outlookSet);
            }
        }
    }

    void OnRemoveItem(int outlookId)
    {
        AudioManager.sfx.Play(SfxIds.UI_OUTLOOK_UNWEAR);

        // Changes the real outlook set, then the panel and model are refreshed; the model is
        // always redrawn without the trail effect.
        Game.runtimeData.user.currentCharacter.outlookSet.RemoveAccessoryAndEffect(outlookId);

        outlookSelectionPanel.Refresh();

        characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet);
    }
    #endregion
}
