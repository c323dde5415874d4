/*
 * Drives the landing screen's startup and sign-in sequence for a Landing_View. GameInitFlow walks
 * the progress panel through fixed steps: database fetch, translations, two steps that only
 * advance the bar, login, and ad-hoc texture downloads. Each step starts only from the previous
 * step's completion callback. Login outcomes lead to dialogs, account creation or the view's login
 * buttons, and the sign-in flows end in ReLogin, which reuses NormalLogin with the saved account
 * data. The canInteraction flag is false while the buttons hide and true once the guest button
 * finishes showing; the view checks it before starting the guest, Facebook or account flow.
 */
using UnityEngine;

public class Landing_FlowController {

    private Landing_View view;

    /// <summary>
    /// Reasons a login attempt can fail. NormalLogin maps server responses onto these, and
    /// OnLoginFail picks the dialog or view for each.
    /// </summary>
    public enum LoginFailType {
        UIDSECRET_FAIL,
        PUNISHMENT,
        MAINTENANCE,
        ACCOUNT_NOT_SETUP,
        VERSION_EXPRIED,
        RS_ACCOUNT_FAIL,
    }

    /// <summary>
    /// Read by Landing_View.OnButtonTap. DismissCreateAccount clears it at once, and
    /// ShowCreateAccount sets it only after the guest button's fade ends, so taps during fades
    /// start no second flow.
    /// </summary>
    public bool canInteraction;

    /// <summary>
    /// Credentials typed into the account panel, kept so the error path can pass them on to
    /// OnAccountLoginException.
    /// </summary>
    private string accName;
    private string accPwd;
    /// <summary>
    /// Guards FacebookStartFlow so a repeated success callback from FacebookController sends no
    /// second login request while one is pending. Both API callbacks reset it.
    /// </summary>
    private bool facebookApiCalled = false;

    /// <summary>
    /// Private so the controller is only built with a view, which every step dereferences.
    /// </summary>
    private Landing_FlowController() {}

    public Landing_FlowController(Landing_View view) {
        this.view = view;
    }

    #region game init flow

    public void GameInitFlow() {
        // Slides the progress panel in (WalkIn duration 0.35) and only then starts the first init
        // step.
        view.progressPanel.WalkIn(() => GameInit_LoadDatabase(), 0.35f);
    }

    private void GameInit_LoadDatabase() {

        view.progressPanel.Refresh(0.05f, "@ui.landing.process.step.getall", () => {

            // The API reports whether the server address stayed the same; if not, the step
            // repeats. On the repeat, Refresh gets 0.05 again, which equals the panel's current
            // value, so it calls back at once without a tween and GetAll is requested again.
            // Maintenance and expired-version responses open their dialogs, and the init chain
            // stops there.
            var api = new API.Database.GetAll(sameApiAddress => {
                
                if (sameApiAddress)
                    GameInit_SetupLanguage();
                else
                    GameInit_LoadDatabase();

            }, detailUrl => ShowMaintenanceDialog(detailUrl), detailUrl => ShowExpiredVersionDialog(detailUrl));

            api.Request(false);

        });
    }

    private void GameInit_SetupLanguage() {

        view.progressPanel.Refresh(0.30f, "@ui.landing.process.step.languages", () => {

            // The chain continues only from this API's success callback; no failure handler is
            // passed here.
            var api = new API.Database.GetTranslation(() => GameInit_DownloadPackage());

            api.Request(false);

        });

    }

    private void GameInit_DownloadPackage() {
        // This step and the next only move the bar, to 0.40 and then 0.60, and hand on.
        view.progressPanel.Refresh(0.40f, "@ui.landing.process.step.download", () => GameInit_PreloadObjects());
    }

    private void GameInit_PreloadObjects() {
        view.progressPanel.Refresh(0.60f, "@ui.landing.process.step.preloading", () => GameInit_Login());
    }

    private void GameInit_Login() {

        view.progressPanel.Refresh(0.75f, "@ui.landing.process.step.login", () => {

            // No saved account fills the bar and shows the login buttons. Success continues to the
            // ad-hoc downloads from index 0. Failure fills the bar and then routes through
            // OnLoginFail. In both non-success paths the bar is filled and walked out before any
            // button or dialog appears.
            NormalLogin(
                // onNoAccount
                () => LoadingComplete(() => ShowCreateAccount()),
                // onLoginSuccess
                () => GameInit_DownloadAdHoc(0),
                // onLoginFail
                (loginFailType, value) => LoadingComplete(() => OnLoginFail(loginFailType, value))
            );
        });
    }

