/*
 * Shows one reward. Setup hides every joint and the background, then turns on the joint for the
 * reward type. Coins, gems and both egg types also show the background. Fairy and outlook rewards
 * set up a child icon from rewardValue1 without the background. Child icons are created on first
 * access under their joints.
 */
using UnityEngine;

public class RewardIcon : UIComponent {
    [SerializeField]
    public Transform background_T;

    [SerializeField]
    public Transform gemJoint_T;

    [SerializeField]
    public Transform coinJoint_T;

    [SerializeField]
    public Transform fairyEggJoint_T;

    [SerializeField]
    public Transform fairyQualityEggJoint_T;

    [SerializeField]
    public Transform outlookIconJoint_T;

    OutlookIcon _outlookIcon;
    public OutlookIcon outlookIcon
    {
        get
        {
            if (_outlookIcon == null)
            {
                _outlookIcon = OutlookIcon.Create(outlookIconJoint_T);
            }
            return _outlookIcon;
        }
    }

    [SerializeField]
    public Transform fairyIconJoint_T;

    FairyIcon _fairyIcon;
    public FairyIcon fairyIcon
    {
        get
        {
            if (_fairyIcon == null)
            {
                _fairyIcon = FairyIcon.Create(fairyIconJoint_T);
            }
            return _fairyIcon;
        }
    }
    /// <summary>
    /// Reading both child properties here creates both icons, even when the reward uses neither.
    /// </summary>
    public int drawOrder {
        set
        {
            spritesDrawOrder = value;
            outlookIcon.drawOrder = value;
            fairyIcon.drawOrder = value;
        }
    }

    Data.Reward reward;

    public static RewardIcon Create(Transform parent)
    {
        var component = PrefabLoader.Load<RewardIcon>(PrefabID.RewardIcon_Prefab, parent);
        return component;
    }

    public void Setup(Data.Reward reward)
    {
        this.reward = reward;

        coinJoint_T.gameObject.SetActive(false);
        gemJoint_T.gameObject.SetActive(false);
        fairyEggJoint_T.gameObject.SetActive(false);
        fairyQualityEggJoint_T.gameObject.SetActive(false);
        outlookIconJoint_T.gameObject.SetActive(false);
        fairyIconJoint_T.gameObject.SetActive(false);

        background_T.gameObject.SetActive(false);

        // A reward type not listed leaves everything hidden.
        switch (reward.rewardType)
        {
            case RewardType.COINS:
                coinJoint_T.gameObject.SetActive(true);
                background_T.gameObject.SetActive(true);
                break;
            case RewardType.GEMS:
                gemJoint_T.gameObject.SetActive(true);
                background_T.gameObject.SetActive(true);
                break;
            case RewardType.FAIRY:
                fairyIconJoint_T.gameObject.SetActive(true);
                fairyIcon.Setup(reward.rewardValue1);
                break;
            case RewardType.FAIRY_EGG:
                fairyEggJoint_T.gameObject.SetActive(true);
                background_T.gameObject.SetActive(true);
                break;
            case RewardType.QUALITY_EGG:
                fairyQualityEggJoint_T.gameObject.SetActive(true);
                background_T.gameObject.SetActive(true);
                break;
            case RewardType.OUTLOOK:
                outlookIconJoint_T.gameObject.SetActive(true);
                // ICON type makes the reward's outlook icon display-only.
                outlookIcon.Setup(OutlookIcon.Type.ICON, reward.rewardValue1);
                break;
        }
    }
}
