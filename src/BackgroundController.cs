/*
 * Background switcher created from a prefab under the activity on first use. Two canvases trade
 * roles: a new template goes onto the free canvas, which sits nearer the camera, and walks in. The
 * old template then walks out and is destroyed, and the canvases swap. Template prefabs are looked
 * up in the map by BackgroundId and loaded from Resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundController : iMono 
{
    static BackgroundController _instance;
    static BackgroundController instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = PrefabLoader.Load<BackgroundController>(PrefabID.BackgroundController_Prefab, Game.GetActivity().transform, new Vector3(0, 0, 0));
                // The x scale comes from the activity camera's ratio and the y scale from the
                // dialog camera's ratio.
                _instance.transform.localScale = new Vector3(Game.GetActivityCamera().ratio, Game.GetDialogCamera().ratio, 1);
                _instance.Init();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Both canvases render through the base camera, and canvas02 starts as the current one.
    /// </summary>
    void Init()
    {
        canvas01.worldCamera = Game.GetBaseCamera().GetComponent<Camera>();
        canvas02.worldCamera = Game.GetBaseCamera().GetComponent<Camera>();
        this.freeCanvas = canvas01;
        this.currentCanvas = canvas02;
    }
    

    public Canvas canvas01;
    public Canvas canvas02;
    public BackgroundTemplate currentTemplate;
    Canvas currentCanvas;
    Canvas freeCanvas;
    
    public static void LoadBackbround(BackgroundId backgroundId)
    {
        instance._LoadBackbround(backgroundId);
    }

    /// <summary>
    /// A repeated id or NONE returns early. The id is recorded before the template loads, so if
    /// loading returns null, a later call with the same id also returns early.
    /// </summary>
    void _LoadBackbround(BackgroundId backgroundId)
    {
        if(this.currentBackgroundId == backgroundId)
        {
            return;
        }
        if(backgroundId == BackgroundId.NONE)
        {
            return;
        }
        currentBackgroundId = backgroundId;
        
        // A smaller plane distance is nearer the camera, so the incoming template on the free
        // canvas draws over the outgoing one.
        this.currentCanvas.planeDistance = 2950;
        this.freeCanvas.planeDistance = 2900;

        BackgroundTemplate template = this.GetTemplate(backgroundId);

        if(template == null)
        {
            return;
        }
        template.transform.parent = this.freeCanvas.transform;
        template.transform.localPosition = Vector3.zero;
        template.transform.localScale = Vector3.one;

        // The new template finishes walking in before the old one starts walking out.
        // currentTemplate and the canvases change only after the old template is destroyed.
        template.OnWalkIn(delegate() {
            if(currentTemplate != null)
            {
                currentTemplate.OnWalkOut(delegate() {
                    GameObject.DestroyObject((currentTemplate).gameObject);
                    currentTemplate = template;
                    ExchangeCanvas();
                });
            }
            else
            {
                currentTemplate = template;
                ExchangeCanvas();
            }
        });
    }

    void ExchangeCanvas()
    {
        Canvas swap = this.freeCanvas;
        this.freeCanvas = currentCanvas;
        currentCanvas = swap;
        swap = null;
    }

    /// <summary>
    /// An id missing from map throws on the dictionary lookup. A prefab without a
    /// BackgroundTemplate is destroyed, and null is returned.
    /// </summary>
    BackgroundTemplate GetTemplate(BackgroundId backgroundId)
    {
        GameObject prefab = UnityEngine.Object.Instantiate(Resources.Load("Backgrounds/" + map[backgroundId])) as GameObject;
        BackgroundTemplate backgroundTemplate = prefab.GetComponent<BackgroundTemplate>();

        if(backgroundTemplate == null)
        {
            GameObject.DestroyObject(prefab);
        }
        else
        {
            backgroundTemplate.name = "[BC]" + prefab.name;
            backgroundTemplate.transform.parent = this.transform;
            backgroundTemplate.transform.localPosition = Vector3.zero;
            backgroundTemplate.transform.localEulerAngles = Vector3.zero;
            backgroundTemplate.transform.localScale = Vector3.one;
            backgroundTemplate.OnSetup();

            return backgroundTemplate;
        }
        return null;
    }
    Dictionary<BackgroundId, string> map = new Dictionary<BackgroundId, string>()
    {
        {BackgroundId.MAIN_THEME_BRIGHT , "MainThemeBright_BackgroundPrefab"},
        {BackgroundId.MAIN_THEME_DARK , "MainThemeDark_BackgroundPrefab"},
        {BackgroundId.LANDING , "LandingTheme_BackgroundPrefab"},
        {BackgroundId.THEME01 , "Theme01_BackgroundPrefab"},
        {BackgroundId.THEME02 , "Theme02_BackgroundPrefab"}
    };
    BackgroundId currentBackgroundId;

    public static void ActivateBackground(bool activate)
    {
        instance._ActivateBackground(activate);
    }

    /// <summary>
    /// Only the current template is toggled. One still walking in is not affected.
    /// </summary>
    void _ActivateBackground(bool activate)
    {
        if (this.currentTemplate != null)
        {
            this.currentTemplate.gameObject.SetActive(activate);
        }
    }

    public static void SetBrightness(bool darken)
    {
        instance._SetBrightness(darken);
    }

    void _SetBrightness(bool darken)
    {
        // Only MAIN_THEME_BRIGHT supports brightness; until its MainThemeBrightBackground template
        // has walked in, nothing changes.
        if (this.currentBackgroundId == BackgroundId.MAIN_THEME_BRIGHT)
        {
            MainThemeBrightBackground bright = currentTemplate as MainThemeBrightBackground;
            if (bright != null)
            {
                bright.SetBrightness(darken);
            }
        }
    }
}