    /// <summary>
    /// Downloads ad-hoc textures one at a time by recursing from each download's callback. With
    /// three entries it downloads pointers 0, 1 and 2, and the call with pointer 3 finishes. A null
    /// list finishes at once.
    /// </summary>
    private void GameInit_DownloadAdHoc(int pointer) {

        // download done
        if (Game.runtimeData.adHocs == null || pointer >= Game.runtimeData.adHocs.Count) {

            // The video starts before ShowGameStart, which goes on to switch to the home view.
            LoadingComplete(() => {
                PlayVideo();
                ShowGameStart();
            });

            return;
        }

        Game.runtimeData.adHocs[pointer].DownloadTexture(() => GameInit_DownloadAdHoc(pointer + 1));

    }

    /// <summary>
    /// value carries the banned-detail text for PUNISHMENT and the detail URL for MAINTENANCE and
    /// VERSION_EXPRIED. It is empty where NormalLogin reports string.Empty.
    /// </summary>
    private void OnLoginFail(LoginFailType loginFailType, string value) {

        switch (loginFailType) {

            // new user
            case LoginFailType.ACCOUNT_NOT_SETUP:
                // The tutorial checkpoint is saved as START before character selection opens with
                // fresh registration data.
                TutorialControl.SaveTutorialCheckPoint(TutorialCheckPoint.START);
                ViewController.SwitchView(ViewIndex.REGISTER_SELECTCHARACTER, "data", new Data.RegisterData());
                break;

            // show tap to regist account dialog    
            case LoginFailType.UIDSECRET_FAIL:
            case LoginFailType.RS_ACCOUNT_FAIL:
                ShowUidSecretFailDialog();
                break;

            // user has been punished
            case LoginFailType.PUNISHMENT:
                ShowBannedDialog(value);
                break;

            // server maintainence
            case LoginFailType.MAINTENANCE:
                ShowMaintenanceDialog(value); // detail_url
                break;
            
            // client version is too small
            case LoginFailType.VERSION_EXPRIED:
                ShowExpiredVersionDialog(value); // detail_url
                break;

        }

    }

    /// <summary>
    /// Confirmation step for clearing saved account data; the accept button uses the reject-styled
    /// sprites.
    /// </summary>
    private void ShowRemoveAccount(System.Action onAccept, System.Action onReject) {

        var dsetting = new DialogSetting();

        dsetting.SetTitle("@error.login.clearAction.title");
        dsetting.SetSubTitle("@error.login.clearAction.description");

        dsetting.AddButton(new DialogSetting.ButtonSetting(
            "@error.login.clearAction.action", onAccept, "GrowButton_Reject", "GrowButton_RejectHover", new Color(1f, 1f, 1f, 1f), true
        ));

        dsetting.AddButton("@button.cancel", onReject, true);

        DialogController.Show(dsetting);
    }

    /// <summary>
    /// Offers two ways out of a bad uid/secret: clear local account data after confirmation, or
    /// retry login with the data as is. Declining the confirmation brings this dialog back.
    /// </summary>
    private void ShowUidSecretFailDialog() {

        var dsetting = new DialogSetting();

        dsetting.SetTitle("@error.login.accountFail.title");
        dsetting.SetSubTitle("@error.login.accountFail.description");

        dsetting.AddButton("@error.login.clearAction.title", () => {

            ShowRemoveAccount(() => {

                var data = new Data.AccountData();

                // The cleared record is saved before ReLogin, so NormalLogin reads it. If it then
                // reports no login data, the login buttons are shown instead of a request being
                // sent.
                data.ClearData();
                data.SaveToPPs();

                ReLogin();

            }, () => {
                ShowUidSecretFailDialog();
            });

        }, true);

        dsetting.AddButton("@button.restart", ReLogin, true);

        DialogController.Show(dsetting);

    }

    private void ShowBannedDialog(string message) {

        // The message string is handed to BannedDetail, which supplies the permanent flag, start
        // time and day count.
        var banned = new ApiJson.GameApi.BannedDetail(message);
        var dsetting = new DialogSetting();

        if (banned.isPermanent) {

            dsetting.SetTitle("@error.login.accountBanned.title");
            dsetting.SetSubTitle("@error.login.accountBanned.description");
            
        } else {

            dsetting.SetTitle("@error.login.accountTemporaryBanned.title");
            // Fills the @dateTime and @days placeholders in the localized text with the ban start
            // and its length.
            dsetting.SetSubTitle("@error.login.accountTemporaryBanned.description",
                "@dateTime", banned.bannedStartITime.ToDateTimeString(),
                "@days",  Common.NumberText(banned.days)
            );

        }

        DialogController.Show(dsetting);
    }

