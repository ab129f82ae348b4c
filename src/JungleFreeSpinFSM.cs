/*
 * Runs a free-spin bonus round on the reel state machine inherited from ReelControlFSM. StartBonus
 * records whether the multiplier feature is on and starts the spins. InitFSM wires idle, intro,
 * free-spin ready, ready, spinning and evaluation, with evaluation returning to free-spin ready
 * until no spins remain; bonus done and continue then lead back to idle. Each spin resets
 * SpecialMultiplier to 1 or, with the feature on, draws it from the weighted list given to
 * SetWeightedListDict and shows it with animation, sound and a HUD number. A retrigger scatter
 * adds five spins and plays effects on the retrigger symbol.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JungleFreeSpinFSM : ReelControlFSM, IBonus, IMathClient
{
    /// <summary>
    /// RetriggerTransition compares the first scatter win's bonus name with this string to decide
    /// that the spin retriggered.
    /// </summary>
    private const string cRetriggerBonusName = "RetriggerBonus";
    /// <summary>
    /// Added to numFreeSpins on every entry into RetriggerState.
    /// </summary>
    private const int cFreeSpinRetriggerCount = 5;

    /// <summary>
    /// Keyed by multiplier value, filled in Awake from ozAnimationKeys/ozAnimationClips;
    /// ShowOzMultiplierRoutine looks up SpecialMultiplier here and throws if that key is missing.
    /// </summary>
    private Dictionary<int, AnimationClip> multToAnimClip = new Dictionary<int, AnimationClip>();

    public int numWheelSpins;
    public float wheelSpinPercent;
    public Transform specialMultiplierFontTransform;
    public Camera bonus2DGuiCamera;
    public GameObject retriggerFiveSpinsGO;
    public WheelSimpleFSM wheel;
    public ParticleSystem arrowMagic;
    public GameObject freeSpinGameObject;
    private bool fiveFreeSpinsAwarded;

    // 3d Intro animations

    public Animation mainAnimation;
    public AnimationClip[] mainAnimClips;

    public Animation ozAnimationBase;
    public AnimationClip ozNextSpinAt;
    public AnimationClip[] ozAnimationClips;
    public int[] ozAnimationKeys;

    public GameObject freeSpinSignGO;
    public GameObject freeSpinCountAndMultiplierGO;
    
    
    /// <summary>
    /// Set only by StartBonus; the single-argument StartBonus passes false, which skips both the
    /// multiplier draw and its display.
    /// </summary>
    private bool multiplierFeature;
    //=====================================================
    protected class CamIntroState : FSMState<ReelControlFSM>
    {
        public override void DoBeforeEntering(ReelControlFSM rcf)
        {
            JungleFreeSpinFSM jfs = rcf as JungleFreeSpinFSM;
            if (jfs)
            {
                // Clearing first keeps a multiplier number from an earlier round off the screen
                // during the intro.
                jfs.ClearMultiplierHUD();
                jfs.PerformIntroAnimation();
            }
        }
    }

    protected class JungleFSReadyState : FSMState<ReelControlFSM>
    {
        public override void DoBeforeEntering(ReelControlFSM rcf)
        {
            rcf.UpdateFreeSpinDisplay();

        }
    }

    protected class JungleReadyState : ReelControlFSM.ReadyState
    {
        public override void DoBeforeEntering(ReelControlFSM rcf)
        {
            base.DoBeforeEntering(rcf);
        }
    }

    protected class JungleSpinningState : ReelControlFSM.SpinningState
    {
        public override void DoBeforeEntering(ReelControlFSM rcf)
        {
            base.DoBeforeEntering(rcf);
            JungleFreeSpinFSM jfs = rcf as JungleFreeSpinFSM;
            // The multiplier is set before ShowOzMultiplier so that its coroutine reads the new
            // value. The clear that follows removes the previous spin's number at once, while the
            // coroutine creates the new number only after at least half a second.
            jfs.SetSpecialMultiplier();
            jfs.ShowOzMultiplier();

            jfs.ClearMultiplierHUD();
        }
    }

    protected class JungleEvalState : FSMState<ReelControlFSM>
    {
        public override void DoBeforeEntering(ReelControlFSM t)
        {
        }
    }

    protected class BonusDoneState : FSMState<ReelControlFSM>
    {
        public override void DoBeforeEntering(ReelControlFSM t)
        {
            if (t.spinSounds.Length > 0)
            {
                t.soundMgr.FadeStopSound(t.spinSounds[0].name, 1.0f);
            }
            t.sleepWait = 0.5f;
        }

        public override void DoBeforeLeaving(ReelControlFSM t)
        {
        }
    }

    protected class RetriggerState : FSMState<ReelControlFSM>
    {
        private int retrigPosIndex;
        public override void DoBeforeEntering(ReelControlFSM t)
        {
            JungleFreeSpinFSM jfs = t as JungleFreeSpinFSM;

            t.soundMgr.PlaySound("gemGlowvC", false, .70f, 1.0f);
            // The spin count display updates at once, while the five-spins graphic appears half a
            // second later through the coroutine.
            t.numFreeSpins += cFreeSpinRetriggerCount;
            jfs.StartCoroutine(jfs.FiveFreeSpinAnticRoutine());
            t.UpdateFreeSpinDisplay();
            t.sleepWait = 2.5f;
            jfs.soundMgr.PlaySound("win_mask", false, 1.0f, 1.0f);

            // Get the location of the retrigger
            List<KeyValuePair<int, int>> posList = t.evr.GetSymbols(ESymbols.eSymBonus3);

            if (posList.Count > 0)
            {
                // Only the first eSymBonus3 position is used. Its row value is negated to form the
                // index passed to GetTransformAtIndex and to the reel 4 symbol animation, and the
                // index is kept so DoBeforeLeaving resets the same symbol.
                retrigPosIndex = -posList[0].Value;

                // Get the symbol's transform
                Transform trans = t.rgoList[posList[0].Key].GetTransformAtIndex(retrigPosIndex);

                // Position the arrow magic
                jfs.arrowMagic.gameObject.transform.localScale = new Vector3(1, 1, 1);
                jfs.arrowMagic.gameObject.transform.position = trans.position + new Vector3(0.0f, 0.0f, 1.25f);

                jfs.arrowMagic.Play();

                // Play the retrigger symbol animation
                jfs.rgoList[4].PlaySymbolAnimation(retrigPosIndex);
            }
        }

        public override void DoBeforeLeaving(ReelControlFSM t)
        {
            JungleFreeSpinFSM jfs = t as JungleFreeSpinFSM;
            jfs.arrowMagic.Stop();
            jfs.rgoList[4].ResetSymbolAnimation(retrigPosIndex, false);
        }

    }
    protected override void InitNameToSymbolMap()
    {
        base.InitNameToSymbolMap();
    }

    protected override void InitPayDefs()
    {
        base.InitPayDefs();
    }

    protected bool RetriggerTransition()
    {
        // Only the first scatter win is inspected; a null or empty array means no retrigger.
        if (scatterPayWins != null && scatterPayWins.Length > 0 && scatterPayWins[0].ScatterPay.BonusName == cRetriggerBonusName)
            return true;
        else
            return false;
    }

    protected bool NoWinJungleFSTransition()
    {
        // A spin with no credit win can leave evaluation through this transition without
        // TimerWaitTransition.
        return (!CreditWinTransition());
    }

    private bool FiveFreeSpinsAwardedTransition()
    {
        return fiveFreeSpinsAwarded;
    }

    private bool AlwaysTransition()
    {
        return true;
    }

    #region Intro Animation
    void PerformIntroAnimation()
    {
        StartCoroutine(HandleIntroAnimationRoutine(mainAnimation,mainAnimClips));
    }

    IEnumerator HandleIntroAnimationRoutine(Animation mainAnim, AnimationClip[] clips)
    {
        // Needs at least two clips: clips[0] plays, the spin sound starts 1.1 seconds in, and
        // clips[1] starts once clips[0] has stopped.
        mainAnim.clip = clips[0];
        mainAnim.Play();

        yield return new WaitForSeconds(1.1f);

        PlayRandomSpinSound();

        while (mainAnim.isPlaying)
        {
            // Yielding a value that is not a wait object resumes on the next frame, so this checks
            // isPlaying once per frame.
            yield return true;
        }

        mainAnim.clip = clips[1];
        mainAnim.Play();
    }

    IEnumerator FiveFreeSpinAnticRoutine()
    {
        yield return new WaitForSeconds(0.5f);
        retriggerFiveSpinsGO.SetActive(true);
        retriggerFiveSpinsGO.GetComponent<Animation>().Play();
    }
    #endregion
    public override void InitFSM()
    {
        fsm = new FSMSystem<ReelControlFSM>();
        IdleState idleState = new IdleState();
        CamIntroState introState = new CamIntroState();
        JungleFSReadyState fsReadyState = new JungleFSReadyState();
        JungleReadyState readyState = new JungleReadyState();
        JungleSpinningState spinningState = new JungleSpinningState();
        JungleEvalState evalState = new JungleEvalState();
        RetriggerState retriggerState = new RetriggerState();
        BonusDoneState bonusDoneState = new BonusDoneState();
        ContinueState continueState = new ContinueState();
        fsm.AddState(idleState);
        fsm.AddState(introState);
        fsm.AddState(fsReadyState);
        fsm.AddState(readyState);
        fsm.AddState(spinningState);
        fsm.AddState(evalState);
        fsm.AddState(retriggerState);
        fsm.AddState(bonusDoneState);
        fsm.AddState(continueState);

        idleState.AddTransition(StartSpinsTransition, introState);
        introState.AddTransition(TimerWaitTransition, fsReadyState);
        fsReadyState.AddTransition(NoSpinsLeftTransition, bonusDoneState);
        // The entry action of free-spin ready only refreshes the free-spin display; this
        // transition moves it on to ready whenever NoSpinsLeftTransition does not send it to bonus
        // done.
        fsReadyState.AddTransition(AlwaysTransition, readyState);
        readyState.AddTransition(SpinTransition, spinningState);
        spinningState.AddTransition(ReelsDoneTransition, evalState);
        evalState.AddTransition(RetriggerTransition, retriggerState);
        evalState.AddTransition(NoWinJungleFSTransition, fsReadyState);
        evalState.AddTransition(TimerWaitTransition, fsReadyState);
        retriggerState.AddTransition(TimerWaitTransition, fsReadyState);
        bonusDoneState.AddTransition(TimerWaitTransition, continueState);
        continueState.AddTransition(ContinueTransition, idleState);
    }

    protected override void PlayRandomSpinSound()
    {
        if (spinSounds != null && spinSounds.Length > 0)
        {
            soundMgr.PlayClipOnce(spinSounds[0], true);
        }
    }

    private ESymbols GetRandomCharWild()
    {
        ESymbols wr = ESymbols.eInvalid;
        // Worked example: a weight of 960 gives eSymWild and 900 gives eSymProgressive. A weight
        // of 10 falls to the remainder 10 % 4 = 2, which gives eSymH3.
        int weight = rng.GetRange(0, 1000);

        // 5% are wilds and 15% are progressive
        if (weight > 950)
        {
            wr = ESymbols.eSymWild;
        }
        else if (weight > 800)
        {
            wr = ESymbols.eSymProgressive;
        }
        else
        {
            int ws = weight % 4;

            switch (ws)
            {
                case 0:
                    wr = ESymbols.eSymH1;
                    break;
                case 1:
                    wr = ESymbols.eSymH2;
                    break;
                case 2:
                    wr = ESymbols.eSymH3;
                    break;
                case 3:
                    wr = ESymbols.eSymH4;
                    break;
            }
        }
        return wr;
    }

    public override void Awake()
    {
        // The retrigger graphic starts out active with its renderer hidden;
        // FiveFreeSpinAnticRoutine later activates it and plays its animation.
        retriggerFiveSpinsGO.SetActive(true);
        retriggerFiveSpinsGO.GetComponent<Renderer>().enabled = false;
        if (rng == null)
            rng = RandomMgr.FindMgr();
        // Keys and clips pair by index, so ozAnimationClips must be at least as long as
        // ozAnimationKeys, and a repeated key keeps its last clip. This fill and the rng lookup
        // both run before base.Awake.
        for (int i = 0; i < ozAnimationKeys.Length; i++)
            multToAnimClip[ozAnimationKeys[i]] = ozAnimationClips[i];
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        // Set after base.Start, so this value replaces anything base.Start assigns.
        soundFadeAtEnd = false;
    }

    public override void Update()
    {
        base.Update();
    }

    private void SetSpecialMultiplier()
    {
        // Reset on every spin so that a spin without the feature never reuses an earlier
        // multiplier.
        SpecialMultiplier = 1;

        if (multiplierFeature == true)
        {
            // The drawn value must be a key in multToAnimClip and an index from 0 to 12 into
            // mult_sound_array, or ShowOzMultiplierRoutine throws.
            SpecialMultiplier = rng.ValueFromWeighted(wizardMultiplierWList);
        }
        else
        {
        }
    }

    /// <summary>
    /// Play the animation and sound for the current multiplier, then show it in the HUD.
    /// </summary>
    private void ShowOzMultiplier()
    {
        if (multiplierFeature)
            StartCoroutine(ShowOzMultiplierRoutine());
    }

    private IEnumerator ShowOzMultiplierRoutine()
    {
        // Indexed directly by multiplier value: 5 selects "5X", while slots without a name, such
        // as 4 or 6, hold an empty string that is still passed to PlaySound.
        string[] mult_sound_array = {"","","2X","3X","","5X","","7X","8X","","10X","","12X"}; 
        soundMgr.PlaySound("wish_granted", false, 1.0f, 1.0f);
        ozAnimationBase.Play(ozNextSpinAt.name);

        while(ozAnimationBase.isPlaying)
        {
            yield return true;
        }

        ozAnimationBase.Play(multToAnimClip[SpecialMultiplier].name);

        soundMgr.PlaySound(mult_sound_array[SpecialMultiplier], false, 1.0f, 1.0f);
        yield return new WaitForSeconds(0.5f);
        
        specialMultiplierFontTransform.gameObject.SetActive(true);
        
        // Cleared again just before the number is created, because the HUD removal takes only the
        // first child and an earlier number may still be present.
        ClearMultiplierHUD();

        GameObject fontNum = freeSpinDisplay.CreateString( SpecialMultiplier.ToString() + "X",
                                                          1.0f, CustomFont.EFontAlign.efa_center);
        fontNum.transform.parent = specialMultiplierFontTransform;
        fontNum.transform.localPosition = Vector3.zero;
    }

    private void ClearMultiplierHUD()
    {
        // Only child 0 is removed, and it is detached from the HUD transform before DeleteNum so
        // the child count drops at once.
        if (specialMultiplierFontTransform.GetChildCount() > 0)
        {
            GameObject oldNum = specialMultiplierFontTransform.GetChild(0).gameObject;
            oldNum.transform.parent = null;
            freeSpinDisplay.DeleteNum(oldNum);
        }
    }

    public override long GetCreditsWon()
    {
        // The round's win is reported as the bank's current credits, and the multiplier is
        // reported as a fixed 1.
        return bank.CurrentCredits;
    }

    public override int GetMultiplierWon()
    {
        return 1;
    }

    #region IBonus

    public override void StartBonus(long numSpins)
    {
        StartBonus(numSpins, false);
    }

    public void StartBonus(long numSpins, bool multFeature)
    {
        multiplierFeature = multFeature;
        StartFreeSpins((int)numSpins);
    }

    public void EnableCamera(bool enab)
    {
        ShowHideGUI(enab);
    }

    private void ShowHideGUI(bool enab)
    {
        // Showing or hiding the bonus switches the 2D GUI camera, baseCam and, when assigned,
        // bgCam together.
        bonus2DGuiCamera.enabled = enab;
        baseCam.enabled = enab;
        if (bgCam != null)
            bgCam.enabled = enab;
    }
    #endregion IBonus

    #region IMathClient

    private RandomMgr.SWeightedList wizardMultiplierWList;
    Dictionary<string, RandomMgr.SWeightedList> mathDict;

    public RandomMgr.SWeightedList WizardMultiplierWList
    {
        get { return wizardMultiplierWList; }
        set { wizardMultiplierWList = value; }
    }

    public void SetWeightedListDict(Dictionary<string, RandomMgr.SWeightedList> d)
    {
        mathDict = d;
        // The dictionary must hold a "WIZARD_MULTIPLIERS" entry, or the indexer throws
        // KeyNotFoundException; the whole dictionary is kept in mathDict.
        wizardMultiplierWList = mathDict["WIZARD_MULTIPLIERS"];
    }

    #endregion IMathClient
}
