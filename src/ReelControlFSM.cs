using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The reel game shared by the base game and the free spins: the reels under this object, stops
/// drawn by weight from the strips ConfigMath hands over, a line and scatter pay table, wins paid
/// into this game's own bank, and runs of free spins started through IBonus.
/// </summary>
public class ReelControlFSM : MonoBehaviour
{
	private const string cRetriggerBonusName = "RetriggerBonus";
	// Seconds before the first spin of a run (the intro) and while a win is presented.
	private const float cStartWait = 2.0f;
	private const float cWinPresentWait = 1.5f;
	private const float cReelStartLag = 0.2f;

	// Strip names and their symbols; the first eleven also have line pays (3, 4 and 5 of a kind,
	// in line-bet multiples), BONUS only scatters.
	private static readonly string[] cSymbolNames = { "9", "10", "JACK", "QUEEN", "KING", "ACE", "PRETZEL", "BRAT", "KEG", "GIRL", "WILD", "BONUS" };
	private static readonly ESymbols[] cSymbols = { ESymbols.eSymL1, ESymbols.eSymL2, ESymbols.eSymL3, ESymbols.eSymM1,
		ESymbols.eSymM2, ESymbols.eSymM3, ESymbols.eSymH1, ESymbols.eSymH2, ESymbols.eSymH3, ESymbols.eSymH4,
		ESymbols.eSymWild, ESymbols.eSymBonus3 };
	private static readonly int[,] cLinePays = { { 2, 10, 50 }, { 2, 10, 50 }, { 5, 15, 75 }, { 5, 15, 75 }, { 5, 20, 100 },
		{ 5, 20, 100 }, { 10, 30, 150 }, { 10, 30, 150 }, { 15, 50, 200 }, { 20, 75, 300 }, { 25, 100, 500 } };

	// Waiting for a run of free spins; entered when a run ends.
	protected class IdleState : FSMState<ReelControlFSM>
	{
		public override void DoBeforeEntering(ReelControlFSM t)
		{
			t.touchToContinueText.SetActive(false);
			t.freeSpinsDone = true;
		}
	}

	// A pause: the intro before the first spin, a win presented after a spin.
	protected class WaitState : FSMState<ReelControlFSM>
	{
	}

	protected class ReadyState : FSMState<ReelControlFSM>
	{
		public override void DoBeforeEntering(ReelControlFSM t)
		{
			foreach (IReelGameObject rgo in t.rgoList)
			{
				rgo.DonePresentingResults();
			}
		}
	}

	protected class SpinningState : FSMState<ReelControlFSM>
	{
		public override void DoBeforeEntering(ReelControlFSM t)
		{
			t.SpinReels();
		}

		public override void DoBeforeLeaving(ReelControlFSM t)
		{
			t.EvaluateSpin();
		}
	}

	// No spins left: touch to continue.
	protected class ContinueState : FSMState<ReelControlFSM>
	{
		public override void DoBeforeEntering(ReelControlFSM t)
		{
			t.touchToContinueText.SetActive(true);
			if (t.soundFadeAtEnd)
			{
				t.StartFade(1.0f);
			}
		}
	}

	public ConfigMath.SSymbolNameWeights[][] reelDefsArr;
	public Dictionary<string, RandomMgr.SWeightedList> weightedListDict;
	public AudioClip[] spinSounds = new AudioClip[0];
	public SoundMgr soundMgr;
	public Camera baseCam;
	public Camera bgCam;
	public Banking bank;
	public CustomFont freeSpinDisplay;
	public GameObject touchToContinueText;
	public bool automaticPlay;
	public int numLines = 5;
	public int betPerLine = 1;

	public float sleepWait;
	public int numFreeSpins;
	public ReelEvaluator evr;
	public List<IReelGameObject> rgoList;

	protected FSMSystem<ReelControlFSM> fsm;
	protected RandomMgr rng;
	protected bool soundFadeAtEnd = true;
	protected int SpecialMultiplier { get; set; }
	protected ScatterPayWin[] scatterPayWins;

	protected Dictionary<string, ESymbols> nameToSymbol;
	protected List<Pays> payDefs;
	protected List<ScatterPay> scatterPays;
	// One reel index per reel for each pay line.
	protected int[][] payLines;

	private RandomMgr.SWeightedList[] stopLists;
	private int[] stops;
	private long spinWin;
	private long creditsWon;
	private bool freeSpinsDone;
	private GameObject freeSpinNum;