    private void ShowMaintenanceDialog(string detailUrl) {

        var dsetting = new DialogSetting();

        dsetting.SetTitle("@error.login.serverMaintenance.title");
        dsetting.SetSubTitle("@error.login.serverMaintenance.description");

        // Opens the detail URL, and passes false as the last argument, unlike the restart button.
        dsetting.AddButton("@error.login.serverMaintenance.action", () => {
            Game.GetActivity().OpenURL(detailUrl, () => { }, null, true);
        }, false);

        dsetting.AddButton(new DialogSetting.ButtonSetting("@button.restart", () => {
            // Restart shows a loading overlay and waits 5 (RunDelayAction's delay) before
            // dismissing it and retrying login.
            DialogController.ShowLoading();
            Common.RunDelayAction(() => {
                DialogController.DismissCurrent();
                ReLogin();
            }, 5f);
        }, true) {
            buttonSprite = "GrowButton_Brown",
            buttonHoverSprite = "GrowButton_Brown"
        });

        DialogController.Show(dsetting);
    }

    private void ShowExpiredVersionDialog(string detailUrl) {

        var dsetting = new DialogSetting();

        dsetting.SetTitle("@error.login.versionExpired.title");
        dsetting.SetSubTitle("@error.login.versionExpired.description");
        // The only button added opens the detail URL.
        dsetting.AddButton("@error.login.versionExpired.action", () => {
            Game.GetActivity().OpenURL(detailUrl, () => { }, null, true);
        }, false);

        DialogController.Show(dsetting);
    }

    /// <summary>
    /// Login used after dialogs and sign-ins. Unlike GameInit_Login, it skips the progress bar,
    /// ad-hoc downloads and video. Success goes straight to ShowGameStart, no account shows the
    /// buttons again, and failures go to OnLoginFail.
    /// </summary>
    private void ReLogin() {
        NormalLogin(
            () => ShowCreateAccount(),
            () => ShowGameStart(),
            OnLoginFail
        );
    }

    #endregion

    #region guest login flow

    public void GuestStartFlow() {

        // The buttons hide first, and canInteraction drops, before the guest confirmation opens.
        // Cancel brings the buttons back.
        DismissCreateAccount(() => {

            var dsetting = new DialogSetting();

            dsetting.SetTitle("@dialog.landing.guestlogin.title");
            dsetting.SetSubTitle("@dialog.landing.guestlogin.description");

            dsetting.SetCancelButton(() => {
                ShowCreateAccount();
            });

            dsetting.AddButton("@dialog.landing.guestlogin.confirm", () => {
                // A new server account is saved and then logged in through ReLogin. If creation
                // fails, the error dialog's OK brings the buttons back.
                CreateAccount(
                    () => ReLogin(),
                    () => ShowCreateAccount()
                );
            }, true);

            DialogController.Show(dsetting);

        });
    }

    #endregion

    #region account login flow

    public void AccountStartFlow() {

        DismissCreateAccount(() => {

            // The register panel is built fresh each time and embedded in the dialog. The dialog
            // forwards its button taps to the panel so the panel's inputs work inside it.
            var accountPanel = PrefabLoader.Load<Register_Account_Panel>(PrefabID.Register_Account_Panel_Prefab);
            accountPanel.Setup();

            var dsetting = new DialogSetting();

            dsetting.SetTitle("@dialog.account.register.title");
            dsetting.SetSubTitle("@dialog.account.register.description");
            dsetting.SetObject(accountPanel, 1f);
            dsetting.SetCancelButton(() => {
                ShowCreateAccount();
            });

            dsetting.AddButtonTapDepatchAction(accountPanel.OnButtonTap);

            dsetting.AddButton("@dialog.account.register.confirm", () => {

                accName = accountPanel.accName;
                accPwd = accountPanel.accPwd;

                // Local format check first: a failing pair never reaches the server and is
                // reported as INVALID.
                if (Data.AccountData.isAccValid(accName, accPwd) == true) {

                    var api = new API.User.ApiUserAccountValidate(accName, accPwd,loginData => {

                        // The validate response's login data gets the entered credentials before
                        // being saved, so a later NormalLogin sends them along with uid and
                        // secret.
                        loginData.accName = accountPanel.accName;
                        loginData.accPwd = accountPanel.accPwd;

                        loginData.SaveToPPs();
                        ReLogin();

                    }, errorType => OnAccountLoginException(errorType, accName, accPwd));

                    api.Request(true);

                } else {

                    OnAccountLoginException(API.User.ApiUserAccountValidate.ErrorType.INVALID, accName, accPwd);

                }

            }, false);

            DialogController.Show(dsetting);

        });
    }

