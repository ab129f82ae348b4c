/*
 * Runs a three-choice pick bonus as a state machine that is stepped once per frame from Update,
 * alongside a separate golden-mask picker. Each round draws three hidden results from weighted
 * lists, waits for the player to press one button, then plays a jungle-path animation for that
 * result and sends control to a credit award, a wheel sub-bonus, a free-spin sub-bonus, a
 * golden-mask follow-up pick, or a failure that ends the bonus. Transitions are the small
 * predicate methods near the bottom, and many of them test one shared countdown, waitTime, which
 * states set and Update decrements. SetMath supplies the weighted lists, InitBonus puts the
 * machine in its init state, and StartBonus sets the flag that lets it begin. Credits from every
 * outcome pass through AddToCreditMeters into creditsWon, which GetCreditsWon reports.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The interfaces let a host drive the bonus through InitBonus, StartBonus and BonusDone, and let
/// TransitionEffectState switch cameras on this object. Its own ICamera.EnableCamera has an empty
/// body, so those calls have no effect on this component.
/// </summary>
public class JunglePickBonusFSM : MonoBehaviour, IBonus, ICamera, IPick
{
    /// <summary>
    /// PickState and SetUnderlyingPickValues cast the integers drawn from the weighted lists
    /// straight to this enum. Because EPR_Invalid is -1, EPR_Award is 0 and the rest count up to
    /// EPR_AllCredits at 10. Reordering the members changes which outcome each drawn number means.
    /// </summary>
    public enum EPickResult
    {
        /// <summary>
        /// Marks "no result yet". pickResult and both modifier fields are set back to this before
        /// each pick.
        /// </summary>
        EPR_Invalid = -1,       
        EPR_Award,
        EPR_FreeSpin,
        EPR_Wheel,          
        EPR_Mask,
        EPR_Fail,
        /// <summary>
        /// WildLocked, 4by5 and 5by5 are free-spin modifiers read by GetActiveFSRowsAndLock.
        /// AllJane, AllProg and AllCredits are wheel modifiers read by InitWheelConfiguration.
        /// </summary>
        EPR_WildLocked,
        EPR_4by5,
        EPR_5by5,
        EPR_AllJane,
        EPR_AllProg,
        EPR_AllCredits,
    };  
 
    /// <summary>
    /// FreeSpinState passes this as the spin count to the free-spin bonus's StartBonus.
    /// </summary>
    public const int cNumFreeSpins = 8;
    /// <summary>
    /// Scale passed to awardFont.CreateNum for the number that appears on an Award path.
    /// </summary>
    const float cFontScale = 0.005f;    
    const int cMaxGems = 10;
    /// <summary>
    /// Button index i lines up with pickUnderlyingValues[i], awardNodes[i], bonusFSNodes[i],
    /// bonusWheelNodes[i] and the path clip arrays. pickUnderlyingValues holds three slots, so
    /// three buttons are expected.
    /// </summary>
    public ButtonScript[] pickButtons;   
    public SpriteGameObject[] hudBGSprites;
    public SpriteGameObject hudPickText;
    public SpriteGameObject hudFSRemainingBG;
    public GameObject hudBaseGO;
    public SpriteGameObject poopHunter;
    public SpriteGameObject goldenMask;
    public SummaryScreen summaryScreen;
    public TransitionMgr transitionMgr;
    public ParticleSystem awardParticle;
    public ParticleSystem awardParticlePref;
    public AnimationClip animationPopUpAndOffClip;
    public Shader blackAndWhiteShader;

    public Shader colorShader;
    // Mask button prefabs for the golden mask
    public ButtonScript[] maskPickButtons;
    public CustomFont maskAwardFont;
    public SpriteGameObject maskWheelSGO;
    public SpriteGameObject maskFsSGO;
    public SpriteGameObject maskSGO;
    public SpriteGameObject hunterSGO;
    public SpriteGameObject lockedWildSGO;
    public SpriteGameObject fourByFiveSGO;
    public SpriteGameObject fiveByFiveSGO;
    public SpriteGameObject allJaneSGO;
    public SpriteGameObject allProgSGO;
    public SpriteGameObject allCreditsSGO;
    public SpriteGameObject badGuyEndSGO;
    public TextMesh debugText;
    /// <summary>
    /// Holds the last credit number that SetMaskReveals created for an Award reveal.
    /// </summary>
    GameObject maskAwardGO;

    /// <summary>
    /// Both positions are captured in Awake. The hidden one is 250 units lower on y.
    /// </summary>
    Vector3 hudBaseGOVisPos;    // Visible hud position.
    Vector3 hudBaseGOHiddenPos; // Hidden hud position.
    /// <summary>
    /// True while HudHideRoutine is running. PickMadeAndHudStoppedTransition waits for it to clear.
    /// </summary>
    bool hudInMotion;

    public CustomFont awardFont;
    public Bangup winMeter;
    public Bangup creditsMeter;
    public Bangup totalBetMeter;
    public Bangup multMeter;
    public GameObject tarzanSwingGo;

    public AnimationClip[] tarzanAnims;
    public Animation tarzanAnimation;
    public AudioClip[] tarzanSwingClips;
    public SoundMgr soundMgr;
    public Camera hudCamera;
    public Camera camera3DScene;
    public CameraFogControl cameraFogControl;
    /// <summary>
    /// Set by StartBonus. StartTrans reads it to move from InitState to StartState.
    /// </summary>
    bool start;
    public bool simGame;
    public int gamesPlayed;
    public int amtWon;
    public int madeItToEnd;         // These are measured quantaties during a sim game.  Curious as to the end prize.
    public float evPerGame;
    public float endPercent;    
    public float pickPercent;
    public int totalPicks;

    public int maxWin;

    public Animation junglePathAnimation;
    public AnimationClip baseAnimation;
 
    public AnimationClip[] pathNormalPicks;
    public AnimationClip[] pathBonusPicks;

    public Transform[] awardNodes;
    public Transform[] bonusFSNodes;
    public Transform[] bonusWheelNodes;

    public GameObject bonusWheelJaneSlice;
    public GameObject bonusWheelTarzanSlice;
    public GameObject bonusWheelFailSlice;
    public GameObject bonusWheelCreditSlice;
    public GameObject bonusWheelCoverSlice;
    public GameObject bonusWheelProgNiceSlice;
    public GameObject bonusWheelProgGreatSlice;
    public GameObject bonusWheelProgSuperSlice;

    public GameObject wheelBonusGO;
    public GameObject freeSpinBonusGO;
    public JungleWheelSpin jungleWheelSpin;
    public JungleFreeSpinFSM jungleFreeSpin;
    
    /// <summary>
    /// Award numbers created in PlayPathForBonus. AwardState plays "pop" on the top entry, and
    /// RecycleCreditAwards deletes them all through the font.
    /// </summary>
    Stack<GameObject> awardStack = new Stack<GameObject>();

    int mult = 1;

    bool summaryComplete;
    bool transitionSwitch;
    /// <summary>
    /// Index of the button picked most recently. GoldenMaskPickDeciderState reuses it so a wheel or
    /// free-spin path plays from the same spot as the mask.
    /// </summary>
    int pathIdx = -2;

    /// <summary>
    /// Filled from the golden mask's modifier result and cleared to EPR_Invalid each time PickState
    /// is entered. A wheel picked directly therefore spins with the plain settings.
    /// </summary>
    EPickResult bonusWheelConfiguration;

    /// <summary>
    /// Outputs of InitWheelConfiguration. WheelSpinState hands them to jungleWheelSpin.StartBonus.
    /// </summary>
    int bonusInitialCredits;
    int bonusNumSpins;
    
    EPickResult bonusFSModifier;
    /// <summary>
    /// Written in PlayPathForBonus from bonusFSModifier through GetActiveFSRowsAndLock.
    /// </summary>
    int bonusFSRowsActive;    
    bool bonusFSLockedWild;

    public int awardAmount;


    /// <summary>
    /// Running total for the whole bonus. AddToCreditMeters adds to it and GetCreditsWon returns
    /// it.
    /// </summary>
    long creditsWon;
    public int betPerLine;
    int numScatters;
    /// <summary>
    /// BonusDone reports the bonus finished once this is false. FailedState and DoneState clear it.
    /// </summary>
    bool playing;

    /// <summary>
    /// Ticked from Update with this component as the context. Its states and transitions are built
    /// in InitFSM.
    /// </summary>
    FSMSystem<JunglePickBonusFSM> fsm = new FSMSystem<JunglePickBonusFSM>();

    /// <summary>
    /// Counts the rounds started since StartBonus. While it is 0, PickState draws from the
    /// first-pick list, and after that from the "1plus" list.
    /// </summary>
    int curPick;

    bool bonusCompleted;

    /// <summary>
    /// Each flag lets ButtonPressed accept one press and then clears itself, so a second press in
    /// the same round is ignored.
    /// </summary>
    bool allowPicks;
    bool allowMaskPicks;

    public bool autoPlay;

    /// <summary>
    /// Cleared in InitState and incremented on each pick decision.
    /// </summary>
    int debugCnt;

    /// <summary>
    /// SetMath appends the award, free-spin and wheel modifier lists in that order. The list is
    /// then given to GoldenMask in Start.
    /// </summary>
    List<RandomMgr.SWeightedList> maskModifierWListList = new List<RandomMgr.SWeightedList>();

    GoldenMask maskFsm;
    bool IPick.BonusCompleted() { return bonusCompleted; }


    /// <summary>
    /// The body is empty, so TransitionEffectState turning this "camera" on or off does nothing to
    /// this component.
    /// </summary>
    void ICamera.EnableCamera(bool enab)
    {
    }

    /// <summary>
    /// -1 for pickButtonIndex means nothing is picked yet. PickMadeTransition tests for that value.
    /// </summary>
    EPickResult pickResult = EPickResult.EPR_Invalid;
    int pickButtonIndex = -1;
    int maskPickButtonIndex = -1;

    RandomMgr rng;

    /// <summary>
    /// The three hidden results for the current round. InitState allocates the array and PickState
    /// overwrites it every round.
    /// </summary>
    EPickResult[] pickUnderlyingValues;
    /// <summary>
    /// Results of the last wheel or free-spin sub-bonus. AddBonusCreditsState multiplies them
    /// together before crediting.
    /// </summary>
    long bonusCreditsWon;
    long bonusMultiplierWon;
    /// <summary>
    /// Set while MoveButtonsIntoPosRoutine animates the mask buttons.
    /// </summary>
    bool buttonsMoving;

    void HideTarzan()
    {
        tarzanSwingGo.SetActive(false);
    }

    /// <summary>
    /// Normal paths use clip and sound index pathIndex, while bonus paths add 3. So tarzanAnims and
    /// tarzanSwingClips need six entries: for example, a bonus revealed on button 1 uses index 4.
    /// </summary>
    IEnumerator PlayTarzanSwingRoutine(bool isBonusPath, int pathIndex)
    {
        int index = isBonusPath ? pathIndex + 3 : pathIndex;
        soundMgr.PlayClip(tarzanSwingClips[index]);
      
        tarzanSwingGo.SetActive(true);

        tarzanAnimation.clip = tarzanAnims[index];
        tarzanAnimation.Play();

        // Yields one frame at a time until the clip ends, then hides the swing object again.
        while (tarzanAnimation.isPlaying)
        {
            yield return true;
        }
        tarzanSwingGo.SetActive(false);
    }

    void PlayTarzanSwing(bool isBonusPath, int pathIndex)
    {
        // Started without waiting, so the state machine moves on while the swing is still playing.
        StartCoroutine(PlayTarzanSwingRoutine(isBonusPath, pathIndex));
    }

    void HideBonuses()
    {        
        freeSpinBonusGO.SetActive(false);
        wheelBonusGO.SetActive(false);
    }

    void ShowPickText(bool show)
    {        
        hudPickText.Visible = show;        
    }

    void ShowFSRemaining(bool show)
    {
        hudFSRemainingBG.gameObject.SetActive(show);
    }

    /// <summary>
    /// Meter visibility changes at once. Only the HUD position slides, over transTime seconds. With
    /// transTime 0 the HUD snaps to its end position and showPickText is ignored, because only the
    /// animated branch shows the pick text.
    /// </summary>
    void ShowHud(bool show, bool showPickText, bool showMeters = true, bool showMultMeter = false, float transTime=0.75f)
    {        
        winMeter.Visible = showMeters;
        creditsMeter.Visible = showMeters;
        totalBetMeter.Visible = showMeters;
        // Toggles the renderer of every child under the mult meter's parent, so the meter's
        // surrounding pieces appear and hide with it.
        for(int i = 0; i < multMeter.transform.parent.childCount; i++)
        {
            Renderer ren = multMeter.transform.parent.GetChild(i).GetComponent<Renderer>();
            ren.enabled = showMultMeter;
        }
        multMeter.Visible = showMultMeter;

        if(transTime > 0)
        {
            StartCoroutine(HudHideRoutine(transTime, show, showPickText));
        }
        else
        {
            Vector3 endPos = show ? hudBaseGOVisPos : hudBaseGOHiddenPos;
            hudBaseGO.transform.position = endPos;
            ShowHudV(show);
        }        
    }

    void ShowHudV(bool show)
    {
        foreach (SpriteGameObject sgo in hudBGSprites)
        {
            sgo.Visible = show;
        }
    }

    void ResetHudPosition()
    {
        hudBaseGO.transform.position = hudBaseGOVisPos;
    }

    /// <summary>
    /// Slides the HUD between its hidden and visible positions. When showing, the background
    /// sprites are turned on first so they are seen sliding in. When hiding, they stay visible
    /// until the slide ends.
    /// </summary>
    IEnumerator HudHideRoutine(float transTime, bool show, bool showPickText)
    {
        hudInMotion = true;
        float curTime = 0;
        Vector3 startPos = show ? hudBaseGOHiddenPos : hudBaseGOVisPos;
        Vector3 endPos = show ? hudBaseGOVisPos : hudBaseGOHiddenPos;

        if(show)
        {
            ShowHudV(show);
        }
        
        // If the HUD is already at its target, the slide is skipped and only the final snap and
        // visibility change happen.
        if(endPos != hudBaseGO.transform.position)
        { 
            while (curTime < transTime)
            {
                curTime += Time.deltaTime;

                // On the last frame t can pass 1. Vector3.Lerp clamps t, so the HUD never
                // overshoots, and the next step sets the exact end anyway.
                float t = curTime / transTime;
                hudBaseGO.transform.position = Vector3.Lerp(startPos, endPos, t);
                yield return true;
            }
        }
    
        hudBaseGO.transform.position = endPos;
        ShowHudV(show);        

        // The pick text appears a quarter second after the HUD has arrived. hudInMotion stays true
        // through that delay.
        if(showPickText)
        {
            yield return new WaitForSeconds(0.25f);
            hudPickText.Visible = true;
        }

        hudInMotion = false;
    }

    /// <summary>
    /// Speed is assigned before time advances, so the first frame runs at startSpeed. From
    /// StartState (1 to 12 over 1.25 s), at 0.625 s the speed is 6.5.
    /// </summary>
    IEnumerator RampUpSpeed(AnimationState animS, float startSpeed, float endSpeed, float timeToAcc)
    {
        float curTime = 0.0f;
 
        while (curTime < timeToAcc)
        {
            animS.speed = Mathf.Lerp(startSpeed, endSpeed, curTime / timeToAcc);            
            yield return true;
            curTime += Time.deltaTime;
        }

        // Sets the exact target, because the loop stops one step short of it.
        animS.speed = endSpeed;
    }

    /// <summary>
    /// Every handled case returns EWC_normal. The modifiers differ only in their starting credits
    /// and spin count, and bonusNumSpins stays -1 for a plain wheel or EPR_Invalid.
    /// </summary>
    JungleWheelSpin.EWheelConfiguration InitWheelConfiguration(EPickResult epr, out int bonusInitialCredits, out int bonusNumSpins)
    {
        bonusInitialCredits = 0;
        bonusNumSpins = -1;
        JungleWheelSpin.EWheelConfiguration wheelConfig = JungleWheelSpin.EWheelConfiguration.EWC_normal;

        switch (epr)
        {
            case EPickResult.EPR_AllJane:
                // Starting credits scale with the bet: with betPerLine 2 the wheel starts at 1000.
                bonusInitialCredits = 500 * betPerLine;
                bonusNumSpins = 1;
                wheelConfig = JungleWheelSpin.EWheelConfiguration.EWC_normal;
                break;

            case EPickResult.EPR_AllProg:
                bonusNumSpins = 1;
                wheelConfig = JungleWheelSpin.EWheelConfiguration.EWC_normal;
                break;

            case EPickResult.EPR_AllCredits:
                bonusNumSpins = 1;
                wheelConfig = JungleWheelSpin.EWheelConfiguration.EWC_normal;
                break;

            case EPickResult.EPR_Wheel:
                wheelConfig = JungleWheelSpin.EWheelConfiguration.EWC_normal;
                break;

            case EPickResult.EPR_Invalid:
                break;

            // Any other value logs a warning and pauses the editor through Debug.Break, then
            // returns the normal configuration with the defaults.
            default:
                Debug.LogWarning("Ok... we have " + epr.ToString());
                Debug.Break();
                break;
        }

        return wheelConfig;
    }

    /// <summary>
    /// Maps a free-spin modifier to a row count and locked-wild flag. Both EPR_FreeSpin and
    /// EPR_Invalid (no mask modifier) give 3 rows. EPR_WildLocked gives 5 rows with the wild
    /// locked.
    /// </summary>
    void GetActiveFSRowsAndLock(EPickResult epr, out int rowsActive, out bool wildLocked)
    {
        rowsActive = -1;
        wildLocked = false;

        switch (epr)
        {
            case EPickResult.EPR_WildLocked:
                rowsActive = 5;
                wildLocked = true;
                break;

            case EPickResult.EPR_4by5:
                rowsActive = 4;
                break;

            case EPickResult.EPR_5by5:
                rowsActive = 5;
                break;

            case EPickResult.EPR_FreeSpin:
                rowsActive = 3;
                break;

            case EPickResult.EPR_Invalid:
                rowsActive = 3;
                break;

            default:
                Debug.LogWarning("Ok1... we have " + epr.ToString());
                Debug.DebugBreak();
                break;
        }
    }

    /// <summary>
    /// Wheel and free-spin results play a clip from pathBonusPicks, and the others play one from
    /// pathNormalPicks, always at the picked index. Whatever is revealed is parented to the
    /// matching node so it moves with the path animation.
    /// </summary>
    void PlayPathForBonus(EPickResult epr, int pathIdx)
    {
        bool showParticle = false;
        bool isBonusPath = false;

        switch (epr)
        {
            case EPickResult.EPR_FreeSpin:
                {
                    freeSpinBonusGO.SetActive(true);
                    // Local position, rotation and scale are reset after parenting so the object
                    // sits exactly on the node.
                    freeSpinBonusGO.transform.parent = bonusFSNodes[pathIdx];
                    freeSpinBonusGO.transform.localPosition = Vector3.zero;
                    freeSpinBonusGO.transform.localRotation = Quaternion.identity;
                    freeSpinBonusGO.transform.localScale = Vector3.one;
                    junglePathAnimation.clip = pathBonusPicks[pathIdx];
                    junglePathAnimation.Play();
                    isBonusPath = true;
                    // Stores rows and wild lock in fields using the modifier the golden mask left,
                    // or EPR_Invalid after a direct pick.
                    GetActiveFSRowsAndLock(bonusFSModifier, out bonusFSRowsActive, out bonusFSLockedWild);
                }
                break;

            case EPickResult.EPR_Wheel:
                {
                    wheelBonusGO.SetActive(true);
                    wheelBonusGO.transform.parent = bonusWheelNodes[pathIdx];
                    wheelBonusGO.transform.localPosition = Vector3.zero;
                    wheelBonusGO.transform.localRotation = Quaternion.identity;
                    wheelBonusGO.transform.localScale = Vector3.one;
                    junglePathAnimation.clip = pathBonusPicks[pathIdx];
                    junglePathAnimation.Play();
                    isBonusPath = true;
                    bonusInitialCredits = 0;
                    bonusNumSpins = -1;
                    // The values assigned just above are overwritten here by the out parameters.
                    JungleWheelSpin.EWheelConfiguration wheelConfig = InitWheelConfiguration(bonusWheelConfiguration, out bonusInitialCredits, out bonusNumSpins);
                    jungleWheelSpin.SetConfiguration(wheelConfig, betPerLine);
                }
                break;

            case EPickResult.EPR_Award:
                {
                    junglePathAnimation.clip = pathNormalPicks[pathIdx];
                    junglePathAnimation.Play();
                    // The award is drawn fresh at this point: a weighted draw of 25 with
                    // betPerLine 2 gives 50 credits. AwardState later credits this same amount.
                    awardAmount = rng.ValueFromWeighted(awardValsWList) * betPerLine;
                    GameObject awardGo = awardFont.CreateNum(awardAmount, false, cFontScale, CustomFont.EFontAlign.efa_center, null);
                    Animation anim = awardGo.AddComponent<Animation>();
                    anim.AddClip(animationPopUpAndOffClip, "pop");
                    // Pushed so AwardState can Peek it. ResetPicks deletes it at the start of the
                    // next round.
                    awardStack.Push(awardGo);
                    awardGo.transform.parent = awardNodes[pathIdx];
                    awardGo.transform.localPosition = Vector3.zero;
                    showParticle = true;
                }
                break;

            case EPickResult.EPR_Fail:
                {
                    junglePathAnimation.clip = pathNormalPicks[pathIdx];
                    junglePathAnimation.Play();
                    poopHunter.gameObject.SetActive(true);
                    poopHunter.transform.parent = awardNodes[pathIdx];
                    poopHunter.transform.rotation = Quaternion.identity;
                    // The failure figure sits 1.2 units below the node instead of centred on it.
                    poopHunter.transform.localPosition = new Vector3(0, -1.2f, 0);
                    poopHunter.Visible = true;
                }
                break;

            case EPickResult.EPR_Mask:
                {
                    junglePathAnimation.clip = pathNormalPicks[pathIdx];
                    junglePathAnimation.Play();
                    goldenMask.transform.parent = awardNodes[pathIdx];
                    goldenMask.transform.rotation = Quaternion.identity;
                    goldenMask.transform.localPosition = new Vector3(0, 0, 0);
                    goldenMask.Visible = true;
                    showParticle = true;
                }
                break;

            default:
                Debug.LogError("Shouldn't be here");
                Debug.DebugBreak();
                break;
        }

        // Only Award and Mask reveals get the particle burst, which is moved onto the same node,
        // slightly in front.
        if (showParticle)
        {
            awardParticle.enableEmission = true;
            awardParticle.GetComponent<Renderer>().enabled = true;
            awardParticle.transform.parent = awardNodes[pathIdx];
            awardParticle.transform.localPosition = new Vector3(0, 0, 0.5f);
            awardParticle.transform.localScale = Vector3.one;
            awardParticle.transform.localRotation = Quaternion.identity;
        }

        // The swing plays for every result, using the bonus clips only for wheel and free spin.
        PlayTarzanSwing(isBonusPath, pathIdx);
    }

    /// <summary>
    /// Finds the base clip's state and plays it with speed 0 and looping, so the path holds still
    /// where it is until StartState ramps it up.
    /// </summary>
    void ResetPathToBegging()
    {
        foreach (AnimationState animS in junglePathAnimation)
        {
            if (animS.clip == baseAnimation)
            {
                animS.speed = 0;
                animS.wrapMode = WrapMode.Loop;
                junglePathAnimation.clip = animS.clip;
                junglePathAnimation.Play();
                break;
            }
        }
    }

    /// <summary>
    /// Plays a bird sound at random intervals of 5 to 20 seconds for as long as it runs. It is
    /// started by name in StartState so that StopCoroutine with the same name in DoneState can stop
    /// it.
    /// </summary>
    IEnumerator AnimalSoundsRoutine()
    {
        for (; ; )
        {
            float waitTime = UnityEngine.Random.Range(5f, 20f);
            yield return new WaitForSeconds(waitTime);                
            soundMgr.PlaySound("Bird_extra",false,0.45f);
        }
    }  


    class InitState : FSMState<JunglePickBonusFSM>
    {
        public InitState()
        {
        }

        /// <summary>
        /// Clears all visuals left from a previous bonus and allocates the three result slots, all
        /// set to EPR_Invalid until PickState fills them.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.HideTarzan();
            t.ResetPicks();
            t.pickUnderlyingValues = new EPickResult[] { EPickResult.EPR_Invalid, EPickResult.EPR_Invalid, EPickResult.EPR_Invalid };
            t.HideBonuses();

            t.SetMaskPickButtonsState(false);            

            t.ShowHud(false, false);
            t.ShowFSRemaining(false);
            t.ShowPickText(false);
            t.InitVars();
            t.debugCnt = 0;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }

    /// <summary>
    /// Covers a screen swap with a transition effect. Entering clears transitionSwitch, and the
    /// manager's screenObscuredCB, hooked to TransitionIsReadyToSwapCB in Start, sets it again so
    /// TransitionScreenSwapTransition can fire. Leaving turns fromCam off and toCam on.
    /// </summary>
    protected class TransitionEffectState : FSMState<JunglePickBonusFSM>
    {
        ICamera fromCam;
        ICamera toCam;

        public TransitionEffectState(ICamera fromCam, ICamera toCam)
        {
            this.fromCam = fromCam;
            this.toCam = toCam;
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            if (t.transitionMgr)
            {
                t.transitionSwitch = false;
                t.transitionMgr.DoTransition(null, null, -1, 0.5f);
            }
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            fromCam.EnableCamera(false);
            if (toCam != null)
            {
                toCam.EnableCamera(true);
            }
        }
    }

    class StartState : FSMState<JunglePickBonusFSM>
    {
        public StartState()
        {
        }

        /// <summary>
        /// Speeds the path up from 1 to 12 over 1.25 s and sets it to play once, so it stops by
        /// itself. CameraDoneAnimatingTrans then moves to PickState.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.StartCoroutine("AnimalSoundsRoutine");
            t.soundMgr.PlaySoundOnce("Jungle_Amb",true,0.2f);
            t.soundMgr.PlaySoundOnce("base_A",true,0.6f);
            t.ResetHudPosition();
            foreach (AnimationState animS in t.junglePathAnimation)
            {
                if (animS.clip == t.baseAnimation)
                {
                    t.StartCoroutine(t.RampUpSpeed(animS, 1, 12, 1.25f));
                    animS.wrapMode = WrapMode.Once;
                    // Animation.Stop rewinds the clip, so the current normalized time is saved and
                    // restored. That way the ramped run continues from where the frozen path
                    // stood.
                    float time = animS.normalizedTime;
                    t.junglePathAnimation.Stop();
                    t.junglePathAnimation.Play();
                    animS.normalizedTime = time;
                    break;
                }
            }
            // The timer is set just above zero so that no leftover wait carries into the next
            // state.
            t.waitTime = 0;
            t.playing = true;
            t.hudCamera.enabled = true;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {  
            t.junglePathAnimation.Stop();
        }
    }

    class AddCreditsState : FSMState<JunglePickBonusFSM>
    {
        public AddCreditsState()
        {
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.waitTime = 1;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {            
        }
    }

    class AddBonusCreditsState : FSMState<JunglePickBonusFSM>
    {
        public AddBonusCreditsState()
        {
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            // A wheel result of 200 credits with a multiplier of 3 adds 600. Free spins always
            // report a multiplier of 1.
            long amount = t.bonusCreditsWon * t.bonusMultiplierWon;
            t.AddToCreditMeters(amount);
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }
    class WheelSpinState : FSMState<JunglePickBonusFSM>
    {
 
        public WheelSpinState()
        {
        }

        /// <summary>
        /// Fog is turned off for the wheel, and the HUD shows the meters including the mult meter.
        /// The wheel is given the same meter objects, so its results show on this HUD.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.cameraFogControl.fogState = false;
            t.ShowHud(false, false, true, true);
            t.jungleWheelSpin.winMeter = t.winMeter;
            t.jungleWheelSpin.multMeter = t.multMeter;
            t.jungleWheelSpin.autoPlay = t.autoPlay;

            // Starts the wheel with the credits and spins chosen by InitWheelConfiguration in
            // PlayPathForBonus.
            t.jungleWheelSpin.StartBonus(t.bonusInitialCredits, t.bonusNumSpins, 1);
        }

        /// <summary>
        /// Restores fog, hides the HUD at once, and reads the wheel's credits and multiplier for
        /// SummaryState and AddBonusCreditsState.
        /// </summary>
        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            t.cameraFogControl.fogState = true;
            t.ShowHud(false, false, false, false, 0f);
            t.bonusCreditsWon = t.jungleWheelSpin.creditsAwarded;
            t.bonusMultiplierWon = t.jungleWheelSpin.multiplierAwarded;
            t.soundMgr.PlaySoundOnce("Jungle_Amb", true, 0.25f);

        }
    }

    class FailedState : FSMState<JunglePickBonusFSM>
    {

        public FailedState()
        {
        }

        /// <summary>
        /// Ends the bonus: after the 2 s set here and the 1.5 s of the following wait state,
        /// DoneState runs.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.soundMgr.PlaySound("badguy_end");
            t.ShowHud(false, false);
            t.badGuyEndSGO.GetComponent<Renderer>().enabled = true;
            t.badGuyEndSGO.GetComponent<Animation>().Play();
            t.waitTime = 2.0f;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            t.badGuyEndSGO.GetComponent<Renderer>().enabled = false;
            t.hudCamera.enabled = false;
            // Clearing playing makes BonusDone report completion.
            t.playing = false;
        }
    }

    class FreeSpinState : FSMState<JunglePickBonusFSM>
    {

        public FreeSpinState()
        {
        }

        /// <summary>
        /// The sub-bonus is started through its IBonus interface with fixed arguments of 4, the
        /// current bet per line and 3. It then gets cNumFreeSpins spins.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.cameraFogControl.fogState = false;
            t.ShowFSRemaining(true);
            t.ShowHud(false, false);
            IBonus fsInterface=t.jungleFreeSpin;            
            t.jungleFreeSpin.automaticPlay = t.autoPlay;
            fsInterface.InitBonus(4, t.betPerLine, 3);
            fsInterface.StartBonus(JunglePickBonusFSM.cNumFreeSpins);
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            // Puts the credits meter back to the pick-bonus total. The free-spin winnings are only
            // added later, in AddBonusCreditsState.
            t.creditsMeter.SetCurrentCredits(t.creditsWon);
            t.bonusCreditsWon = t.jungleFreeSpin.GetCreditsWon();
            t.bonusMultiplierWon = 1;
            t.cameraFogControl.fogState = true;
        }
    }

    class AwardState : FSMState<JunglePickBonusFSM>
    {
        public AwardState()
        {
        }

        /// <summary>
        /// The pop animation plays on the award number for the one-second wait. The credits are
        /// added only when the state is left.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.waitTime = 1;
            t.soundMgr.PlaySound("win_credits");
            t.ShowHud(false,false);
            t.awardStack.Peek().GetComponent<Animation>().Play("pop");
            t.awardParticle.enableEmission = false;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            t.AddToCreditMeters(t.awardAmount);
        }
    }

    class GoldenMaskAwardState : FSMState<JunglePickBonusFSM>
    {
        public GoldenMaskAwardState()
        {
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            // The mask's credit result is truncated to int before it is shown and added.
            t.awardAmount = (int)t.maskFsm.AdditionalCreditsWon;     
            t.AddToCreditMeters(t.awardAmount);
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }

    class SummaryState : FSMState<JunglePickBonusFSM>
    {
        public SummaryState()
        {
        }

        /// <summary>
        /// The HUD hides with the default 0.75 s slide. The long totals are cast to int for the
        /// summary screen, and SummaryComplete sets the flag that lets the state advance.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.ShowFSRemaining(false);
            t.ShowHud(false, false, false, false);
            t.summaryComplete = false;
            t.transitionSwitch = false;
            // The handler is added each time this state is entered and removed as it is left.
            t.summaryScreen.SummaryOverCB += t.SummaryComplete;
            t.summaryScreen.DoSummaryScreen(SummaryScreen.ESummaryType.EST_credits, (int)t.bonusCreditsWon, (int)t.bonusMultiplierWon, 2.0f);
            t.waitTime = 2.0f;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            t.summaryScreen.SummaryOverCB -= t.SummaryComplete;
        }
    }


    class GoldenMaskState : FSMState<JunglePickBonusFSM>
    {
        public GoldenMaskState()
        {
        }

        /// <summary>
        /// The mask buttons fly out from the mask's world position. The mask is then hidden and
        /// unparented so the next ResetPicks finds it free, and the golden-mask machine starts
        /// taking picks.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.MoveMaskButtonsIntoPosition(t.goldenMask.transform.position);
            t.goldenMask.Visible = false;
            t.goldenMask.transform.parent = null;
            t.maskFsm.StartMachine();
            t.awardParticle.enableEmission = false;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            // The same modifier is copied into both fields. Which one is used depends on whether a
            // wheel or free-spin path follows.
            t.bonusWheelConfiguration = t.maskFsm.ModifierPickResult;
            t.bonusFSModifier = t.maskFsm.ModifierPickResult;
        }
    }

    class PanelMoveDownState : FSMState<JunglePickBonusFSM>
    {
        public PanelMoveDownState()
        {
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {                        
            // The HUD slides down over one second with the meters still visible. The 2 s wait
            // gives the path and the award time to finish before reveals are cleared.
            t.ShowHud(false, false,true,false,1.0f);
            t.waitTime = 2;
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }

    class ClearRevealsState : FSMState<JunglePickBonusFSM>
    {
        public ClearRevealsState()
        {
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {                                         
            // Clears the reveals left from the previous round and returns their sprites to the
            // pool.
            t.ReturnAllObjectsToCache();
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }

    class PickDeciderState : FSMState<JunglePickBonusFSM>
    {
        public PickDeciderState()
        {
        }

        /// <summary>
        /// Finishes any running meter bangups at once. Then it reads the hidden result behind the
        /// pressed button and plays that result's path.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.winMeter.EndBangup();
            t.creditsMeter.EndBangup();

            // Zero out amount made on this screen, since other buttons may have added digits.
            t.winMeter.SetCurrentCredits(0);

            // pickButtonIndex is still the pressed button here; it is reset to -1 only by
            // ResetPicks in the next PickState.
            t.pickResult = t.pickUnderlyingValues[t.pickButtonIndex];
            
            t.pathIdx = t.pickButtonIndex;            
            t.debugCnt++;            
            t.HideBonuses();            
            t.PlayPathForBonus(t.pickResult,t.pathIdx);            
            t.waitTime = 1;
        }
        
        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            // Builds one outcome per button so the results that were not picked can be shown next
            // to their buttons.
            List<JunglePickBonusFSM.SMaskOutcome> sMaskOutcomeList = new List<JunglePickBonusFSM.SMaskOutcome>();

            List<Transform> transformList = new List<Transform>();

            for (int index = 0; index < t.pickUnderlyingValues.Length; ++index)
            {
                bool picked = t.pickButtonIndex == index;

                int creditAwardOptional = 0;
                if (t.pickUnderlyingValues[index] == EPickResult.EPR_Award)
                {                    
                    // Unpicked awards get their own new draws, so the amounts shown for them are
                    // separate from the picked award.
                    creditAwardOptional = t.rng.ValueFromWeighted(t.awardValsWList);
                    creditAwardOptional = creditAwardOptional * t.betPerLine;
                }

                sMaskOutcomeList.Add(new SMaskOutcome(t.pickUnderlyingValues[index], picked, creditAwardOptional));
                transformList.Add(t.pickButtons[index].transform);
            }
            // With showPicked false, the picked button is skipped, because its result is already
            // shown on the path.
            t.SetMaskReveals(sMaskOutcomeList, transformList, false);
        }
    }

    class GoldenMaskPickDeciderState : FSMState<JunglePickBonusFSM>
    {
        public GoldenMaskPickDeciderState()
        {
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            // We don't know if this is a free spin or wheel, so lets play the animation now, and
            // decide later.
            if (t.maskFsm.BonusPickResult == EPickResult.EPR_Wheel || t.maskFsm.BonusPickResult == EPickResult.EPR_FreeSpin)
            {
                // Other mask results leave the current path as it is, so CameraDoneAnimatingTrans
                // can pass straight away once it has stopped.
                t.PlayPathForBonus(t.maskFsm.BonusPickResult, t.pathIdx);
            }
        }

        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }

    class PickState : FSMState<JunglePickBonusFSM>
    {

        public PickState()
        {     
        }

        /// <summary>
        /// Each round clears both mask modifiers, freezes the path, resets the buttons and slides
        /// the HUD into view.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.bonusWheelConfiguration = EPickResult.EPR_Invalid;
            t.bonusFSModifier = EPickResult.EPR_Invalid;
            t.ResetPathToBegging();
            t.ResetPicks();
            t.allowPicks = true;                       
           
            t.ShowHud(true, true,true,false,0.75f);

            // Draws three shuffled results. With curPick 0 the three come from the first-pick
            // list. Every later round uses the "1plus" list.
            int[] vals = t.rng.ShuffledValuesFromWeightedArray(t.curPick == 0 ? t.pickBonusWList_1 : t.pickBonusWList_1plus, 3);            
            string Str = String.Empty;            
            for (int ctr = 0; ctr < vals.Length; ctr++)
            {                                
                t.pickUnderlyingValues[ctr] = (EPickResult)vals[ctr];                               
                Str = Str + t.pickUnderlyingValues[ctr].ToString() + " : ";
            }
            
            // Shows the hidden results on the debug text mesh as "name : name : name : ".
            t.debugText.text = Str;

            t.curPick++;            
        }
        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
            t.allowPicks = false;
            // Disables all buttons. Only the pressed one gets true as its second argument.
            t.DisablePickButtons(t.pickButtonIndex);
            t.ShowPickText(false);
        }
    }

    class RevealPickState : FSMState<JunglePickBonusFSM>
    {

        public RevealPickState()
        {
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
        }
        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }

    /// <summary>
    /// Has no entry or exit work. Only its transitions decide where control goes next.
    /// </summary>
    class EmptyState : FSMState<JunglePickBonusFSM>
    {
        public EmptyState()
        {
        }
    }

    class DoneState : FSMState<JunglePickBonusFSM>
    {
        public DoneState()
        {
        }

        /// <summary>
        /// Stops the bird sounds, sets the path back to looping at normal speed, fades the ambient
        /// track over one second and turns off the HUD camera.
        /// </summary>
        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.StopCoroutine("AnimalSoundsRoutine");  
            t.playing = false;
            foreach (AnimationState animS in t.junglePathAnimation)
            {
                if (animS.clip == t.baseAnimation)
                {
                    animS.speed = 1;
                    animS.wrapMode = WrapMode.Loop;
                    t.junglePathAnimation.clip = animS.clip;
                    t.junglePathAnimation.Play();
                    break;
                }
            }
            t.soundMgr.FadeStopSound("Jungle_Amb",1);
            t.poopHunter.gameObject.SetActive(false);
            t.HideBonuses();
            t.hudCamera.enabled = false;
        }
        public override void DoBeforeLeaving(JunglePickBonusFSM t)
        {
        }
    }

    /// <summary>
    /// Copies its fixed duration into the shared waitTime, which TimerWaitTrans watches.
    /// </summary>
    class WaitState : FSMState<JunglePickBonusFSM>
    {
        float waitAmount;
        public WaitState(float time)
        {
            waitAmount=time;
        }

        public override void DoBeforeEntering(JunglePickBonusFSM t)
        {
            t.waitTime = waitAmount;
        }
    }
   
    protected void SummaryComplete()
    {
        summaryComplete = true;
    }

    protected bool SummaryDoneTransition() { return summaryComplete; }
    private bool AlwaysTrans() { return true; }

    bool MasksDoneMovingTrans() {  return !buttonsMoving; }   
    /// <summary>
    /// Update only counts waitTime down while it is at or above zero. A wait of 1 therefore fires
    /// about one second later and then stays just below zero.
    /// </summary>
    bool TimerWaitTrans() {return waitTime<0;} 
    bool StartTrans() { return start; }
    bool AwardCompleteTransition() { return CameraDoneAnimatingTrans() && !hudInMotion; }
    bool GoldenMaskCompleteTransition() { return !maskFsm.Playing(); }
    bool GoldenMaskCreditTransition() { return maskFsm.BonusPickResult == EPickResult.EPR_Award; }
    bool GoldenMaskWheelTransition() { return maskFsm.BonusPickResult == EPickResult.EPR_Wheel; }
    bool GoldenMaskFreeSpinTransition() { return maskFsm.BonusPickResult == EPickResult.EPR_FreeSpin; }
    bool CameraDoneAnimatingTrans() { return !junglePathAnimation.isPlaying; }
    bool ReachedLastPickTrans() { return debugCnt> 5; }    
    bool FreeSpinTransition() { return pickResult == EPickResult.EPR_FreeSpin; }
    void TransitionIsReadyToSwapCB() { transitionSwitch = true; }
    protected bool TransitionScreenSwapTransition() { return transitionSwitch; }    
    /// <summary>
    /// The extra-respin out value is ignored; only the done flag matters.
    /// </summary>
    bool FreeSpinCompleteTransition() { bool addlRespin = false; IBonus fsInterface = jungleFreeSpin; return fsInterface.BonusDone(out addlRespin); }    
    /// <summary>
    /// A pick made while the HUD is still sliding in is held until the slide ends.
    /// </summary>
    bool PickMadeAndHudStoppedTransition() { return PickMadeTransition() && !hudInMotion;  }
    bool PickMadeTransition()
    {
        return pickButtonIndex != -1;
    }
    bool WheelTransition() { return pickResult == EPickResult.EPR_Wheel; }
    bool AwardTransition() { return pickResult == EPickResult.EPR_Award; }
    bool FailedTransition() { return pickResult == EPickResult.EPR_Fail; }
    bool MaskTransition() { return pickResult == EPickResult.EPR_Mask; }
    bool WheelSpinOverTrans() { return jungleWheelSpin.BonusDone(); }
    
    void RecycleCreditAwards()
    {
        // Deletes the numbers through the font that created them, then empties the stack.
        foreach (GameObject go in awardStack)
        {
            awardFont.DeleteNum(go);
        }
        awardStack.Clear();
    }

    /// <summary>
    /// How much should the credit meters move at a max? 
    /// Move it at a rate to make it look awesome, but increase time if will take too long.
    /// </summary>
    /// <param name="timeToBang"></param>
    /// <param name="maxCreditsInTime"></param>
    private void AddToCreditMeters(long awardValue, float timeToBang=2.0f,int maxCreditsInTime=500)
    {
        // The rate is the lower of 250 credits a second (500 over 2 s) and the award spread over 2
        // s. An award of 100 counts up at 50/s in 2 s, while 2000 counts at 250/s and takes 8 s.
        float incAmt = maxCreditsInTime / timeToBang;
        float amtToAwardPerSecond = awardValue / timeToBang;
        float creditsPerSecond = Mathf.Min(incAmt, amtToAwardPerSecond);
        // The credits meter is first set to the old total so it counts up from there. The win
        // meter counts to this award alone.
        creditsMeter.SetCurrentCredits(creditsWon);        
        creditsWon += awardValue;
        winMeter.creditsPerSeconds = creditsPerSecond;
        creditsMeter.creditsPerSeconds = creditsPerSecond;
        winMeter.SetDesiredCredits(awardValue);
        creditsMeter.SetDesiredCredits(creditsWon);
    }

    void ResetPicks()
    {
        // Unparents the failure figure and the mask from the path nodes and hides them. It then
        // re-enables the buttons, clears the pick, and deletes the award numbers from the previous
        // round.
        poopHunter.transform.parent = null;
        poopHunter.gameObject.SetActive(false);
        goldenMask.Visible = false;
        goldenMask.transform.parent = null;
        SetPickButtonsState(true);
        pickButtonIndex = -1;
        allowPicks = true;
        pickResult = EPickResult.EPR_Invalid;
        RecycleCreditAwards();
    }

    void DisablePickButtons(int buttonIndex)
    {
        // Tell all the buttons that they're not the pick button.
        for (int i = 0; i < pickButtons.Length; i++)
        {
            // The second argument is true only for the chosen button.
            pickButtons[i].Enable(false,i==buttonIndex);
        }
    }

    void SetPickButtonsState(bool enabl)
    {
        foreach(ButtonScript bs in pickButtons)
        {
            bs.Enable(enabl,false);
        }
    }

    public void ShowMaskButtons(bool show)
    {
        foreach (ButtonScript bs in maskPickButtons)
        {
            // Each mask button's sprite is found among its children, and the free-spin and wheel
            // mask sprites are toggled with them.
            SpriteGameObject sgo = bs.GetComponentInChildren<SpriteGameObject>();
            sgo.Visible = show;
        }
        maskFsSGO.Visible = show;
        maskWheelSGO.Visible = show;
    }

    public void SetMaskPickButtonsState(bool enabl)
    {
        foreach (ButtonScript bs in maskPickButtons)
        {
            bs.Enable(enabl,false);
        }
        // Also opens or closes ButtonPressed to mask picks.
        allowMaskPicks = enabl;
    }
    /// <summary>
    /// A pool of reveal sprites keyed by prefab name. The in-use stack records what has been handed
    /// out so ReturnAllObjectsToCache can take it back. Award numbers go on their own stack because
    /// they are deleted, not pooled.
    /// </summary>
    Stack<SpriteGameObject> prefabObjectsInUseStack = new Stack<SpriteGameObject>();
    Stack<GameObject> awardCacheStack = new Stack<GameObject>();
    Dictionary<string, Stack<SpriteGameObject>> prefabToSGO = new Dictionary<string, Stack<SpriteGameObject>>();
    /// <summary>
    /// Not great memory management, but shouldn't be here long at all to do runtime.
    /// </summary>
    /// <param name="prefabSGO"></param>
    /// <returns></returns>
    public SpriteGameObject GetObjectFromCache(SpriteGameObject prefabSGO)
    {
        // Instances take the prefab's name so PutObjectToCache finds the right stack. When a stack
        // is empty, three more instances are made at once.
        string sgoName = prefabSGO.name;

        if(!prefabToSGO.ContainsKey(sgoName))
        {
            prefabToSGO.Add(sgoName, new Stack<SpriteGameObject>());
        }

        // Does our cache have any more to give?
        if(prefabToSGO[sgoName].Count == 0)
        {
            // No, then create more.
            const int cNumCreate = 3;
            for (int i = 0; i < cNumCreate; i++)
            {
                SpriteGameObject instantObject = SpriteGameObject.Instantiate(prefabSGO) as SpriteGameObject;
                instantObject.name = sgoName;
                instantObject.Visible = false;
                // The shader is cleared here; SetMaskReveals assigns a colour or grey shader
                // before showing the sprite.
                instantObject.GetComponent<Renderer>().material.shader = null;
                prefabToSGO[sgoName].Push(instantObject);
            }
        }

        prefabObjectsInUseStack.Push(prefabToSGO[sgoName].Pop());
        prefabObjectsInUseStack.Peek().gameObject.SetActive(true);
        return prefabObjectsInUseStack.Peek();
    }

    /// <summary>
    /// Pooled sprites are unparented, hidden and pushed back onto their stacks. Credit numbers from
    /// maskAwardFont are deleted instead.
    /// </summary>
    public void ReturnAllObjectsToCache()
    {
        while(prefabObjectsInUseStack.Count > 0)
        {
            SpriteGameObject sgo = prefabObjectsInUseStack.Pop();
            sgo.transform.parent = null;
            sgo.Visible = false;

            PutObjectToCache(sgo);
        }

        while(awardCacheStack.Count > 0)
        {
            GameObject deleteGo = awardCacheStack.Pop();
            maskAwardFont.DeleteNum(deleteGo);
        }
    }

    void PutObjectToCache(SpriteGameObject sgo)
    {
        // A sprite whose name has no stack is only dropped from tracking, not destroyed.
        string sgoName = sgo.name;

        if(prefabToSGO.ContainsKey(sgoName))
        {
            prefabToSGO[sgoName].Push(sgo);
        }
    }

    /// <summary>
    /// Called for displaying mask outcomes.
    /// </summary>
    /// <param name="maskOutcomeList"></param>
    /// <param name="transforms"></param>
    public void SetMaskReveals(List<JunglePickBonusFSM.SMaskOutcome> maskOutcomeList,List<Transform> transforms, bool showPicked)
    {
        // A count mismatch is only logged. The loop then runs over the outcome count and indexes
        // transforms with it.
        if(maskOutcomeList.Count != transforms.Count)
        {
            Debug.LogError("SetMaskReveal assert " + maskOutcomeList.Count + "," + transforms.Count);
        }

        for (int i = 0; i < maskOutcomeList.Count; i++)
        {
            // When showPicked is false, the picked outcome is left out.
            if(maskOutcomeList[i].picked && !showPicked)
            {
                continue;
            }

            GameObject go = null;
            SpriteGameObject sgo = null;
            switch (maskOutcomeList[i].ePickResult)
            {
                case JunglePickBonusFSM.EPickResult.EPR_Mask:
                    {                                                
                        sgo = GetObjectFromCache(maskSGO);                    
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_Fail:
                    {        
                        sgo = GetObjectFromCache(hunterSGO);                     
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_FreeSpin:
                    {                        
                        sgo = GetObjectFromCache(maskFsSGO);
                    }
                    break;
                case JunglePickBonusFSM.EPickResult.EPR_Wheel:
                    {                        
                        sgo = GetObjectFromCache(maskWheelSGO);
                    }
                    break;                
                case JunglePickBonusFSM.EPickResult.EPR_WildLocked:
                    {                                                
                        sgo = GetObjectFromCache(lockedWildSGO);                         
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_4by5:
                    {                                                
                        sgo = GetObjectFromCache(fourByFiveSGO);                      
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_5by5:
                    {                                               
                        sgo = GetObjectFromCache(fiveByFiveSGO);
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_AllJane:
                    {                        
                        sgo = GetObjectFromCache(allJaneSGO);
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_AllProg:
                    {
                        sgo = GetObjectFromCache(allProgSGO);
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_AllCredits:
                    {                        
                        sgo = GetObjectFromCache(allCreditsSGO);
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_Award:
                    {
                        // The picked award is drawn in colour at 0.5 scale, while unpicked ones
                        // are grey at 0.4.
                        Shader shad = maskOutcomeList[i].picked ? colorShader : blackAndWhiteShader;
                        float fontScale = maskOutcomeList[i].picked ? 0.5f : 0.4f;
                        go = maskAwardFont.CreateNum(maskOutcomeList[i].creditAward, true, fontScale, CustomFont.EFontAlign.efa_center, shad);
                        awardCacheStack.Push(go);
                        maskAwardGO = go;
                    }
                    break;

                case JunglePickBonusFSM.EPickResult.EPR_Invalid:
                default:
                    Debug.LogWarning("Ok2... we have " + maskOutcomeList[i].ePickResult.ToString());
                    Debug.Break();
                    break;
            }

            // Pooled sprites are shown in colour when picked and in grey otherwise. Award numbers
            // already got their shader when they were created.
            if(sgo)
            {
                sgo.Visible = true;
                go = sgo.gameObject;
                if(!maskOutcomeList[i].picked)
                {
                    sgo.GetComponent<Renderer>().material.shader = blackAndWhiteShader;
                }
                else
                {
                    sgo.GetComponent<Renderer>().material.shader = colorShader;
                }
            }

            // so the back end of the meshes face the screen and don't look funky when they're back there.. can't get them to rotate at the moment.
            go.transform.position = transforms[i].position + new Vector3(0,0,-.5f);
            // Each reveal sits 0.5 units in front of its button's position on z.
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
        }
    }

    void InitVars()
    {
        bonusCompleted = false;
        mult = 1;
        allowPicks = false;
        pickButtonIndex = -1;
    }
    
    /// <summary>
    /// Builds the bonus flow. Init waits for StartBonus, start runs until the path stops, and each
    /// pick goes through decider, panel move, reveal clearing and a branch on the result. Awards
    /// and mask credits lead back to the next pick. Wheel and free spins go through summary screens
    /// and bonus credits back to picking, and failure waits and ends.
    /// </summary>
    void InitFSM()
    {
        // initState is kept in a field so InitBonus can reset the machine to it.
        initState = new InitState();
        StartState startState = new StartState();

        EmptyState preDecideEmptyState = new EmptyState();

        AwardState awardState = new AwardState();
        EmptyState decideEmptyState = new EmptyState();

        PickDeciderState pickDecider = new PickDeciderState();
        PickState pickState = new PickState();        
        WaitState waitState0pt5 = new WaitState(0.5f);
        WaitState waitState2 = new WaitState(0.5f);
        
        WheelSpinState wheelSpinState = new WheelSpinState();
        FailedState failedState = new FailedState();
        
        GoldenMaskState goldenMaskState = new GoldenMaskState();

        SummaryState bigWinSummaryScreenState = new SummaryState();
        SummaryState summarySceenState = new SummaryState();
        DoneState doneState = new DoneState();        
        FreeSpinState freeSpinState = new FreeSpinState();
       
        // Each transition state gets the camera to turn off and the one to turn on, switching
        // between this bonus and the summary screen.
        TransitionEffectState transPickToMoneyMachine = new TransitionEffectState(this, summaryScreen);
        TransitionEffectState transMoneyMachineToChairman = new TransitionEffectState(summaryScreen, this);
        
        TransitionEffectState transChairmanToMoneyMachine = new TransitionEffectState(this, summaryScreen);
        TransitionEffectState transMoneyMachineToPick = new TransitionEffectState(summaryScreen, this);

        WaitState waitState1pt5 = new WaitState(1.5f);

        PanelMoveDownState panelMoveDownState = new PanelMoveDownState();
        AddCreditsState addCreditsState = new AddCreditsState();

        ClearRevealsState clearRevealsState = new ClearRevealsState();

        GoldenMaskPickDeciderState goldenMaskPickDecider = new GoldenMaskPickDeciderState();

        EmptyState postGoldenMaskEmptyState = new EmptyState();

        AddBonusCreditsState addBonusCreditsState = new AddBonusCreditsState();
        GoldenMaskAwardState goldenMaskAwardState = new GoldenMaskAwardState();

        fsm.AddState(initState);
        fsm.AddState(startState);       
        fsm.AddState(preDecideEmptyState);
        fsm.AddState(pickDecider);        
        fsm.AddState(decideEmptyState);
        fsm.AddState(awardState);
        fsm.AddState(pickState);
        fsm.AddState(waitState0pt5);
        fsm.AddState(doneState);
        fsm.AddState(wheelSpinState);
        fsm.AddState(waitState2);
        fsm.AddState(freeSpinState);
        fsm.AddState(goldenMaskState);
        fsm.AddState(bigWinSummaryScreenState);
        fsm.AddState(transMoneyMachineToChairman);
        fsm.AddState(transPickToMoneyMachine);
        fsm.AddState(failedState);
        fsm.AddState(transChairmanToMoneyMachine);
        fsm.AddState(transMoneyMachineToPick);
        fsm.AddState(summarySceenState);
        fsm.AddState(waitState1pt5);
        fsm.AddState(panelMoveDownState);
        fsm.AddState(addCreditsState);
        fsm.AddState(clearRevealsState);
        fsm.AddState(goldenMaskPickDecider);
        fsm.AddState(postGoldenMaskEmptyState);
        fsm.AddState(addBonusCreditsState);
        fsm.AddState(goldenMaskAwardState);

        initState.AddTransition(StartTrans, startState);
        
        startState.AddTransition(CameraDoneAnimatingTrans, pickState);
             
        pickState.AddTransition(PickMadeAndHudStoppedTransition, pickDecider);      
        pickDecider.AddTransition(TimerWaitTrans, panelMoveDownState);               
        panelMoveDownState.AddTransition(TimerWaitTrans, clearRevealsState);            
        clearRevealsState.AddTransition(CameraDoneAnimatingTrans, decideEmptyState);                     
        
        // At most one of these predicates is true, because each compares pickResult with a
        // different value.
        decideEmptyState.AddTransition(WheelTransition, wheelSpinState);
        decideEmptyState.AddTransition(FreeSpinTransition, freeSpinState);
        decideEmptyState.AddTransition(AwardTransition, awardState);
        decideEmptyState.AddTransition(FailedTransition, failedState);
        decideEmptyState.AddTransition(MaskTransition, goldenMaskState);
       
        // After an award the next round starts, so picking continues until a failure ends the
        // bonus.
        awardState.AddTransition(TimerWaitTrans, pickState);

        goldenMaskState.AddTransition(GoldenMaskCompleteTransition, goldenMaskPickDecider);
        goldenMaskPickDecider.AddTransition(CameraDoneAnimatingTrans, postGoldenMaskEmptyState);            
        postGoldenMaskEmptyState.AddTransition(GoldenMaskWheelTransition, wheelSpinState);
        postGoldenMaskEmptyState.AddTransition(GoldenMaskFreeSpinTransition, freeSpinState);
        postGoldenMaskEmptyState.AddTransition(GoldenMaskCreditTransition, goldenMaskAwardState);
        // If the mask gave none of wheel, free spin or credits, control falls through to the next
        // pick.
        postGoldenMaskEmptyState.AddTransition(AlwaysTrans, pickState);
        goldenMaskAwardState.AddTransition(AlwaysTrans, pickState);

        failedState.AddTransition(TimerWaitTrans, waitState1pt5);
        waitState1pt5.AddTransition(TimerWaitTrans, doneState);

        freeSpinState.AddTransition(FreeSpinCompleteTransition, transPickToMoneyMachine);
        wheelSpinState.AddTransition(WheelSpinOverTrans, transPickToMoneyMachine);

        // The summary appears only once the transition effect has obscured the screen.
        transPickToMoneyMachine.AddTransition(TransitionScreenSwapTransition, bigWinSummaryScreenState);

        bigWinSummaryScreenState.AddTransition(SummaryDoneTransition, transMoneyMachineToChairman);
        // Bonus credits are added after the screen has swapped back, then picking resumes.
        transMoneyMachineToChairman.AddTransition(TransitionScreenSwapTransition, addBonusCreditsState);
        addBonusCreditsState.AddTransition(AlwaysTrans, pickState);       
    }

    public JunglePickBonusFSM.EPickResult[] SetUnderlyingPickValues(RandomMgr.SWeightedList weightedList, int count, bool arrayValues=false)
    {
        // arrayValues selects which of RandomMgr's two shuffled-draw methods is used. The drawn
        // integers are cast to EPickResult in order.
        List<JunglePickBonusFSM.EPickResult> sWeightedList = new List<JunglePickBonusFSM.EPickResult>();

        int[] values = null;
        if (arrayValues)
        {
            values = rng.ShuffledValuesFromWeightedArray(weightedList, count);
        }
        else
        {
            values = rng.ShuffledValuesFromWeighted(weightedList, count);
        }

        for (int index = 0; index < values.Length; ++index)
        {
            sWeightedList.Add((JunglePickBonusFSM.EPickResult)values[index]);
        }

        return sWeightedList.ToArray();
    }

    int MakeSimmedPick() { return 0; }

    void InitSGOCache(SpriteGameObject sgo)
    {
        // Load up prefab objects and prime 'cache'
        SpriteGameObject instantSgo = GetObjectFromCache(sgo);
        ReturnAllObjectsToCache();
    }

    void Awake()
    {
        // Warms the pool for every reveal sprite, so the first reveal creates no objects.
        InitSGOCache(maskWheelSGO);
        InitSGOCache(maskFsSGO);
        InitSGOCache(maskSGO);
        InitSGOCache(hunterSGO);
        InitSGOCache(lockedWildSGO);
        InitSGOCache(fourByFiveSGO);
        InitSGOCache(fiveByFiveSGO);
        InitSGOCache(allJaneSGO);
        InitSGOCache(allProgSGO);
        InitSGOCache(allCreditsSGO);        

        hudBaseGOVisPos = hudBaseGOHiddenPos = hudBaseGO.transform.position;
        // The hidden HUD position is 250 units below where the HUD stood at load.
        hudBaseGOHiddenPos.y -= 250;
        if(soundMgr==null)
        {
            // If no SoundMgr was assigned, the first one in the scene is used.
            soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
        }
    }

    void Start()
    {    
        cameraFogControl = camera3DScene.gameObject.GetComponent<CameraFogControl>();
        // A private copy of the particle prefab is made so it can be reparented onto path nodes.
        awardParticle = ParticleSystem.Instantiate(awardParticlePref) as ParticleSystem;
        awardParticle.enableEmission = false;
        awardParticle.GetComponent<Renderer>().enabled = false;

        if (transitionMgr)
        {
            transitionMgr.screenObscuredCB += this.TransitionIsReadyToSwapCB;
        }
        InitButtons();
        rng = RandomMgr.FindMgr();
        InitFSM();
        // The golden-mask machine is built once, with the golden-mask list as it stands now and
        // the shared modifier list. SetMath therefore needs to have stored them already.
        maskFsm = new GoldenMask(this, rng, pickBonusGoldenMaskWList, maskModifierWListList);
        winMeter.AddListener(this.gameObject);
        creditsMeter.AddListener(this.gameObject);
    }

    private void InitButtons()
    {
        foreach (ButtonScript bs in pickButtons)
        {
            bs.AddListener(this.gameObject);
        }

        // Stores each mask button's home position. MoveButtonsIntoPosRoutine flies the buttons
        // back to these positions.
        for (int i = 0; i < maskPickButtons.Length; i++)
        {
            ButtonScript bs = maskPickButtons[i];            
            maskPickButtonPositions[i] = bs.transform.localPosition;
            bs.AddListener(this.gameObject);
        }
    }

    /// <summary>
    /// Fixed at three slots, one for each mask button.
    /// </summary>
    Vector3[] maskPickButtonPositions = new Vector3[3];
   
    public void MoveMaskButtonsIntoPosition(Vector3 startPos)
    {
        ShowMaskButtons(true);

        // The screen position is turned into a pixel offset from the screen centre. On a 1920x1080
        // screen, a mask at pixel (1200, 300) gives (240, -240), and every mask button starts
        // there.
        Vector3 screenPos = camera3DScene.WorldToScreenPoint(startPos);
        screenPos.x = screenPos.x - Screen.width * 0.5f;
        screenPos.y = screenPos.y - Screen.height * 0.5f;
        // The depth is taken from the first button's home, so the buttons keep their layer.
        screenPos.z = maskPickButtonPositions[0].z;

        for (int i = 0; i < maskPickButtons.Length; i++)
        {
            ButtonScript bs = maskPickButtons[i];            
            bs.transform.localPosition = screenPos;
        }
        buttonsMoving = true;
        StartCoroutine(MoveButtonsIntoPosRoutine(screenPos,0.75f));
    }

    IEnumerator MoveButtonsIntoPosRoutine(Vector3 startPos, float timeToDo=0.5f)
    {
        soundMgr.PlaySound("mask_split", false, 2f);

        // Starting at one frame's time means the buttons have already moved on the first frame.
        float curTime = Time.deltaTime;

        while (curTime < timeToDo)
        {
            float t = curTime / timeToDo;

            // Cubing t gives an ease-in: at half the time the buttons have covered 0.125 of the
            // way, then they speed up.
            t = t * t * t;                    
            for (int i = 0; i < maskPickButtons.Length; i++)
            {
                ButtonScript bs = maskPickButtons[i];
                Vector3 newPos = Vector3.Lerp(startPos, maskPickButtonPositions[i], t);
                bs.transform.localPosition = newPos;
            }

            yield return true;
            curTime += Time.deltaTime;
        }

        for (int i = 0; i < maskPickButtons.Length; i++)
        {
            ButtonScript bs = maskPickButtons[i];
            bs.transform.localPosition = maskPickButtonPositions[i];
        }
        buttonsMoving = false;
    }

    void FastBang(Bangup bangup)
    {
        // We want FAST bangups now!
        creditsMeter.EndBangup();
        winMeter.EndBangup();
    }

    void ButtonPressed(ButtonScript bs)
    {
        if (allowPicks)
        {
            // The pressed button is matched by reference. Its index becomes the pick, and further
            // presses are ignored until picks are allowed again.
            for (int i = 0; i < pickButtons.Length; i++)
            {
                if (pickButtons[i] == bs)
                {
                    allowPicks = false;
                    pickButtonIndex = i;                    
                    break;
                }
            }
        }

        if (allowMaskPicks)
        {
            for (int i = 0; i < maskPickButtons.Length; i++)
            {
                if (maskPickButtons[i] == bs)
                {
                    allowMaskPicks = false;
                    // A mask pick is forwarded to the golden-mask machine by index.
                    maskFsm.SetMaskButtonPick(i);
                    maskPickButtonIndex = i;
                    break;
                }
            }
        }
    }

    void Update()
    {
        // The main machine steps first, then the mask machine, and then the shared timer counts
        // down.
        fsm.Update(this);
        maskFsm.Update();

        if (waitTime >= 0)
        {
            waitTime -= Time.deltaTime;
        }
    }

    float waitTime;

    public Camera GetCamera()
    {
        return camera3DScene;
    }

    public void StartMusic()
    {
    }

    public void StartFade(float time)
    {
    }

    InitState initState;

    public void InitBonus(int numLines, int betPerLine, int numScatters)
    {
        // Stores the scatter count less three: 5 scatters store 2.
        this.numScatters = numScatters - 3;
        this.betPerLine = betPerLine;        
        fsm.SetCurrentState(initState);
    }

    public void StartBonus(long numHands)
    {
        // Besides setting the start flag, this clears the totals and the round counter. numHands
        // is shown on the total-bet meter.
        start = true;        
        creditsWon = 0;
        playing = true;
        curPick = 0;
        totalBetMeter.SetCurrentCredits(numHands);
        creditsMeter.SetCurrentCredits(0);
        winMeter.SetCurrentCredits(0);
    }

    public bool BonusDone(out bool val)
    {
        // The out value is always false. Completion is reported only through the playing flag.
        val = false;
        return !playing;
    }

    public long SimGame(long initialCredits, long numLines, long betPerLine, int numScatters, bool ignore)
    {
        return 0;
    }

    public long GetCreditsWon()
    {
        return creditsWon;
    }

    public int GetMultiplierWon()
    {
        return mult;
    }


    RandomMgr.SWeightedList pickBonusWList_1;
    RandomMgr.SWeightedList pickBonusWList_1plus;
    RandomMgr.SWeightedList pickBonusGoldenMaskWList;

    public Dictionary<string, RandomMgr.SWeightedList> weightedListDict;

    RandomMgr.SWeightedList wheelBonusAllJaneList;
    RandomMgr.SWeightedList wheelBonusNormalList_1;
    RandomMgr.SWeightedList wheelBonusNormalList_1plus;
    RandomMgr.SWeightedList wheelBonusAllProgsList;
    RandomMgr.SWeightedList wheelHighValsWList;
    RandomMgr.SWeightedList wheelTarzanSaveJaneMultWList;

    RandomMgr.SWeightedList awardValsWList;

    /// <summary>
    /// One button's result for SetMaskReveals. creditAward is only non-zero for EPR_Award outcomes.
    /// </summary>
    public struct SMaskOutcome
    {
        public readonly EPickResult ePickResult;
        public readonly bool picked;
        public readonly int creditAward;

        public SMaskOutcome(EPickResult epr, bool picked,int creditAward)
        {
            this.ePickResult = epr;
            this.picked = picked;
            this.creditAward = creditAward;
        }
    };


    public void SetMath(RandomMgr.SWeightedList[][] rowValues, RandomMgr.SWeightedList[] rowPoops, Dictionary<string, RandomMgr.SWeightedList> weightedDictList)
    {
        // Each list is read by key, so a missing key throws KeyNotFoundException from the
        // dictionary indexer.
        weightedListDict = weightedDictList;

        pickBonusWList_1 = weightedDictList["PICK_BONUS_RESULT_EVENT_1"];
        pickBonusWList_1plus = weightedDictList["PICK_BONUS_RESULT_EVENT_1PLUS"];
        pickBonusGoldenMaskWList = weightedDictList["PICK_BONUS_RESULT_GOLDEN_MASK"];
        // Appends the award, free-spin and wheel modifier lists in that order to the list
        // GoldenMask was or will be given.
        maskModifierWListList.Add(weightedListDict["PICK_BONUS_GOLDEN_MASK_MODIFIER_AWARD"]);
        maskModifierWListList.Add(weightedListDict["PICK_BONUS_GOLDEN_MASK_MODIFIER_FS"]);
        maskModifierWListList.Add(weightedListDict["PICK_BONUS_GOLDEN_MASK_MODIFIER_WHEEL"]);

        wheelBonusAllJaneList = weightedListDict["WHEEL_BONUS_ALL_KEG_VALS"];
        wheelBonusNormalList_1 = weightedListDict["WHEEL_BONUS_NORMAL_VALS_1"];
        wheelBonusNormalList_1plus = weightedListDict["WHEEL_BONUS_NORMAL_VALS_1PLUS"];
        wheelBonusAllProgsList = weightedListDict["WHEEL_BONUS_ALL_PROGS_VALS"];
        wheelHighValsWList = weightedListDict["WHEEL_BONUS_ALL_HIGH_VALS"];
        wheelTarzanSaveJaneMultWList = weightedDictList["WHEEL_BONUS_GIRL_SAVE_KEG_MULT_VALS"];
        awardValsWList = weightedListDict["PICK_BONUS_AWARD_RESULT"];

        // Forwards the six wheel lists so the wheel draws from the same math.
        jungleWheelSpin.SetMath(wheelBonusAllJaneList,
            wheelBonusNormalList_1,
            wheelBonusNormalList_1plus,
            wheelBonusAllProgsList,
            wheelHighValsWList,
            wheelTarzanSaveJaneMultWList);
    }

    public void SetAutoplay(bool auto)
    {
        // Read when a wheel or free-spin sub-bonus starts, so a change affects the next sub-bonus,
        // not one already running.
        autoPlay = auto;
    }
}
