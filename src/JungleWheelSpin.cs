/*
 * Runs a wheel-spin bonus as a Unity component: it builds slice visuals for each line bet from 1
 * to 5 and each wheel configuration, then spins a WheelSimpleFSM to weighted random stops and sums
 * the credits. Awake fills the award and prefab maps. The weighted lists from SetMath or
 * SetWeightedListDict must be in place when Start copies them into each SWheel, and
 * SetConfiguration must choose the active SWheel before StartBonus reads it. StartBonus launches
 * FreeSpinRoutine, which spins until a Fail or Tarzan slice or the spin count runs out, then shows
 * the award and sets done. Sim repeats the same draw loop without visuals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JungleWheelSpin : MonoBehaviour, IMathClient
{
	/// <summary>
	/// Slice kinds a wheel position can hold. EWS_Fail starts at 0 and the rest count up from it.
	/// Landing on EWS_Fail or EWS_Tarzan ends a bonus in both FreeSpinRoutine and Sim.
	/// </summary>
	public enum EWheelSlice
	{
		EWS_Invalid = -1,
		EWS_Fail = 0,

		EWS_Credit,
		EWS_CreditA,
		EWS_CreditB,
		EWS_Cover,
		
		EWS_Tarzan,
		EWS_Dorothy,
		EWS_Lion,
		EWS_Tinman,
		EWS_Scarecrow,
		EWS_Oz,
		EWS_Witch,
		EWS_Prog_Nice,
		EWS_Prog_Great,
		EWS_Prog_Super,

        EWS_FS_Trigger,
        EWS_FS_Num_Spins,

        EWS_BeerBonus,
        EWS_CreditC
	};

	public WheelSimpleFSM wheel;
	public CustomFont creditAwardFont;
	public CustomFont tzSaveJaneFont;
	public Animation wheelSpinSign;

	public SoundMgr soundMgr;
	public Material sliceBlinkMaterial;
    public GameObject backDropGO;
	public Bangup winMeter;
	public Bangup multMeter;

    // these are used to place a credit over a slice
    public float creditAwardYOffset = 2.2f;
    public float specialAwardYOffset = 2.725f;

    /// <summary>
    /// Set false by StartBonus and true near the end of FreeSpinRoutine, after the award text is
    /// hidden; BonusDone reports it.
    /// </summary>
    private bool                done = true;

	// Slices
	public GameObject creditSlice;
	public GameObject creditSliceA;
	public GameObject creditSliceB;
    public GameObject creditSliceC;
	public GameObject dorothySlice;
	public GameObject tinmanSlice;
	public GameObject scarecrowSlice;
	public GameObject lionSlice;
	public GameObject ozSlice;
	public GameObject witchSlice;
	public GameObject beerGirlSlice;
	
	// Credit Pickups
	public GameObject creditsWonGO;
	public GameObject multiplierWonGO;
    public GameObject numCreditsWonGO;
	public GameObject creditsString;
	public GameObject wonString;
    public GameObject creditTallyTxt; // "CREDITS"
	
	/// <summary>
	/// Maps a slice kind to the prefab ConfigureWheel instantiates for it; several kinds share
	/// creditSlice or ozSlice.
	/// </summary>
	public Dictionary<EWheelSlice, GameObject> ewsToPrefab = new Dictionary<EWheelSlice, GameObject>();

    /// <summary>
    /// Base credits per slice kind, multiplied by the line bet both when a slice is drawn and when
    /// its label is built.
    /// </summary>
    private Dictionary<EWheelSlice, int> sliceToCreditAward = new Dictionary<EWheelSlice, int>();
    private Dictionary<string, RandomMgr.SWeightedList> mathDict;

    #region wheel config
    
    public EWheelSlice[] wheelConfiguration_normal;

    // free spin config
    public EWheelSlice[]    wheelConfiguration_free_spin;

    private List<EWheelSlice> wheelConfigurationList = new List<EWheelSlice>();

    // LineBet to wheel config variations
    private Dictionary<int, Dictionary<EWheelConfiguration, SWheel>> lineBetToWheelConfigDict
                             = new Dictionary<int, Dictionary<EWheelConfiguration, SWheel>>();
    #endregion

    // whether is state machine is ready to be used.
    private bool start = false;


    /// <summary>
    /// -1 means no limit; otherwise FreeSpinRoutine counts it down once per spin.
    /// </summary>
    private long                        numSpins = 0;
    private int                         lineBet = 0;

    /// <summary>
    /// Scales only the reported total (GetCreditsWon and the award text), not the per-spin awards
    /// added to creditsAwarded.
    /// </summary>
    private long                        betMultiplier = 1;

    public bool                         autoPlay = false;

    public long                         creditsAwarded = 0;
    public int                          multiplierAwarded = 1;
    public long                         totalCredits = 0;

    private EWheelSlice                 lastSliceStopped = EWheelSlice.EWS_Invalid;
    private int                         lastSliceValue = 0;

    private RandomMgr           rng;
    private SWheel              wheelConfig;
    private EWheelConfiguration curWheelType;

    // new math stuff
    RandomMgr.SWeightedList wheelNormalWList_1;
    RandomMgr.SWeightedList wheelNormalWList_1plus;
    RandomMgr.SWeightedList wheelAllJaneWList;
    RandomMgr.SWeightedList wheelAllProgsWList;
    RandomMgr.SWeightedList wheelHighValsWList;
    RandomMgr.SWeightedList wheelTarzanSaveJaneMultiplierWList;
    
    public Color    blinkColor = Color.green;
    private float   blinkAlpha = 0.0f;
    /// <summary>
    /// Handle to BlinkSliceRoutine, kept so FreeSpinRoutine can stop it at the end of the bonus.
    /// </summary>
    private Coroutine blinkRoutine;

   

    /// <summary>
    /// Example: creditsAwarded 400 with betMultiplier 3 gives 1200.
    /// </summary>
    public long GetCreditsWon()
    {
        return creditsAwarded * betMultiplier;
    }

    public int GetMultiplierWon()
    {
        return multiplierAwarded;
    }

    public int GetSliceValue()
    {
        return lastSliceValue;
    }

    public EWheelSlice GetSliceEnum()
    {
        return lastSliceStopped;
    }

    /// <summary>
    /// Only stores references. Start reads wheelNormalWList_1 and wheelNormalWList_1plus when it
    /// builds the wheels, so this must run before Start for those lists to reach any SWheel.
    /// </summary>
    public void SetMath(RandomMgr.SWeightedList allJane, RandomMgr.SWeightedList normal1, 
                        RandomMgr.SWeightedList normal1plus,
                        RandomMgr.SWeightedList allProgs, RandomMgr.SWeightedList hiVals,
                        RandomMgr.SWeightedList tarzanSaveJane)
    {
        wheelNormalWList_1 = normal1;
        wheelNormalWList_1plus = normal1plus;
        wheelAllJaneWList = allJane;
        wheelAllProgsWList = allProgs;
        wheelHighValsWList = hiVals;
        wheelTarzanSaveJaneMultiplierWList = tarzanSaveJane;
    }

	/// <summary>
	/// Runs before Start, so the award and prefab maps exist when Start builds the wheels. The
	/// ShowAwardText(false) call clears any numbers under the award holders and hides the credit
	/// labels.
	/// </summary>
	private void Awake()
	{
		this.backDropGO.SetActive(false);
		this.ShowAwardText(false, 0, 1);

        
		// initialize our 'wildcard' random number generator
		this.rng = RandomMgr.FindMgr();
		if(null == this.soundMgr)
		{
			this.soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		}

        // initialize our wheel configuration
        this.InitWheelSlices();
	}

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so this and InitWheelSlices can run only once per
    /// instance; Awake is their only caller. The progressive slice kinds get no entry here.
    /// </summary>
    private void SetSliceCreditAwards()
    {
        this.sliceToCreditAward.Add(EWheelSlice.EWS_Credit,         50);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_CreditA,        50);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_CreditB,      2000);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_CreditC,       500);

        this.sliceToCreditAward.Add(EWheelSlice.EWS_Witch, 5);

        this.sliceToCreditAward.Add(EWheelSlice.EWS_Oz, 1000);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_Dorothy, 400);
        
        this.sliceToCreditAward.Add(EWheelSlice.EWS_Lion, 200);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_Tinman, 200);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_Scarecrow, 200);

        this.sliceToCreditAward.Add(EWheelSlice.EWS_Fail, 0);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_Tarzan, 0);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_FS_Trigger, 0);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_FS_Num_Spins, 5);
        this.sliceToCreditAward.Add(EWheelSlice.EWS_BeerBonus, 0);
    }

    /// <summary>
    /// ConfigureWheel indexes this map directly, so a kind with no entry here, such as the
    /// progressive ones, cannot appear in a configuration array.
    /// </summary>
    private void InitWheelSlices()
    {
        this.SetSliceCreditAwards();

        // create our map from EWS to prefab
        this.ewsToPrefab.Add(EWheelSlice.EWS_Dorothy, this.dorothySlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Tarzan, this.creditSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Fail, this.creditSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Credit, this.creditSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_CreditA, this.creditSliceA);
        this.ewsToPrefab.Add(EWheelSlice.EWS_CreditB, this.creditSliceB);
        this.ewsToPrefab.Add(EWheelSlice.EWS_CreditC, this.creditSliceC);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Cover, this.creditSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Lion, this.lionSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Tinman, this.tinmanSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Scarecrow, this.scarecrowSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Oz, this.ozSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_Witch, this.witchSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_FS_Trigger, this.ozSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_FS_Num_Spins, this.creditSlice);
        this.ewsToPrefab.Add(EWheelSlice.EWS_BeerBonus, this.beerGirlSlice);
    }    

    /// <summary>
    /// Removes only the first child, detaching it before passing it to tzSaveJaneFont.DeleteNum, so
    /// each holder should carry at most one number object.
    /// </summary>
    private void DeleteExistingFontString(GameObject    go)
    {
        if (0 < go.transform.childCount)
        {
            GameObject goa = go.transform.GetChild(0).gameObject;
            goa.transform.parent = null;
            this.tzSaveJaneFont.DeleteNum(goa);
        }
    }

    /// <summary>
    /// Old numbers are cleared first so repeated calls don't stack them. New numbers are built only
    /// when show is true and the product is positive: creditsWon 250 with mult 2 shows 250, 2 and
    /// 500. The credit labels additionally need creditsWon above 0.
    /// </summary>
    private void ShowAwardText(bool show, long creditsWon = 0, long mult = 1)
    {
		this.DeleteExistingFontString(this.creditsWonGO);
		this.DeleteExistingFontString(this.multiplierWonGO);
        this.DeleteExistingFontString(this.numCreditsWonGO);

        long totalWin = creditsWon * mult;
        
        if(totalWin > 0 && show)
        {
            GameObject cWonGO = this.tzSaveJaneFont.CreateNum(creditsWon, false, 0.35f, CustomFont.EFontAlign.efa_center);
            cWonGO.transform.parent = this.creditsWonGO.transform;
            cWonGO.transform.localPosition = Vector3.zero;

            GameObject multGO = this.tzSaveJaneFont.CreateNum(mult, false, 0.35f, CustomFont.EFontAlign.efa_center);
            multGO.transform.parent = this.multiplierWonGO.transform;
            multGO.transform.localPosition = Vector3.zero;
        
            GameObject totalCredWonGO = this.tzSaveJaneFont.CreateNum(totalWin, false, 0.5f, CustomFont.EFontAlign.efa_center);
            totalCredWonGO.transform.parent = this.numCreditsWonGO.transform;
            totalCredWonGO.transform.localPosition = Vector3.zero;
        }

        this.numCreditsWonGO.SetActive(show);

        if(0 >= creditsWon) show = false;
        this.creditsString.SetActive(show);
        this.creditTallyTxt.SetActive(show);
    }

	/// <summary>
	/// Builds ten wheel roots, one per line bet 1 to 5 for each of the two configurations, all
	/// inactive until SetConfiguration turns one on. Each SWheel keeps whatever weighted lists are
	/// held at this moment, using normal1 for the first spin and normal1plus for later ones.
	/// </summary>
	private void Start()
    {
        // OK, configure all wheel variations (so we can know the resulting slice weights
		this.wheel.SetWheelStopCB(new WheelSimpleFSM.WheelStopDelegate(this.WheelStopHandler));

        for (int i = 1; i <= 5; ++i)
        {
            Dictionary<EWheelConfiguration, SWheel> ewcDict = new Dictionary<EWheelConfiguration, SWheel>();

            ewcDict.Add(EWheelConfiguration.EWC_normal, new SWheel(this.ConfigureWheel(this.wheelConfiguration_normal, this.sliceToCreditAward, i),
                this.wheelConfiguration_normal, this.sliceToCreditAward, EWheelConfiguration.EWC_normal, this.wheelNormalWList_1, this.wheelNormalWList_1plus));
            ewcDict.Add(EWheelConfiguration.EWC_free_spin, new SWheel(this.ConfigureWheel(this.wheelConfiguration_free_spin, this.sliceToCreditAward, i),
                this.wheelConfiguration_free_spin, this.sliceToCreditAward, EWheelConfiguration.EWC_free_spin, this.wheelNormalWList_1, this.wheelNormalWList_1plus));

            this.lineBetToWheelConfigDict.Add(i, ewcDict);
        }

        this.wheel.wheelSpinSign = this.wheelSpinSign;

        this.HideCharacters();
	}

    /// <summary>
    /// Creates an inactive "Center" object under wheelAwardCenter holding one instantiated slice
    /// per wheel position. wheelConf must have at least wheel.wheelSyms.Length entries, and each
    /// kind in it needs a prefab in ewsToPrefab and, if it gets a label, an award in wheelAwards.
    /// </summary>
    private GameObject ConfigureWheel(EWheelSlice[] wheelConf, Dictionary<EWheelSlice, int> wheelAwards, int lineBet)
    {
        GameObject ourCenter = new GameObject("Center");
		ourCenter.transform.parent = this.wheel.wheelAwardCenter;
		ourCenter.transform.localPosition = Vector3.zero;
		ourCenter.transform.localScale = Vector3.one;
		ourCenter.transform.localRotation = Quaternion.identity;

        // Slices are spaced evenly: with 12 positions, rotStep is 30 and slice i is turned -30·i
        // degrees about z.
        float rotStep = 360.0f / (float)this.wheel.wheelSyms.Length;
        float curRot = 0.0f;

        for (int i = 0; i < this.wheel.wheelSyms.Length; ++i)
        {
            EWheelSlice ews = wheelConf[i];


            GameObject slice = (GameObject)GameObject.Instantiate(this.ewsToPrefab[ews]);
            slice.GetComponent<Renderer>().enabled = true;
            slice.transform.parent = ourCenter.transform;
            slice.transform.localPosition = Vector3.zero;
            slice.transform.localRotation = Quaternion.identity;
            slice.transform.localScale = Vector3.one;
            slice.transform.Rotate(0.0f, 0.0f, -curRot);

            bool createText = false;

            bool isCreditAward = false;
            bool isCreditAwardMult = false;

            // Only the listed kinds get a value label. Credit and CreditA labels sit at
            // creditAwardYOffset and are left-aligned; the others sit at specialAwardYOffset and
            // are centred.
            switch (ews)
            {
                case EWheelSlice.EWS_Credit:
                case EWheelSlice.EWS_CreditA:
                    createText = true;

                    // credit awards get larger display
                    isCreditAward = true;
                    break;

                // crdit slices
                case EWheelSlice.EWS_CreditB:
                case EWheelSlice.EWS_Dorothy:
                case EWheelSlice.EWS_Lion:
                case EWheelSlice.EWS_Tinman:
                case EWheelSlice.EWS_Scarecrow:
                case EWheelSlice.EWS_Oz:
                case EWheelSlice.EWS_Witch:
                case EWheelSlice.EWS_CreditC:
                    createText = true;
                    break;


                // progressive slices
                case EWheelSlice.EWS_Prog_Nice:
                case EWheelSlice.EWS_Prog_Great:
                case EWheelSlice.EWS_Prog_Super:
                    createText = true;
                    break;
                
                default:
                    break;
            }

            if (createText)
            {
                int awardValue = wheelAwards[ews];
			    float yOffset = isCreditAward ? this.creditAwardYOffset : this.specialAwardYOffset;
			    CustomFont.EFontAlign fa = isCreditAward ? CustomFont.EFontAlign.efa_left : CustomFont.EFontAlign.efa_center;
			
			    GameObject parentGO = new GameObject();
			    parentGO.transform.parent = slice.transform;
			    parentGO.transform.localScale = Vector3.one;
			    parentGO.transform.localRotation = Quaternion.identity;
			    parentGO.transform.localPosition = new Vector3(0.0f, yOffset, -0.1f);
			
                // Labels show the award for this wheel's line bet: EWS_Oz (1000) on the line bet 3
                // wheel reads 3000.
                int val = awardValue * lineBet;
                string valueString = isCreditAwardMult ? awardValue.ToString() + "X" : (val).ToString();
                GameObject creditAwardGO = this.creditAwardFont.CreateString(valueString, 0.0035f, fa);
			    creditAwardGO.transform.parent = parentGO.transform;
			    creditAwardGO.transform.localRotation = Quaternion.identity;
			    creditAwardGO.transform.localPosition = Vector3.zero;
			    creditAwardGO.transform.localScale = Vector3.one;
            }
            
            curRot += rotStep;
        }

        // keep off screen
        ourCenter.SetActive(false);

        return ourCenter;
    }

	public bool BonusDone()
	{
		return this.done;
	}
	
	private void ResetCharAnims()
	{
	}
	
	private void SwingCharAnims()
	{
	}
	
	private void TarzanJaneSwingBackAnim()
	{
	}
	
	private void HideCharacters()
	{
	}

	/// <summary>
	/// Clears the per-bonus results. StartBonus calls it after InitBonus and then writes
	/// startingCredits back into creditsAwarded.
	/// </summary>
	private void Init()
    {
        this.multiplierAwarded = 1;
        this.creditsAwarded = 0;
        this.totalCredits = 0;
		
		this.lastSliceStopped = EWheelSlice.EWS_Invalid;
		this.lastSliceValue = 0;
    }

    /// <summary>
    /// Both meter helpers skip a null meter, so either Bangup may be left unassigned.
    /// </summary>
    private void WinMeterSetCurrentCredits(int numC, bool current = true)
    {
        if (null != this.winMeter)
        {
            if (current)
            {
                this.winMeter.SetCurrentCredits(numC);
            }
            else
            {
                this.winMeter.SetDesiredCredits(numC);
            }
        }
    }

    private void MultMeterSetCurrentCredits(int numC, bool current = true)
    {
        if (null != this.multMeter)
        {
            if (current)
            {
                this.multMeter.SetCurrentCredits(numC);
            }
            else
            {
                this.multMeter.SetDesiredCredits(numC);
            }
        }
    }

    /// <summary>
    /// Resets the blink material to transparent white, zeroes the win meter and sets the multiplier
    /// meter to 1. A positive startingCredits is then counted up through AddToWinMeter at its
    /// capped rate.
    /// </summary>
    public void InitBonus(long startingCredits)
    {
        this.ResetBlinkSlice(Color.white);
        this.WinMeterSetCurrentCredits(0);
		if (startingCredits > 0)
		{
			this.AddToWinMeter(startingCredits, 2.0f, 500);
		}
		this.MultMeterSetCurrentCredits(1);
    }
		
	//////////////////////////////////////////////////////////////////////////
	public void StartBonus(long startingCredits, long numSpins = -1, long betMultiplier = 1)
	{
        // numSpins -1 means no limit, so only a Fail or Tarzan slice ends the bonus.
        // SetConfiguration must already have chosen wheelConfig, because FreeSpinRoutine reads it.
        this.betMultiplier = betMultiplier;
        this.InitBonus(startingCredits);
		
		this.start = true;
		this.done = false;
		this.numSpins = numSpins;

		this.Init();
		this.creditsAwarded = startingCredits;
		
		this.wheel.AllowWheelToReset(false);
		
		StartCoroutine(FreeSpinRoutine());
	}
	
	/// <summary>
	/// Deactivates every built wheel root, then activates the one for the chosen configuration and
	/// makes it the wheelConfig used by FreeSpinRoutine. Must run after Start, which fills the
	/// dictionary.
	/// </summary>
	public void SetConfiguration(EWheelConfiguration ewc, int betPerLine)
	{
        this.lineBet = betPerLine;

		lineBet = 1;

        // deactivate all wheels
        foreach (KeyValuePair<int, Dictionary<EWheelConfiguration, SWheel>> lineWheelPair in this.lineBetToWheelConfigDict)
        {
            foreach (KeyValuePair<EWheelConfiguration, SWheel> curWheel in lineWheelPair.Value)
            {
                curWheel.Value.wheelRootGO.SetActive(false);
            }
			                
        }

        this.wheelConfig = this.lineBetToWheelConfigDict[this.lineBet][ewc];
        this.wheelConfig.wheelRootGO.SetActive(true);
        this.curWheelType = ewc;

        if (EWheelConfiguration.EWC_normal == ewc)
        {
            this.ResetCharAnims();
        }
	}
	
	/// <summary>
	/// The meter rate is capped at maxCreditsInTime / timeToBang credits per second. With the
	/// defaults, an award of 2000 runs at 250 per second (8 s), while 300 runs at 150 per second
	/// and takes 2 s.
	/// </summary>
	private void AddToWinMeter(long awardValue, float timeToBang = 2.0f, int maxCreditsInTime = 500)
	{
		// want to full credits until some max value is reached
		float maxCredPerSec = (float)maxCreditsInTime / timeToBang;
		float creditPerSec = (float)awardValue / timeToBang;
		float cps = Mathf.Min(maxCredPerSec, creditPerSec);
		
		if (this.winMeter)
		{
			this.winMeter.creditsPerSeconds = cps;
			this.winMeter.SetDesiredCredits(awardValue);
		}
	}


    private EWheelSlice wheelSliceLastStopped = EWheelSlice.EWS_Invalid;

    public EWheelSlice WheelSliceLastStopped
    {
        get { return this.wheelSliceLastStopped; }
    }

    // note: you should call this AFTER having called SetConfigs or StartBonus so that the congiguration
    // distribution doesn't get messed up.
    public int Sim(EWheelConfiguration wheelConf, int startingCredits, int nSpins, int betPerLine)
    {
        // Overwrites lineBet and wheelConfig, which FreeSpinRoutine also reads, without switching
        // the visible wheel. The result is startingCredits plus each positive award times lineBet.
        this.lineBet = betPerLine;
        int credits = startingCredits;
        int spinsCounter = 0;
        int cs = 0;
        int credMult = 1;
        EWheelSlice es = EWheelSlice.EWS_Invalid;
        bool endSpins = false;

        // Only line bets 1 to 5 were built in Start, so any other betPerLine makes this lookup
        // throw KeyNotFoundException.
        this.wheelConfig = this.lineBetToWheelConfigDict[this.lineBet][wheelConf];
        this.wheelSliceLastStopped = EWheelSlice.EWS_Invalid;

        // The do-while always draws at least once. The first draw uses weightedList and later ones
        // use weightedListAfterFirstSpin; the drawn index picks the slice from wheelSlices.
        do
        {
            cs = this.rng.ValueFromWeighted((spinsCounter == 0) ?
                                                this.wheelConfig.weightedList :
                                                this.wheelConfig.weightedListAfterFirstSpin);

            EWheelSlice ews = this.wheelConfig.wheelSlices[cs];

            this.wheelSliceLastStopped = ews;
            int wheelAward = this.wheelConfig.wheelAwardDict[ews] * lineBet;

            es = this.wheelConfig.wheelSlices[cs];

            if (0 < wheelAward)
            {
                credits += wheelAward;
            }
            
            // asked for limited number of spins?
            endSpins = false;
            // -1 means unlimited. Otherwise nSpins 3 stops after three draws (counting 2, 1, 0). A
            // value of 0 or less still allows one draw, because the decrement happens after it.
            if (-1 != nSpins)
            {
                nSpins--;
                endSpins = nSpins <= 0;
            }

            spinsCounter++;
        }
        while (!endSpins && ((EWheelSlice.EWS_Fail != es) && (EWheelSlice.EWS_Tarzan != es)));

        credits *= credMult;

        return credits;
    }

	private int GetTarzanSaveJaneMultiplier()
	{
		return 1;
	}

	private void ShowTarzanMultiplier(int mult)
	{
    }
    
	private void DeleteTarzanMultiplier()
	{
	}


    // blink the credit slice
    private void ResetBlinkSlice(Color col, float alph = 0.0f)
    {
        // The alpha argument replaces the colour's own alpha, so ResetBlinkSlice(Color.white)
        // makes the slice highlight fully transparent.
        col.a = alph;
        this.sliceBlinkMaterial.SetColor("_color", col);
    }

    /// <summary>
    /// Callback registered on the wheel in Start. Raising blinkAlpha restarts the fade in
    /// BlinkSliceRoutine: 0.9 for a final stop, 0.6 otherwise.
    /// </summary>
    private void WheelStopHandler(bool finalStop)
    {
        this.blinkAlpha = (finalStop) ? 0.9f : 0.6f;
    }
    
    /// <summary>
    /// Fades blinkAlpha toward 0 at 1/blinkTime per second, so 0.9 with the default 0.5 s fades out
    /// in 0.45 s. Once at 0, the inner loop yields frame by frame until WheelStopHandler raises the
    /// alpha again. It never ends by itself; FreeSpinRoutine stops it.
    /// </summary>
    private IEnumerator BlinkSliceRoutine(float blinkTime = 0.5f)
    {
        this.blinkAlpha = 0.0f;
        this.ResetBlinkSlice(this.blinkColor);

        while (true)
        {
            this.blinkAlpha -= Time.deltaTime / blinkTime;
            this.blinkAlpha = Mathf.Max(this.blinkAlpha, 0.0f);

            this.ResetBlinkSlice(this.blinkColor, this.blinkAlpha);

            do
            {
                yield return true;
            }
            while (this.blinkAlpha <= 0.0f);
        }
    }

	// wait for wheel to stop
    private IEnumerator FreeSpinRoutine()
    {
		// Coroutine started by StartBonus. It waits for the win meter to finish counting the
		// starting credits before the first spin.
		this.backDropGO.SetActive(true);
		
		this.backDropGO.GetComponent<Animation>().Play();

		
        this.blinkRoutine = StartCoroutine(BlinkSliceRoutine());
        
        int wheelIndex = -1;
        EWheelSlice stoppedSlice = EWheelSlice.EWS_Invalid;

        int debugIdx = 0;
		
		
		
		// wait for winmeter to bangup		
		if (this.winMeter != null)
		{
			while (!this.winMeter.bangUpDone)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

        yield return new WaitForSeconds(0.1f);
		
		this.soundMgr.PlaySound("WheelSpinMusic_1", true, 0.8f, 1.0f);
		
		int spinIdx = 0;
		bool endSpins = false;
        do
        {
			if (this.wheelSpinSign != null)
			{
				foreach (AnimationState animS in this.wheelSpinSign)
				{
					animS.wrapMode = WrapMode.Loop;
				}
				this.wheelSpinSign.Play();
			}
			
            // The same index picks the stop symbol from wheel.wheelSyms and the slice from
            // wheelSlices, so the two arrays must line up position by position.
            wheelIndex = (spinIdx == 0) ?
                            this.rng.ValueFromWeighted(this.wheelConfig.weightedList) :
                            this.rng.ValueFromWeighted(this.wheelConfig.weightedListAfterFirstSpin);

            WheelSimpleFSM.EWheelPosition stopSym = wheel.wheelSyms[wheelIndex];
            stoppedSlice = this.wheelConfig.wheelSlices[wheelIndex];

            EWheelSlice ews = this.wheelConfig.wheelSlices[wheelIndex];
            // The award is fixed before the spin, but it is added to creditsAwarded only after the
            // wheel reports it has stopped.
            int wheelAward = this.wheelConfig.wheelAwardDict[ews] * lineBet;

            this.lastSliceStopped = ews;
            this.lastSliceValue = wheelAward;

            wheel.SpinWheel(stopSym, false, this.autoPlay);

            // wait for wheel to stop
            while (!wheel.BonusDone())
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (wheelAward > 0)
            {
                creditsAwarded += wheelAward;
            }

            endSpins = false;
            // Consumes the numSpins field itself, so the count passed to StartBonus is spent by
            // the end of the bonus.
            if (-1 != this.numSpins)
            {
                this.numSpins--;
                endSpins = this.numSpins <= 0;
            }

            debugIdx++;
            spinIdx++;
        }
        while (!endSpins && ((EWheelSlice.EWS_Fail != stoppedSlice) && (EWheelSlice.EWS_Tarzan != stoppedSlice)));
		
		this.soundMgr.FadeStopSound("WheelSpinMusic_1", 0.5f);
		
		// wait for things to line up.
		yield return new WaitForSeconds(0.25f);

        // The total uses betMultiplier: 300 credits with multiplier 2 shows 300, 2 and 600. The 2
        // s pause happens only when something was won.
        this.ShowAwardText(true, this.creditsAwarded, this.betMultiplier);

        if (this.creditsAwarded > 0)
        {
            yield return new WaitForSeconds(2.0f);
        }

        yield return new WaitForSeconds(0.5f);

        // delete the credits slice awards
        this.ShowAwardText(false);

		this.backDropGO.SetActive(false);

        // done turns true before the meters stop and before the final 3 s wait. A caller polling
        // BonusDone can therefore move on while this routine is still finishing, and the blink
        // routine is stopped only after that wait.
        this.done = true;

		// cease bang ups
		if (this.winMeter != null)
		{
			this.winMeter.EndBangup();
		}
		if (this.multMeter != null)
		{
			this.multMeter.EndBangup();
		}

        yield return new WaitForSeconds(3.0f);

        this.HideCharacters();

        // make sure we don't blink
        if (this.blinkRoutine != null)
        {
            StopCoroutine(this.blinkRoutine);
            this.blinkRoutine = null;
        }
    }

    /// <summary>
    /// Builds a one-entry weighted list (value 0, weight 100) and passes it for every list except
    /// normal1, which comes from the "WHEEL_BONUS_NORMAL_VALS_1" entry; a missing key throws
    /// KeyNotFoundException. Because Start gives each SWheel normal1 for the first spin and
    /// normal1plus for later ones, spins after the first draw from this one-entry list. Must run
    /// before Start.
    /// </summary>
    public void SetWeightedListDict(Dictionary<string, RandomMgr.SWeightedList> d)
    {
        int[] syms = { 0 };

        RandomMgr.SWeightValue wv = new RandomMgr.SWeightValue(syms, 100);
        RandomMgr.SWeightedList swl = new RandomMgr.SWeightedList(new RandomMgr.SWeightValue[] { wv });

        this.mathDict = d;
        this.SetMath(swl, this.mathDict["WHEEL_BONUS_NORMAL_VALS_1"], swl, swl, swl, swl);
    }

	#region nested objects
		
    // wheel config objects
    public enum EWheelConfiguration
    {
        EWC_normal = 0,
        EWC_free_spin,
    };


    /// <summary>
    /// Value type: assigning it to wheelConfig copies the fields, but the arrays, dictionary and
    /// GameObject stay shared references.
    /// </summary>
    private struct SWheel
    {
        public GameObject wheelRootGO;

        public EWheelConfiguration wheelConfiguration;
        public RandomMgr.SWeightedList weightedList;
        public RandomMgr.SWeightedList weightedListAfterFirstSpin;
        public EWheelSlice[]        wheelSlices;
        public Dictionary<EWheelSlice, int> wheelAwardDict;

        public SWheel(GameObject root, EWheelSlice[] wheelSlices, Dictionary<EWheelSlice, int> wheelAwardDict, EWheelConfiguration ewc, 
                        RandomMgr.SWeightedList math, RandomMgr.SWeightedList mathAfterFirstSpin)
        {
            this.wheelRootGO = root;
            this.wheelSlices = wheelSlices;
            this.wheelAwardDict = wheelAwardDict;
            this.wheelConfiguration = ewc;
            this.weightedList = math;
            this.weightedListAfterFirstSpin = mathAfterFirstSpin;
        }
    }
	#endregion
}