    public void OnAccountLoginException(API.User.ApiUserAccountValidate.ErrorType errorType, string in_accName, string in_accPwd) {

        switch (errorType) {
            case API.User.ApiUserAccountValidate.ErrorType.WRONG_ACC_PWD:
                var dsetting1 = new DialogSetting();
                dsetting1.SetTitle("@error.account.wrongPassword.title");
                dsetting1.SetSubTitle("@error.account.wrongPassword.description");
                dsetting1.AddButton("@button.ok", () => ShowCreateAccount(), true);
                DialogController.Show(dsetting1);
                break;
            case API.User.ApiUserAccountValidate.ErrorType.CAN_OPEN:
                // The server says this name may be opened, so a new account is created carrying
                // the entered name and password, then logged in.
                CreateAccount(() => ReLogin(), () => ShowCreateAccount(), in_accName, in_accPwd);
                break;
            case API.User.ApiUserAccountValidate.ErrorType.INVALID:
                var dsetting2 = new DialogSetting();
                dsetting2.SetTitle("@error.register.invalidAccountInfo.title");
                dsetting2.SetSubTitle("@error.register.invalidAccountInfo.description");
                dsetting2.AddButton("@button.ok", () => ShowCreateAccount(), true);
                DialogController.Show(dsetting2);
                break;
            // Any other error type returns without a dialog and without calling ShowCreateAccount.
            default:
                break;
        }
    }
    #endregion

    

    #region facebook login flow

    public void FacebookStartFlow() {

        DismissCreateAccount(() => {

            // FacebookController's success callback exchanges FB.AccessToken for game login data.
            // Its failure callback and the API's failure both end in OnFacebookLoginFail.
            FacebookController.FacebookLogin(() => {

                if (facebookApiCalled == false) {

                    facebookApiCalled = true;

                    var api = new API.Facebook.Login(FB.AccessToken, loginData => {
  
                        // Reset before continuing so a later attempt can send again.
                        facebookApiCalled = false;

                        loginData.SaveToPPs();
                        ReLogin();

                    }, () => {
                        
                        facebookApiCalled = false;

                        OnFacebookLoginFail();
                    });

                    api.Request(true);

                }

            }, () => OnFacebookLoginFail());

        });

    }

    /// <summary>
    /// The OK button brings back the login buttons that DismissCreateAccount hid at the start of
    /// the flow.
    /// </summary>
    private void OnFacebookLoginFail() {

        var dsetting = new DialogSetting();

        dsetting.SetTitle("@error.facebooklogin.title");
        dsetting.SetSubTitle("@error.facebooklogin.message");

        dsetting.AddButton("@button.ok", () => ShowCreateAccount(), true);

        DialogController.Show(dsetting);

    }

    #endregion

    #region start game flow

    public void StartGameFlow() {

        // DismissGameStart runs its callback at once, so this switches straight to the home view.
        DismissGameStart(() => {
            ViewController.SwitchView(ViewIndex.HOME);
        });

    }

    #endregion

    #region api

    /// <summary>
    /// Logs in only when saved account data exists; otherwise onNoAccount runs without a request.
    /// An account that isn't set up becomes ACCOUNT_NOT_SETUP. The banned handler gives PUNISHMENT
    /// with its detail text, and the three URL handlers give MAINTENANCE, VERSION_EXPRIED and
    /// UIDSECRET_FAIL.
    /// </summary>
    private void NormalLogin(System.Action onNoAccount, System.Action onLoginSuccess, System.Action<LoginFailType, string> onLoginFail) {

        var accData = new Data.AccountData();

        if (accData.haveLoginData) {

            var api = new API.User.Login(
                accData.uid, accData.secret, accData.accName, accData.accPwd,
                isAccountSetup => {

                    if (isAccountSetup)
                        onLoginSuccess();
                    else
                        onLoginFail(LoginFailType.ACCOUNT_NOT_SETUP, string.Empty);

                }, () => onLoginFail(LoginFailType.UIDSECRET_FAIL, string.Empty),
                bannedDetail => onLoginFail(LoginFailType.PUNISHMENT, bannedDetail),
                detailUrl => onLoginFail(LoginFailType.MAINTENANCE, detailUrl),
                detailUrl => onLoginFail(LoginFailType.VERSION_EXPRIED, detailUrl),
                detailUrl => onLoginFail(LoginFailType.UIDSECRET_FAIL, detailUrl)
            );

            api.Request(false);

        } else {

            onNoAccount();

        }
    }

