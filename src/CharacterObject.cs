/*
 * Builds and animates a character from an outlook set. Setup replaces the upper and lower body
 * models only when their ids change, syncs the attached accessories with the set's accessory ids,
 * and then picks an animator controller for the animation type. The two body parts carry separate
 * Animators that are always driven together. The outlook set and type are stored so that OnEnable
 * can reapply them. The NORMAL type also starts a repeating coroutine of random idle variations,
 * while IN_GAME has Update forward gameplay values through GameplayAnimationData.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class CharacterObject : iMono
{
    /// <summary>
    /// Supplies the fire-item state hashes, so it must be assigned before PlayFireItemAnimation
    /// runs.
    /// </summary>
    public HashIDs hashIds;
    public PlayerControl playerControl;
    private GameplayAnimationData _animationData;
    public GameplayAnimationData animationData
    {
        get
        {
            // The player control is captured when this is first created, so later changes to
            // playerControl do not reach it; bind the control through the PlayerControl Setup
            // overload before IN_GAME updates start.
            if (_animationData == null)
            {
                _animationData = new GameplayAnimationData(this);
            }
            return _animationData;
        }
    }

    public Animator upperAnimator, lowerAnimator;
    public RuntimeAnimatorController runAnimator;
    public RuntimeAnimatorController idleAnimator;
    public RuntimeAnimatorController[] inGameAnimators;
    [HideInInspector]
    public GameObject upperPart_GO, lowerPart_GO;
    public CharacterLower characterLower;
    [HideInInspector]
    public Dictionary<int, GameObject> accessoriesDict = new Dictionary<int, GameObject>();

    public void PlayAnimation(int stateHash)
    {
        // The same state hash goes to both animators so the upper and lower bodies stay in step.
        upperAnimator.Play(stateHash);
        lowerAnimator.Play(stateHash);
    }

    public void PlayFireItemAnimation(Data.ItemData itemData)
    {
        int animationStateHash = 0;
        // Four item types use the front state, Bomb and ManEatingFlower use the back state, and
        // Receipt or any other type falls through to the up state.
        switch (itemData.type)
        {
            case ItemType.FinalMissile:
            case ItemType.MagicArrow:
            case ItemType.Rocket:
            case ItemType.BattleAxe:
                animationStateHash = hashIds.animationFireItem_Front;
                break;
            case ItemType.Bomb:
            case ItemType.ManEatingFlower:
                animationStateHash = hashIds.animationFireItem_Back;
                break;
            case ItemType.Receipt:
            default:
                animationStateHash = hashIds.animationFireItem_Up;
                break;
        }
        PlayAnimation(animationStateHash);
    }

    public Data.OutlookSet lastOutlookSet = null;
    public void Setup(Data.OutlookSet outlookSet, AnimationType animationType = AnimationType.NORMAL)
    {
        lastOutlookSet = outlookSet;
        // The type is compared before it is overwritten, so a type change alone forces the
        // controllers to be reapplied even when no model was reloaded.
        bool needUpdateAnimation = (this.animationType != animationType);
        this.animationType = animationType;
        bool modelUpdated = UpdateMainBody(outlookSet);
        UpdateAccessories(outlookSet);

        // A reloaded part brings new Animator components, so the controllers must be set up again.
        if (modelUpdated || needUpdateAnimation)
        {
            PlayAnimation(outlookSet, animationType);
        }
        // For RUN the controller is applied on every Setup, even when neither the model nor the
        // type changed.
        if (animationType == AnimationType.RUN)
        {
            PlayAnimation(outlookSet, AnimationType.RUN);
        }
        // Renderers are gathered from the child hierarchy, but only those whose own GameObject is
        // active now are kept, so parts enabled later get no rim colour until the next Setup.
        meshRenderers = new List<SkinnedMeshRenderer>();
        Common.GetAllChilds<SkinnedMeshRenderer>(gameObject, true).ForEach((meshRenderer) =>
        {
            if (meshRenderer.gameObject.activeSelf)
            {
                meshRenderers.Add(meshRenderer);
            }
        });
        // Resetting to black means that a following SetRim with black is skipped, while any other
        // colour is written to the newly gathered renderers.
        currentRimColor = new Color(0, 0, 0);
    }

    public List<SkinnedMeshRenderer> meshRenderers = new List<SkinnedMeshRenderer>();
    public Color currentRimColor = new Color(0, 0, 0);
    public void SetRim(Color color)
    {
        // Unchanged colours skip all work. Reading .material gives each renderer its own material
        // instance, so the colour is set per renderer rather than on a shared asset.
        if (currentRimColor != color)
        {
            currentRimColor = color;
            if (meshRenderers != null)
            {
                foreach (SkinnedMeshRenderer meshRenderer in meshRenderers)
                {
                    meshRenderer.material.SetColor("_RimColor", color);
                }
            }
        }
    }

    public void Setup(PlayerControl playerControl, Data.OutlookSet outlookSet, AnimationType animationType = AnimationType.NORMAL)
    {
        // The control is bound first because GameplayAnimationData reads it when it is first
        // created.
        this.playerControl = playerControl;
        Setup(outlookSet, animationType);
    }

    private void UpdateAccessories(Data.OutlookSet outlookSet)
    {
        // With no accessories, every attached accessory is destroyed and the map is replaced by an
        // empty one.
        if (!outlookSet.haveAccessories)
        {
            accessoriesDict.Values.ToList().ForEach((GameObject go) =>
            {
                if (go != null)
                {
                    DestroyObject(go);
                }
            });
            accessoriesDict = new Dictionary<int, GameObject>();
            return;
        }
        //Remove Some Item 
        accessoriesDict.Keys.ToList().Except(outlookSet.accessorieIds).ToList()
        .ForEach((notExistId) =>
        {
            // Keys in the map but missing from the set are destroyed and removed. The keys are
            // copied with ToList first, so removing entries inside ForEach is allowed. Example:
            // map {3,5} and set {5,7} destroy 3, keep 5 and then load 7.
            DestroyObject(accessoriesDict[notExistId]);
            accessoriesDict.Remove(notExistId);
        });

        //Add Some Item         
        outlookSet.accessorieIds.Except(accessoriesDict.Keys.ToList()).ToList()
        .ForEach((newId) =>
        {
            // Ids unknown to outlookDb are skipped and never recorded, so they are tried again on
            // the next Setup.
            if (Game.runtimeData.outlookDb.ContainsKey(newId))
            {
                // The prefab path is chosen with the character id, and the model is then placed on
                // the matching body part.
                GameObject accessorie = ModelLoader.Load(Game.runtimeData.outlookDb[newId].GetModelPrefabPath(outlookSet.characterId));
                SetAccessoriePosition(outlookSet, Game.runtimeData.outlookDb[newId], accessorie);
                accessoriesDict.Add(newId, accessorie);
            }
        });
    }
    /// <summary>
    /// Holds the type applied by the last Setup; Update checks it for IN_GAME.
    /// </summary>
    private AnimationType animationType = AnimationType.NORMAL;
    private bool UpdateMainBody(Data.OutlookSet outlookSet)
    {
        bool modelUpdated = false;
        // A changed upper or lower id tears down both parts and every accessory, because
        // accessories are parented inside the body models. UpdateAccessories then finds the map
        // empty and loads every accessory again.
        if ((upperPart_GO != null && currentUpperId != outlookSet.upper.id) ||
            (lowerPart_GO != null && currentLowerId != outlookSet.lower.id))
        {
            accessoriesDict.Keys.ToList().ForEach((aId) =>
            {
                DestroyObject(accessoriesDict[aId]);
                accessoriesDict.Remove(aId);
            });
            DestroyObject(upperPart_GO); upperPart_GO = null;
            DestroyObject(lowerPart_GO); lowerPart_GO = null;
        }

        // A missing part, whether on the first Setup or just torn down, is loaded under this
        // transform and marked as updated so that Setup reapplies the controllers.
        if (upperPart_GO == null)
        {
            upperPart_GO = ModelLoader.Load(outlookSet.upper.GetModelPrefabPath(outlookSet.characterId), transform);
            Common.InitGameObject(upperPart_GO);
            modelUpdated = true;
        }
        if (lowerPart_GO == null)
        {
            lowerPart_GO = ModelLoader.Load(outlookSet.lower.GetModelPrefabPath(outlookSet.characterId), transform);
            Common.InitGameObject(lowerPart_GO);
            modelUpdated = true;
        }
        // The ids are recorded even when nothing was loaded, so the next Setup compares against
        // this set.
        currentUpperId = outlookSet.upper.id;
        currentLowerId = outlookSet.lower.id;
        return modelUpdated;
    }

    public void PlayResultAnimation(int characterIndex, int stateHash)
    {
        // Stopping coroutines ends the idle loop so it cannot change IdleState afterwards;
        // characterIndex 1 selects inGameAnimators[0].
        StopAllCoroutines();

        upperAnimator.runtimeAnimatorController = inGameAnimators[characterIndex - 1];
        lowerAnimator.runtimeAnimatorController = inGameAnimators[characterIndex - 1];

        upperAnimator.Play(stateHash);
        lowerAnimator.Play(stateHash);

    }

    private int currentUpperId = 0;
    private int currentLowerId = 0;
    private Data.OutlookSet _outlookSet = null;
    /// <summary>
    /// Set by the first PlayAnimation call; until then OnEnable has nothing to reapply.
    /// </summary>
    private bool shouldRefresh = false;
    private void PlayAnimation(Data.OutlookSet outlookSet, AnimationType animationType = AnimationType.NORMAL)
    {
        // Stored so that OnEnable can rebuild the same controller setup after the object is
        // re-enabled.
        _outlookSet = outlookSet;
        _animationType = animationType;
        shouldRefresh = true;
        // Animators and CharacterLower are fetched again from the current models, because a reload
        // replaces them.
        upperAnimator = upperPart_GO.GetComponentInChildren<Animator>();
        lowerAnimator = lowerPart_GO.GetComponentInChildren<Animator>();
        characterLower = lowerPart_GO.GetComponent<CharacterLower>();
        // If either model lacks an Animator, no controller or setting is applied and no idle loop
        // starts.
        if (upperAnimator != null && lowerAnimator != null)
        {
            switch (animationType)
            {
                case AnimationType.NORMAL:
                    upperAnimator.runtimeAnimatorController = idleAnimator;
                    lowerAnimator.runtimeAnimatorController = idleAnimator;
                    upperAnimator.SetInteger("CharacterId", Common.CharacterEnum2CharacterId(outlookSet.characterId));
                    lowerAnimator.SetInteger("CharacterId", Common.CharacterEnum2CharacterId(outlookSet.characterId));
                    break;
                case AnimationType.RUN:
                    upperAnimator.runtimeAnimatorController = runAnimator;
                    lowerAnimator.runtimeAnimatorController = runAnimator;
                    upperAnimator.SetInteger("CharacterId", Common.CharacterEnum2CharacterId(outlookSet.characterId));
                    lowerAnimator.SetInteger("CharacterId", Common.CharacterEnum2CharacterId(outlookSet.characterId));
                    break;
                case AnimationType.IN_GAME:
                    // The converted id selects a per-character controller, offset by one, so id 2
                    // uses inGameAnimators[1].
                    upperAnimator.runtimeAnimatorController = inGameAnimators[Common.CharacterEnum2CharacterId(outlookSet.characterId) - 1];
                    lowerAnimator.runtimeAnimatorController = inGameAnimators[Common.CharacterEnum2CharacterId(outlookSet.characterId) - 1];
                    break;
            }
            // With root motion off, clips do not move the models, and AlwaysAnimate keeps them
            // animating when their renderers are off screen.
            upperAnimator.applyRootMotion = false;
            lowerAnimator.applyRootMotion = false;
            upperAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            lowerAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            // Any running idle loop is stopped before a new one starts, so only one runs at a
            // time, and the RUN and IN_GAME types leave none running.
            StopAllCoroutines();
            if (animationType == AnimationType.NORMAL)
            {
                StartCoroutine(StartRandomState());
            }
        }
    }

    void OnEnable()
    {
        // Deactivating the GameObject stops its coroutines, so re-enabling replays the stored
        // setup to restart the idle loop.
        if (shouldRefresh)
        {
            PlayAnimation(_outlookSet, _animationType);
        }
    }

    private AnimationType _animationType = AnimationType.NORMAL;

    void Update()
    {
        if (animationType == AnimationType.IN_GAME)
        {
            animationData.Update();
        }
    }

    private IEnumerator StartRandomState()
    {
        // Waits 10 to 25 seconds and then sets IdleState to one random value from 1 to 3 on both
        // animators. It holds that value for 5 seconds, resets it to 0 and starts the next round.
        yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 25f));
        float randomState = UnityEngine.Random.Range(1f, 3f);
        upperAnimator.SetFloat("IdleState", randomState);
        lowerAnimator.SetFloat("IdleState", randomState);
        // Both animator objects snap back to their local origin and rotation before the variation
        // plays.
        upperAnimator.gameObject.transform.localPosition = Vector3.zero;
        upperAnimator.gameObject.transform.localEulerAngles = Vector3.zero;
        lowerAnimator.gameObject.transform.localPosition = Vector3.zero;
        lowerAnimator.gameObject.transform.localEulerAngles = Vector3.zero;
        yield return new WaitForSeconds(5);
        upperAnimator.SetFloat("IdleState", 0);
        lowerAnimator.SetFloat("IdleState", 0);
        // Each round starts a new coroutine, so the loop ends only through StopAllCoroutines or
        // deactivation.
        StartCoroutine(StartRandomState());
    }

    private void SetAccessoriePosition(Data.OutlookSet outlookSet, OutlookData.PartsData data, GameObject accessoier)
    {

        // The placement detail is keyed by the id of the body part the accessory belongs to:
        // section 0 uses the upper id and any other section uses the lower id.
        OutlookData.DecrorationMapDetail mappingDetail = data.decrorationMapDetailDict
            [(int)data.outlookSection == 0 ? outlookSet.upper.id : outlookSet.lower.id];

        // The accessory is parented under a child whose name matches parentObjectName. If several
        // children match, the last one found wins; if none match, it is not reparented.
        Common.GetAllChilds((int)data.outlookSection == 0 ? upperPart_GO : lowerPart_GO, true).ForEach((t) =>
        {
            if (t.name == mappingDetail.parentObjectName)
            {
                accessoier.transform.parent = t;
            }
        });
        // Offsets are applied after parenting, so they are relative to the chosen child.
        accessoier.transform.localPosition = mappingDetail.relativePosition;
        accessoier.transform.localScale = mappingDetail.relativeScale;
        accessoier.transform.localEulerAngles = mappingDetail.relativeRotation;
    }

}