	public virtual void Awake()
	{
		if (rng == null)
			rng = RandomMgr.FindMgr();
		SpecialMultiplier = 1;
		InitNameToSymbolMap();
		InitPayDefs();

		// Each reel shows its strip, and its stop is drawn by the weights of its own column.
		rgoList = new List<IReelGameObject>(GetComponentsInChildren<IReelGameObject>());
		stopLists = new RandomMgr.SWeightedList[rgoList.Count];
		for (int r = 0; r < rgoList.Count; r++)
		{
			string[] names = new string[reelDefsArr[r].Length];
			RandomMgr.SWeightValue[] weights = new RandomMgr.SWeightValue[names.Length];
			for (int pos = 0; pos < names.Length; pos++)
			{
				names[pos] = reelDefsArr[r][pos].symName;
				weights[pos] = new RandomMgr.SWeightValue(new int[] { pos }, reelDefsArr[r][pos].weights[r]);
			}
			rgoList[r].SpriteArray = names;
			stopLists[r] = new RandomMgr.SWeightedList(weights);
		}
	}

	public virtual void Start()
	{
		InitFSM();
	}

	public virtual void Update()
	{
		fsm.Update(this);
	}

	public virtual void InitFSM()
	{
		fsm = new FSMSystem<ReelControlFSM>();
		IdleState idleState = new IdleState();
		WaitState waitState = new WaitState();
		ReadyState readyState = new ReadyState();
		SpinningState spinningState = new SpinningState();
		ContinueState continueState = new ContinueState();
		fsm.AddState(idleState);
		fsm.AddState(waitState);
		fsm.AddState(readyState);
		fsm.AddState(spinningState);
		fsm.AddState(continueState);

		idleState.AddTransition(StartSpinsTransition, waitState);
		waitState.AddTransition(TimerWaitTransition, readyState);
		readyState.AddTransition(NoSpinsLeftTransition, continueState);
		readyState.AddTransition(SpinTransition, spinningState);
		spinningState.AddTransition(ReelsDoneTransition, waitState);
		continueState.AddTransition(ContinueTransition, idleState);
	}

	protected virtual void InitNameToSymbolMap()
	{
		nameToSymbol = new Dictionary<string, ESymbols>();
		for (int i = 0; i < cSymbolNames.Length; i++)
		{
			nameToSymbol[cSymbolNames[i]] = cSymbols[i];
		}
	}

	protected virtual void InitPayDefs()
	{
		payDefs = new List<Pays>();
		for (int s = 0; s < cLinePays.GetLength(0); s++)
		{
			for (int n = 3; n <= 5; n++)
			{
				ESymbols[] match = new ESymbols[5];
				for (int r = 0; r < 5; r++)
				{
					match[r] = r < n ? cSymbols[s] : ESymbols.eMatchAny;
				}
				payDefs.Add(new Pays(cLinePays[s, n - 3], match));
			}
		}
		payLines = new int[][] { new int[] { 0, 0, 0, 0, 0 }, new int[] { -1, -1, -1, -1, -1 }, new int[] { 1, 1, 1, 1, 1 },
			new int[] { -1, 0, 1, 0, -1 }, new int[] { 1, 0, -1, 0, 1 } };
		// Three or more BONUS, one of them on the last reel, retrigger the free spins and pay twice the total bet.
		scatterPays = new List<ScatterPay>();
		scatterPays.Add(new ScatterPay(ESymbols.eSymBonus3, ESymbols.eSymBonus3, 3, 5, 2, cRetriggerBonusName));
	}

	protected virtual void PlayRandomSpinSound()
	{
		if (spinSounds.Length > 0)
		{
			soundMgr.PlayClip(spinSounds[rng.GetRange(0, spinSounds.Length)]);
		}
	}

	#region Transitions
	protected bool StartSpinsTransition()
	{
		return numFreeSpins > 0;
	}

	protected bool NoSpinsLeftTransition()
	{
		return numFreeSpins <= 0;
	}

	protected bool ContinueTransition()
	{
		return automaticPlay || Input.GetMouseButtonDown(0);
	}

	protected bool SpinTransition()
	{
		return numFreeSpins > 0 && ContinueTransition();
	}

	protected bool ReelsDoneTransition()
	{
		foreach (IReelGameObject rgo in rgoList)
		{
			if (!rgo.DoneSpinning())
				return false;
		}
		return true;
	}