    /// <summary>
    /// Requests a fresh server account and saves it before onComplete. Its last callback retries
    /// the same request after 2, with the same callbacks, each time it fires. Failure shows a
    /// dialog whose OK runs onFail.
    /// </summary>
    private void CreateAccount(System.Action onComplete, System.Action onFail) {

        var api = new API.User.NewAccount(accountData => {

            accountData.SaveToPPs();

            onComplete();

        }, () => {

            var dsetting = new DialogSetting();

            dsetting.SetTitle("@error.createAccount.title");
            dsetting.SetSubTitle("@error.createAccount.message");

            dsetting.AddButton("@button.ok", () => onFail(), true);

            DialogController.Show(dsetting);

        }, detailUrl => ShowMaintenanceDialog(detailUrl), detailUrl => ShowExpiredVersionDialog(detailUrl), () => Game.GetActivity().RunDelayAction(() => CreateAccount(onComplete, onFail), 2f));

        api.Request(true);
    }

    /// <summary>
    /// Same as the overload above, but it writes the given name and password onto the new account
    /// before saving, and retries with them.
    /// </summary>
    private void CreateAccount(System.Action onComplete, System.Action onFail, string accName, string accPwd) {
        var api = new API.User.NewAccount(accountData => {

            accountData.accName = accName;
            accountData.accPwd = accPwd;

            accountData.SaveToPPs();

            onComplete();

        }, () => {

            var dsetting = new DialogSetting();

            dsetting.SetTitle("@error.createAccount.title");
            dsetting.SetSubTitle("@error.createAccount.message");

            dsetting.AddButton("@button.ok", () => onFail(), true);

            DialogController.Show(dsetting);

        }, detailUrl => ShowMaintenanceDialog(detailUrl), detailUrl => ShowExpiredVersionDialog(detailUrl), () => Game.GetActivity().RunDelayAction(() => CreateAccount(onComplete, onFail, accName, accPwd), 2f));


        api.Request(true);
    }

    #endregion

    #region views

    private void LoadingComplete(System.Action onComplete) {

        // Fills the bar to 1 with an empty caption, waits 0.5 after the fill, then walks the panel
        // out (0.2) and only then runs onComplete. If the bar is already at 1, the fill is skipped
        // and only the wait remains.
        view.progressPanel.Refresh(1f, string.Empty, () => {
            view.progressPanel.WalkOut(onComplete, 0.2f);
        }, 0.5f);

    }

    private void ShowGameStart(System.Action onComplete = null) {
        // Sets up the character platform with the current character's outlook before leaving for
        // home.
        Game.GetActivity().characterPlatformControl.Setup(Game.runtimeData.user.currentCharacter.outlookSet, 0);
        StartGameFlow();
    }

    private void DismissGameStart(System.Action onComplete = null) {
        onComplete();
    }

    private void ShowCreateAccount(System.Action onComplete = null) {

        // The Facebook button fades in first and the guest button 0.05 later. Interaction is
        // enabled, and onComplete runs, only when the guest fade ends.
        view.ShowGrowButton(view.facebookButton);

        Common.RunDelayAction(() => {
            view.ShowGrowButton(view.guestButton, () => {
                canInteraction = true;
                if (onComplete != null) {
                    onComplete();
                }
            });
        }, 0.05f);
    }

    private void DismissCreateAccount(System.Action onComplete) {

        // Cleared at once so taps during the fade-out start nothing.
        canInteraction = false;

        view.DismissGrowButton(view.facebookButton);

        Common.RunDelayAction(() => {
            view.DismissGrowButton(view.guestButton, () => {
                if (onComplete != null) {
                    onComplete();
                }
            });
        }, 0.05f);
    }

    #endregion

    #region others

    private void PlayVideo() {
        // FirstPlayVideo is cleared after the first play, so every later landing passes true
        // instead of false.
        if (PPs.FirstPlayVideo == true) {
            Common.PlayVideo("1920x1080_high.mp4", false);
            PPs.FirstPlayVideo = false;
        } else {
            Common.PlayVideo("1920x1080_high.mp4", true);
        }
    }

    #endregion
}
