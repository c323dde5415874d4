/*
 * Marks boot as started and applies the saved 30 or 60 FPS choice. It then initializes Facebook
 * and Google Play billing, shows the loading view, and 0.1 seconds later switches to the landing
 * view.
 */
using UnityEngine;

public class BootLoader : MonoBehaviour
{
    public static bool bootLoaderStart = false;

    private void Start()
    {
        bootLoaderStart = true;
        Debugger.Log("GameStart", string.Empty);
        // vSync must be off, because Unity ignores Application.targetFrameRate while vSyncCount is
        // above zero.
        QualitySettings.vSyncCount = 0;

        switch (PPs.baseData.playerSetting_FPS)
        {
            case TargetFPS.THIRTY:
                Application.targetFrameRate = 30;
                break;

            case TargetFPS.SIXTY:
                Application.targetFrameRate = 60;
                break;
        }

        /* 페이스북 초기화 */
        FacebookController.FacebookInit(null);

        /* 구글플레이에서 확인가능한 Base64 Public Key */
        string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        GoogleIAB.init(publicKey);

        /* Loading 화면 진입 */
        ViewController.SwitchView(delegate { this.Invoke("StartFlow", 0.1f); });
    }

    private void StartFlow()
    {
        ViewController.SwitchView(ViewIndex.LANDING);
    }
}