	protected bool TimerWaitTransition()
	{
		sleepWait -= Time.deltaTime;
		return sleepWait <= 0;
	}

	protected bool CreditWinTransition()
	{
		return spinWin > 0;
	}
	#endregion

	private int[] DrawStops()
	{
		int[] drawn = new int[stopLists.Length];
		for (int r = 0; r < drawn.Length; r++)
		{
			drawn[r] = rng.ValueFromWeighted(stopLists[r]);
		}
		return drawn;
	}

	private void SpinReels()
	{
		numFreeSpins--;
		UpdateFreeSpinDisplay();
		PlayRandomSpinSound();
		stops = DrawStops();
		for (int r = 0; r < rgoList.Count; r++)
		{
			rgoList[r].Spin(stops[r], r * cReelStartLag, 1.0f, false);
		}
	}

	/// <summary>
	/// Evaluates the window that the strips show at these stops (reel index i shows strip position
	/// stop + i) into evr and scatterPayWins, and returns the win times SpecialMultiplier.
	/// </summary>
	private long Evaluate(int[] stopsAt, int lines, long lineBet)
	{
		ESymbols[][] window = new ESymbols[stopsAt.Length][];
		for (int r = 0; r < window.Length; r++)
		{
			int len = reelDefsArr[r].Length;
			window[r] = new ESymbols[3];
			for (int i = -1; i <= 1; i++)
			{
				window[r][i + 1] = nameToSymbol[reelDefsArr[r][((stopsAt[r] + i) % len + len) % len].symName];
			}
		}
		evr = new ReelEvaluator(window);
		LinePayWin[] linePayWins = evr.EvaluateLines(payLines, lines, payDefs, lineBet);
		scatterPayWins = evr.EvaluateScatters(scatterPays, lineBet * lines);

		long win = 0;
		foreach (LinePayWin lw in linePayWins)
		{
			win += lw.Pay.Pay * lw.LineBet;
		}
		foreach (ScatterPayWin sw in scatterPayWins)
		{
			win += sw.ScatterPay.Pay * sw.LineBet;
		}
		return win * SpecialMultiplier;
	}

	private void EvaluateSpin()
	{
		spinWin = Evaluate(stops, numLines, betPerLine);
		creditsWon += spinWin;
		bank.AddCredits(spinWin);
		sleepWait = spinWin > 0 ? cWinPresentWait : 0;
	}

	protected void StartFreeSpins(int numSpins)
	{
		numFreeSpins = numSpins;
		creditsWon = 0;
		freeSpinsDone = false;
		sleepWait = cStartWait;
		bank.Clear();
		UpdateFreeSpinDisplay();
	}

	public void UpdateFreeSpinDisplay()
	{
		if (freeSpinNum)
		{
			freeSpinDisplay.DeleteNum(freeSpinNum);
		}
		freeSpinNum = freeSpinDisplay.CreateNum(numFreeSpins);
		freeSpinNum.transform.parent = freeSpinDisplay.transform;
		freeSpinNum.transform.localPosition = Vector3.zero;
	}

	public void UpdateCreditMeter()
	{
		if (bank.creditMeter)
		{
			bank.creditMeter.SetCurrentCredits(bank.CurrentCredits);
		}
	}

	#region IBonus
	public Camera GetCamera()
	{
		return baseCam;
	}

	public void StartMusic()
	{
		PlayRandomSpinSound();
	}

	public void StartFade(float time)
	{
		foreach (AudioClip clip in spinSounds)
		{
			soundMgr.FadeStopSound(clip.name, time);
		}
	}

	public void InitBonus(int numLines, int betPerLine, int numScatters)
	{
		this.numLines = numLines;
		this.betPerLine = betPerLine;
	}

	public virtual void StartBonus(long numHands)
	{
		StartFreeSpins((int)numHands);
	}

	public bool BonusDone(out bool win)
	{
		win = creditsWon > 0;
		return freeSpinsDone;
	}

	/// <summary>
	/// One spin drawn and evaluated without the reels: the credits after its win.
	/// </summary>
	public long SimGame(long initialCredits, long numLines, long betPerLine, int numScatters, bool multFeature = false)
	{
		return initialCredits + Evaluate(DrawStops(), (int)numLines, betPerLine);
	}

	public virtual long GetCreditsWon()
	{
		return creditsWon;
	}

	public virtual int GetMultiplierWon()
	{
		return 1;
	}
	#endregion
}
