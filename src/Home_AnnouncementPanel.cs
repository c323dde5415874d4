/*
 * Shows the home announcement board: a title, an optional details button, a rotating image slot
 * and a scrolling marquee. Setup builds the labels and starts ShowAdHocs, which loads each entry's
 * texture in turn, first from adHocs and then from adHocsDiscount, puts it on the mesh with its
 * tap action and restarts itself, wrapping both pointers back to zero at the end. Show starts
 * ShowNextMarqee, which slides each marquee string in, scrolls it off and restarts with the next
 * one. The drawOrder and walkInOut setters spread one value over all parts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Home_AnnouncementPanel : UIComponent {
    private Color mainColor = Common.HexToColor("#32180e");
    private Color subColor = Common.HexToColor("#76604e");

    public Transform mainJoint_T;
    public Transform discountItemContainer_T;

    public Transform titleLabelJoint_T;
    private Label titleLabel;
    private GrowButton moreButton;
    public Button adHocButton;
    private Action adHocAction;

    private int marqeePointer = 0;
    public Transform marqeeLabelContainer_T;
    private Label marqeeLabel;

    private int adHocPointer = 0;
    private int adHocDiscountPointer = 0;
    public tk2dBaseSprite adHocOverlaySprite;
    public MeshRenderer adHocMeshRenderer;
    public MeshFilter adHocMeshFilter;


    public Transform moreButtonJoint_T;


    static Vector3[] discountItemPos = new Vector3[] {
        new Vector3(20f, -60f, 0f),
        new Vector3(20f, 70f, 0f),
        new Vector3(-115f, -60f, 0f),
        new Vector3(-115f, 70f, 0f),
    };

    public void Setup() {
        // 更新公告
        titleLabel = AddLabel(titleLabelJoint_T).SetText("@ui.announcement.title").SetSize(5.2f).SetTextAnchor(TextAnchor.MiddleLeft).SetColor(new Color(0.95f,0.95f,0.95f,1.0f)).SetBorder(true).SetBold(true);
        titleLabel.localX = 80;
        titleLabel.Commit();
        moreButton = GrowButton.Create(moreButtonJoint_T).SetText("@ui.announcement.detail", new Color(0.3f, 0.2f, 0f), 5.5f).SetBackgroundSprite("GrowButton_Yellow", "GrowButton_YellowHover").SetSize(110f, 40f).SetAnchor(AnchorIds.MIDDLE_RIGHT);
        moreButton.Commit();
        // The details button is shown only when the config has a news link.
        moreButton.SetActive(!string.IsNullOrEmpty(Game.runtimeData.config.linkNews));
        // The image cycle starts only if at least one of the two lists has entries.
        if ((Game.runtimeData.adHocs != null && Game.runtimeData.adHocs.Count > 0) || (Game.runtimeData.adHocsDiscount != null && Game.runtimeData.adHocsDiscount.Count > 0)) {
            StartCoroutine(ShowAdHocs());
        }

        // These setters touch titleLabel and moreButton, so they must run after both are created;
        // walkInOut 0 starts the board rotated to -95 degrees and fully transparent.
        drawOrder = 5;
        walkInOut = 0;

        // The mesh is sorted one below the overlay sprite so the overlay draws on top of the
        // image.
        adHocMeshRenderer.sortingOrder = adHocOverlaySprite.SortingOrder - 1;
    }

    public override void OnButtonTap(Button button) {
        // adHocAction stays null until the first texture is ready, so earlier taps on the image do
        // nothing.
        if (button == adHocButton && adHocAction != null) {
            adHocAction();
        }
        if (button == moreButton) {
            Game.GetActivity().OpenURL(Game.runtimeData.config.linkNews, delegate {
            }, OnWebviewMessageReceived);
        }
    }

    /// <summary>
    /// Only a "user" message whose action is "refresh" triggers a user refresh; any other message
    /// is ignored.
    /// </summary>
    void OnWebviewMessageReceived(UniWebViewMessage message) {
        if (message.path == "user") {
            if (message.args.ContainsKey("action")) {
                if (message.args["action"] == "refresh") {
                    var request = new API.User.Refresh(delegate {
                    });
                    request.Request(true);
                }
            }
        }
    }

    public void Show() {
        if (Game.runtimeData.marqees != null && Game.runtimeData.marqees.Count > 0) {
            StartCoroutine(ShowNextMarqee());
        }
    }

    /// <summary>
    /// Write-only: the color array is sized to the mesh vertex count on first use and reused
    /// afterwards, and every vertex gets the same color.
    /// </summary>
    public Color meshColor {
        set {
            if (meshColors.Length == 0) {
                meshColors = new Color[adHocMeshFilter.mesh.vertexCount];
            }

            for (int i = 0; i < meshColors.Length; i++) {
                meshColors[i] = value;
            }

            adHocMeshFilter.mesh.colors = meshColors;
        }
    }
    private Color[] meshColors = new Color[0];

    private bool firstAdHoc = true;
    private IEnumerator ShowAdHocs() {
        // The first entry of each cycle shows at once and every later step waits 7.5 s, so each
        // image stays about 7.5 s plus the next download time.
        yield return new WaitForSeconds(firstAdHoc ? 0f : 7.5f);
        firstAdHoc = false;
        var adhocs = Game.runtimeData.adHocs;
        var adhocsDiscount = Game.runtimeData.adHocsDiscount;

        // Discount icons are cleared at every step, so they appear only alongside the discount
        // entry that created them.
        foreach (Transform tr in discountItemContainer_T) {
            Destroy(tr.gameObject);
        }

        if (adHocPointer < adhocs.Count) {
            adhocs[adHocPointer].DownloadTexture(delegate {
                if (adhocs[adHocPointer].isReady) {
                    adHocMeshRenderer.material.mainTexture = adhocs[adHocPointer].texture;
                    // The pointer is copied before the increment so the tap action keeps pointing
                    // at the entry being shown.
                    int pointer = adHocPointer;
                    adHocAction = delegate {
                        if (adhocs[pointer].haveAction) {
                            Game.GetActivity().OpenURL(adhocs[pointer].actionUrl, delegate {
                            }, OnWebviewMessageReceived);
                        }
                    };
                    adHocPointer++;

                    StartCoroutine(ShowAdHocs());
                }
                else {
                    adHocPointer++;
                    StartCoroutine(ShowAdHocs());
                }
            });
        }
        else if (adHocDiscountPointer < adhocsDiscount.Count) {
            adhocsDiscount[adHocDiscountPointer].DownloadTexture(delegate {
                if (adhocsDiscount[adHocDiscountPointer].isReady) {
                    adHocMeshRenderer.material.mainTexture = adhocsDiscount[adHocDiscountPointer].texture;
                    int pointer = adHocDiscountPointer;
                    adHocAction = delegate {
                        if (adhocsDiscount[pointer].haveAction) {
                            Game.GetActivity().OpenURL(adhocsDiscount[pointer].actionUrl, delegate {
                            }, OnWebviewMessageReceived);
                        }
                    };

                    // At most four icons are placed, since i > 3 stops at the fifth; the positions
                    // form two columns at x 20 and -115 with rows at y -60 and 70.
                    int i = 0;
                    foreach (Data.DiscountedOutlook outlook in Game.runtimeData.discountedOutlooks.Values) {
                        if (i > 3) break;
                        OutlookIcon icon = OutlookIcon.Create(discountItemContainer_T, 0.8f);
                        icon.Setup(OutlookIcon.Type.ICON, outlook.outlookId, 200);
                        icon.SpecialJoint_T.gameObject.SetActive(false);
                        icon.transform.localPosition = discountItemPos[i];
                        i++;
                    }



                    adHocDiscountPointer++;
                    StartCoroutine(ShowAdHocs());
                }
                else {
                    adHocDiscountPointer++;
                    StartCoroutine(ShowAdHocs());
                }
            });
        }
        else {
            // Resetting firstAdHoc makes the new cycle's first entry follow the last one without a
            // further delay.
            adHocPointer = 0;
            adHocDiscountPointer = 0;
            firstAdHoc = true;
            StartCoroutine(ShowAdHocs());
        }
    }

    private IEnumerator ShowNextMarqee() {
        // The old label is removed, and the pointer wraps to 0 once it reaches the end, which also
        // covers a list that has shrunk.
        if (marqeeLabel != null) DestroyObject(marqeeLabel.gameObject);

        if (marqeePointer >= Game.runtimeData.marqees.Count) {
            marqeePointer = 0;
        }

        marqeeLabel = AddLabel(marqeeLabelContainer_T).SetText(Game.runtimeData.marqees[marqeePointer]).SetColor(subColor).SetSize(5.3f).SetTextAnchor(TextAnchor.MiddleLeft);
        marqeeLabel.localX = 420f;
        marqeeLabel.drawOrder = 200;
        marqeeLabel.Commit();
        marqeePointer++;

        yield return null;

        Common.iTweenChange(marqeeLabel.gameObject, 0.5f, delegate(float offset) {
            marqeeLabel.localX = Easing.EaseOutCubic(420f, 10f, offset);
        });

        yield return new WaitForSeconds(2f);

        // The scroll runs at a constant 45 units per second; a label 450 wide takes 10 s to move
        // from x 10 to -470, 20 past its own width.
        float caculateTime = marqeeLabel.width / 45f;
        Common.iTweenChange(marqeeLabel.gameObject, caculateTime, delegate (float offset) {
            marqeeLabel.localX = Easing.Linear(10, -marqeeLabel.width - 20, offset);
        });
        yield return new WaitForSeconds(caculateTime);
        StartCoroutine(ShowNextMarqee());
    }

    /// <summary>
    /// Sprites take the value and the title and details button take value + 10, so the text draws
    /// above the board.
    /// </summary>
    public int drawOrder {
        set {
            spritesDrawOrder = value;
            titleLabel.drawOrder = value + 10;
            moreButton.SetDrawOrder(value + 10, DrawLayerIds.DEFAULT).Commit();
        }
    }

    /// <summary>
    /// Value 0 to 1 rotates the main joint about y from -95 to -15 degrees and sets every alpha;
    /// 0.5 gives -55 degrees and half alpha.
    /// </summary>
    public float walkInOut {
        set {
            mainJoint_T.localEulerAngles = new Vector3(0f, Mathf.Lerp(-95f, -15f, value), 0f);
            spritesAlpha = value;

            titleLabel.alpha = value;
            moreButton.alpha = value;
            meshColor = new Color(1.0f, 1.0f, 1.0f, value);

            if (marqeeLabel != null) {
                marqeeLabel.alpha = value;
            }
        }
    }
}
