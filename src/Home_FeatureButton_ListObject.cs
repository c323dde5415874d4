/*
 * Renders one home feature list item as a navigation button. Reset casts the bound list data to
 * Home_FeatureButton_ListData and wraps it in FeatureButtonSetting, which maps the feature type to
 * a translated title and a sprite name and passes the badge count through. The button is created
 * on first access, so Reset and walkInOut always act on the same instance under mainJoint_T.
 */
using UnityEngine;

public class Home_FeatureButton_ListObject : ListAreaItemObject {
    public Transform mainJoint_T;

    private NavigationButton _navButton;
    private NavigationButton navButton {
        get {
            // Built once, on the first access, with isPenetrable set and its tap sound switched
            // off.
            if (_navButton == null) {
                _navButton = NavigationButton.Create(mainJoint_T);
                _navButton.isPenetrable = true;
                _navButton.tapSound = SfxIds.NONE;
            }
            return _navButton;
        }
    }

    public override void Reset() {
        // A direct cast, so list data of any other type throws InvalidCastException instead of
        // showing a blank button.
        var data = (Home_FeatureButton_ListData)listData;
        var setting = new FeatureButtonSetting(data);
        navButton.Setup(setting.title, setting.spriteName, setting.badgeCount);
    }

    public float walkInOut {
        set {
            navButton.walkInOut = value;
        }
    }

    /// <summary>
    /// Computes each value on every read from the wrapped data, with nothing cached.
    /// </summary>
    public class FeatureButtonSetting {
        private Home_FeatureButton_ListData featureData;

        public FeatureButtonSetting(Home_FeatureButton_ListData featureData) {
            this.featureData = featureData;
        }

        public string title {
            get {
                string result = string.Empty;
                // LEAGUE has no case here, so its result keeps its initial value before
                // translation.
                switch (featureData.type) {
                    case Home_FeatureButton_ListData.Type.ACHIEVEMENT:
                        result = ("@feature.achievement");
                        break;
                    case Home_FeatureButton_ListData.Type.CHARACTER:
                        result = ("@feature.character");
                        break;
                    case Home_FeatureButton_ListData.Type.ITEM:
                        result = ("@feature.item");
                        break;
                    case Home_FeatureButton_ListData.Type.SOCIAL:
                        result = ("@feature.social");
                        break;

                    case Home_FeatureButton_ListData.Type.TALENT:
                        result = ("@feature.talent");
                        break;
                    case Home_FeatureButton_ListData.Type.FAIRY:
                        result = ("@feature.fairyEgg");
                        break;
                    case Home_FeatureButton_ListData.Type.OUTLOOK:
                        result = ("@feature.outlook");
                        break;
                    case Home_FeatureButton_ListData.Type.JEWEL:
                        result = ("@feature.jewel");
                        break;
                }
                // Only the title goes through Translate.T; spriteName is returned as it is.
                return Translate.T(result);
            }
        }

        public string spriteName {
            get {
                string result = string.Empty;
                // LEAGUE has no case here either, so its sprite name keeps its initial value.
                switch (featureData.type) {
                    case Home_FeatureButton_ListData.Type.CHARACTER:
                        result = "UI_Icon_Character_Pago2";
                        break;
                    case Home_FeatureButton_ListData.Type.ACHIEVEMENT:
                        result = "UI_Icon_Achievement";
                        break;
                    case Home_FeatureButton_ListData.Type.ITEM:
                        result = "UI_Icon_Item";
                        break;
                    case Home_FeatureButton_ListData.Type.SOCIAL:
                        result = "UI_Icon_Social";
                        break;

                    case Home_FeatureButton_ListData.Type.TALENT:
                        result = "UI_Icon_Talent";
                        break;
                    case Home_FeatureButton_ListData.Type.FAIRY:
                        result = "UI_Icon_FairyDraw";
                        break;
                    case Home_FeatureButton_ListData.Type.OUTLOOK:
                        result = "UI_Icon_Outlook";
                        break;
                    case Home_FeatureButton_ListData.Type.JEWEL:
                        result = "UI_Icon_Jewel";
                        break;
                }
                return result;
            }
        }

        public int badgeCount {
            get {
                // Passes the data's badge count through, which is 0 when the constructor was given
                // none.
                return featureData.badgeCount;
            }
        }
    }
}
