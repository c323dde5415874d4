/*
 * Plays the egg-opening sequence for one drawn fairy on a tappable egg platform. PlayDrawAnimation
 * restarts a coroutine that spawns the fairy model hidden, opens the egg, layers timed effects,
 * grows the model, then destroys it and calls onSettled. That coroutine then starts PlayEggDrop,
 * which returns the egg to Idle, destroys the effects kept in effectList and calls onComplete.
 * Setup puts the egg in Idle before any draw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fairy_Platform : Button {
    public Transform fairyContainer_T;
    public Transform eggContainer_T;
    public Animator eggAnimatior;

    private List<GameObject> effectList = new List<GameObject>();


    public void Setup() {
        eggAnimatior.Play("Idle");
    }

    public void PlayDrawAnimation(int fairyId, Action onSettled, Action onComplete) {
        // Stopping every coroutine on this platform first means a new draw cancels any sequence
        // still running here instead of running two timelines at once.
        this.StopAllCoroutines();
        StartCoroutine(PlayFairyOut(fairyId, onSettled, onComplete));
    }

    IEnumerator PlayFairyOut(int fairyId, Action onSettled, Action onComplete) {
        Data.Fairy fairy = new Data.Fairy(fairyId);
        FairyModelController fairyModelController = Common.InstantiateAt<FairyModelController>(fairy.modelPrefab, fairyContainer_T);
        fairyModelController.Setup(fairyId);
        // The model stays hidden for one frame and appears only when the egg's Open animation
        // starts.
        fairyModelController.SetActive(false);

        // Wait one frame to make sure fairyModelController settled.
        yield return null;

        eggAnimatior.Play("Open");

        fairyModelController.SetActive(true);
        fairyModelController.PlayUnBoxAnimation();

        yield return new WaitForSeconds(0.5f);

        // Only this effect goes into effectList, so it is the only one PlayEggDrop destroys; the
        // Shinning and EggOpen effects are not tracked here.
        effectList.Add(GameEffects.LoadEffect(GameEffects.instance.ui_LuckyDraw_FairyOut, eggContainer_T, true));

        yield return new WaitForSeconds(0.5f);

        GameEffects.LoadEffect(GameEffects.instance.ui_LuckyDraw_Shinning, eggContainer_T, true);

        yield return new WaitForSeconds(0.5f);

        GameEffects.LoadEffect(GameEffects.instance.ui_LuckyDraw_EggOpen, fairyModelController.coreJoint_T, true);

        // Over 0.5 s the model's uniform scale eases from 0 toward 8 with a cubic ease-out, driven
        // by the tween offset.
        Common.iTweenChange(this.gameObject, 0.5f, delegate (float offset) {
            float z = Easing.EaseOutCubic(0, 8, offset);
            fairyModelController.transform.localScale = new Vector3(z, z, z);
        });

        // Counting from Open, the model lives 0.5 + 0.5 + 0.5 + 3.5 = 5 s before it is destroyed.
        yield return new WaitForSeconds(3.5f);

        UnityEngine.Object.DestroyObject(fairyModelController.gameObject);
        // onSettled runs after the model is gone but before the egg resets; Fairy_View shows its
        // result panel here.
        onSettled();

        StartCoroutine(PlayEggDrop(onComplete));
    }

    /// <summary>
    /// Resets the egg and empties effectList so the next draw starts with no leftover tracked
    /// effects, then yields once before calling onComplete.
    /// </summary>
    IEnumerator PlayEggDrop(Action onComplete) {
        eggAnimatior.Play("Idle");
        foreach (var go in effectList) {
            Destroy(go);
        }
        effectList.Clear();

        yield return new WaitForSeconds(0f);

        onComplete();
    }

    /// <summary>
    /// The tap effect is not added to effectList, so PlayEggDrop never removes it.
    /// </summary>
    public void PlayClickEffect() {
        GameEffects.LoadEffect(GameEffects.instance.ui_LuckyDraw_OnClick, eggContainer_T, true);
    }
}
