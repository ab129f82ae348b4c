/*
 * Runs a three-row by five-column pick bonus in Unity: a level-by-level game where each pick
 * reveals credits, a character or a fail, followed by a free-spin round. A FSMSystem drives the
 * flow. InitBonus puts it in InitState, StartBonus sets startMachine to release it, and Update
 * ticks it every frame. The states call the helpers here to place and reveal picks, count
 * characters and fails, bang credits up on the meters and collect timed path credits. Fields such
 * as curLevel, activeStage, numGood, numBad and activePickObjects are shared by the live states
 * and by SimGame, which replays the same pick rules without visuals to total an award.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Acts as the bonus through IBonus, the cameras through ICamera, and the pick screen through
/// IPick; the host sets it up with SetMath, InitBonus and StartBonus.
/// </summary>
public class Woz2PickBonus : MonoBehaviour, IBonus, ICamera, IPick
{
	#region Subclasses

	/// <summary>
	/// Pairs the animation and audio that DoTransition plays for one pick stage.
	/// </summary>
	private class CMediaClip
	{
		private AnimationClip animClip;
		private AudioClip audClip;

		public CMediaClip( AnimationClip animClip, AudioClip audClip )
		{
			this.animClip = animClip;
			this.audClip = audClip;
		}

		public AnimationClip AnimClip
		{
			get { return animClip; }
		}

		public AudioClip AudClip
		{
			get { return audClip; }
		}
	}

	/// <summary>
	/// Holds one path's gem node transforms next to the animation frame numbers at which each gem
	/// is collected; InitPathCredits reads both lists by the same index.
	/// </summary>
	private class CGemSet
	{
		private List<Transform> gemXfmList = null;
		private List<int> frameList = null;

		public CGemSet( Transform[] ts, int[] frames )
		{
			gemXfmList = new List<Transform>(ts);
			frameList = new List<int>(frames);
		}

		public List<Transform> GemXfmList
		{
			get { return gemXfmList; }
		}

		public List<int> FrameList
		{
			get { return frameList; }
		}
	}

	// sub classes
	private class CPickObject
	{
		/// <summary>
		/// The award a pick holds; EAT_Invalid marks an object that has not been placed or has been
		/// reset.
		/// </summary>
		public enum EAwardType
		{
			EAT_Credit,
			EAT_Fail,
			EAT_Character,
			EAT_Invalid,
		};

		public SpriteGameObject baseSGO = null;
		public SpriteGameObject revealGoodSGO = null;
		public SpriteGameObject revealBadSGO = null;
		public ParticleSystem pickedPS = null;
		public ButtonScript bs = null;
		public EAwardType awardType = EAwardType.EAT_Invalid;
		public int credits = 0;
		public GameObject fontString = null;
		public CustomFont fontEngine = null;
		public bool picked = false;

		/// <summary>
		/// Init runs first so every field starts at its default before the given parts are stored.
		/// </summary>
		public CPickObject( SpriteGameObject baseGO, SpriteGameObject revealGoodGO, SpriteGameObject revealBadGO, ParticleSystem pickedPS, ButtonScript bs, CustomFont fontSystem )
		{
			Init();
			this.baseSGO = baseGO;
			this.revealGoodSGO = revealGoodGO;
			this.revealBadSGO = revealBadGO;
			this.pickedPS = pickedPS;
			this.bs = bs;
			this.fontEngine = fontSystem;
		}

		public CPickObject()
		{
			Init();
		}

		/// <summary>
		/// Clears every field, the references included; ResetPicks uses the setters below instead,
		/// so pooled objects keep their sprites and button.
		/// </summary>
		private void Init()
		{
			awardType = EAwardType.EAT_Invalid;
			credits = 0;
			picked = false;
			fontString = null;
			fontEngine = null;
			baseSGO = null;
			revealGoodSGO = null;
			revealBadSGO = null;
			pickedPS = null;
			bs = null;
		}

		public void SetFontString(GameObject go)
		{
			this.fontString = go;
		}

		public void SetCredits(int cred)
		{
			this.credits = cred;
		}

		public void SetAwardType( EAwardType eat )
		{
			this.awardType = eat;
		}

		public void SetPicked( bool p )
		{
			this.picked = p;
		}
	}

	#endregion

	#region Constants

	/// <summary>
	/// A 3 by 5 board gives the 15 picks that cNumPicks, the master pools and each stage's position
	/// list must all match.
	/// </summary>
	private const int cNumRows = 3;
	private const int cNumCols = 5;
	private const int cNumPicks = 15;
	private const int cNumFreeSpins = 8;
	/// <summary>
	/// Three characters clear a level and three fails end the bonus; CreateAwardList seeds exactly
	/// that many of each among the 15 picks.
	/// </summary>
	private const int cNumCharsToContinue = 3;
	private const int cNumFailsToFail = 3;
	private const int cNumPathCredits = 20;
	private const float cPathCreditsStartDelay = 2.0f;
	private const float cPathCreditsTimeBetween = 0.5f;

	#endregion

	/// <summary>
	/// Frame numbers at which each gem on path 1, 2 or 3 is collected; InitPathCredits turns the
	/// gaps between them into seconds at 30 frames per second.
	/// </summary>
	private static int[] path1_credit_frames = new int[]{ 22, 37, 53, 74, 97, 118, 141, 166, 176, 207, 234, 255, 276, 299, 319, 340, 365, 381 };
	private static int[] path2_credit_frames = new int[]{ 480, 493, 507, 522, 541, 560, 581, 598, 617, 637, 661, 687, 712, 742 };
	private static int[] path3_credit_frames = new int[]{ 845, 872, 899, 927, 953, 979, 1003, 1028, 1055, 1086, 1124 };

	private static int[][] path_credit_frame_array = new int[][]{path1_credit_frames, path2_credit_frames, path3_credit_frames}; 
	/// <summary>
	/// The frame each path's timing starts from, so the first wait of level 1 is (480 - 417) / 30 -
	/// 0.02 = 2.08 seconds.
	/// </summary>
	private static int[] path_start_offsets = new int[] { 0, 417, 776 };

	public CustomFont pathFontEngine = null;
	public Transform pathCreditBase = null;

	public Camera twoDGUI = null;									// own camera for HUD / GUI elements
	public Camera pickBGCamera = null;								// own camera for 3D model
	public GameObject freeSpinSignGO = null;

	public PickPrototype pickPrototype = null;

	public AudioClip pressObjectClip = null;
	public AudioClip[] winPickClips = null;
	public AudioClip[] losePickClips = null;

	public Shader blackAndWhiteShader = null;
	public Shader colorShader = null;

	public JungleFreeSpinFSM freeSpin = null;
	public GameObject freeSpinCountAndMultiplierGO = null;
	public GameObject freeSpinMultiplierGO = null;
	public GameObject pickMetersGO = null;
	public TextMesh debugTextMesh = null;

	private Transform[] curStagePickPositions = null;
	public SoundMgr soundMgr = null;

	public TransitionMgr transitionMgr;
	public Animation transitionAnimsBase;
	public AnimationClip[] transitionAnimClips;
	public AudioClip[] transitionAudioClips;
	public AnimationClip transitionBackToGameClip;

	public PickPrototype.EPickStage[] transitionAnimKeys;
	
	/// <summary>
	/// Built in Awake from transitionAnimKeys and the two clip arrays; DoTransition looks up
	/// activeStage here.
	/// </summary>
	private Dictionary<PickPrototype.EPickStage, CMediaClip> transitionPickStageToClip = new Dictionary<PickPrototype.EPickStage, CMediaClip>();
	
	private Animation monkeyBaseAnim = null;
	
	/// <summary>
	/// The bad-guy lists hold one entry per bad-guy level, and PlayBadGuyAnim indexes them by
	/// curBadGuyLevel.
	/// </summary>
	private Dictionary<PickPrototype.EBadGuyAnims, AnimationClip> monkeyAnimDict = new Dictionary<PickPrototype.EBadGuyAnims, AnimationClip>();
	private List<PickPrototype.EBadGuyAnims> badGuyIntros = new List<PickPrototype.EBadGuyAnims>();
	private List<PickPrototype.EBadGuyAnims> badGuyLoops = new List<PickPrototype.EBadGuyAnims>();
	private List<PickPrototype.EBadGuyAnims> badGuyWins = new List<PickPrototype.EBadGuyAnims>();
	private List<PickPrototype.EBadGuyAnims> badGuyLoses = new List<PickPrototype.EBadGuyAnims>();
	
	public Animation witchAnimBase = null;
	public AnimationClip[] witchAnimClips = null;
	public ParticleSystem witchSteamPS = null;
	public ParticleSystem witchFirePS = null;

	public GameObject emerald_pf = null;
	public Transform[] emerald_nodes_path_1 = null;
	public Transform[] emerald_nodes_path_2 = null;
	public Transform[] emerald_nodes_path_3 = null;

	private bool start = false;
	private bool playing = false;
	private int numScatters = 0;
	private long creditsWon = 0;
	private int curPick = 0;
	private int betPerLine = 0;
	private bool bonusCompleted = false;

	/// <summary>
	/// The 15 objects placed for the current stage; while placed they are taken out of
	/// masterPickObjectsDict, and ResetPicks puts them back.
	/// </summary>
	private List<CPickObject> activePickObjects = new List<CPickObject>();
	private List<RandomMgr.SWeightedList> pickValuesWListList = new List<RandomMgr.SWeightedList>();
	private List<RandomMgr.SWeightedList> pathCreditsWListList = new List<RandomMgr.SWeightedList>();
	private int mult = 1;
	/// <summary>
	/// Indexed by curLevel, filled in SetMath with four lists each.
	/// </summary>
	private int pathIdx = -2;
	
	/// <summary>
	/// Each stage's pool of pick objects, created in SetupPickProto.
	/// </summary>
	private Dictionary<PickPrototype.EPickStage, List<CPickObject>> masterPickObjectsDict = new Dictionary<PickPrototype.EPickStage, List<CPickObject>>();
	
	private bool allowPicks = false;
	public bool automaticPlay = false;
	
	PickPrototype.EPickStage activeStage = PickPrototype.EPickStage.EPS_Invalid;
	
	private int debugCnt = 0;
	
	private RandomMgr rng = null;
	
	public Dictionary<string, RandomMgr.SWeightedList> weightedListDict = null;
	RandomMgr.SWeightedList pickBonusWList_1;

	private FSMSystem<Woz2PickBonus> fsm = new FSMSystem<Woz2PickBonus>();
	private InitState initState = null;
	private bool startMachine = false;
	/// <summary>
	/// -1 means no pick is pending; ButtonPressed sets the chosen index, and PickMadeTrans fires on
	/// it.
	/// </summary>
	private int pickButtonIndex = -1;
	
	private bool picksCompleted = false;
	private int bonusFSRowsActive = 3;	
	private bool bonusFSLockedWild = false;

	public Bangup winMeter = null;
	public Bangup creditsMeter = null;

	private int numGood = 0;
	private int numBad = 0;

	RandomMgr.SWeightedList curPickValuesList = null;
	RandomMgr.SWeightedList curPathCreditsList = null;
	int curPathCreditsIndex = 0;

	private int curLevel = 0;
	private int curBadGuyLevel = 0;

	/// <summary>
	/// The next three lists are parallel by index: credit amount, wait before collecting, and the
	/// gem node to hide when it is collected.
	/// </summary>
	private List<int> pathCreditList = new List<int>();
	private List<float> pathTimesList = new List<float>();
	private List<Transform> pathXfmList = new List<Transform>();
	private List<CGemSet> gemSetList = new List<CGemSet>();
	
	private bool pathCreditsActive = false;
	private GameObject pathCreditString = null;

	#region Interface Funcs

	/// <summary>
	/// Whatever enab is, the three free-spin objects are hidden here; FreeSpinState shows the
	/// multiplier again after calling this.
	/// </summary>
	void ICamera.EnableCamera( bool enab )
	{
		twoDGUI.enabled = enab;
		pickBGCamera.enabled = enab;
		freeSpinSignGO.SetActive( false );
		freeSpinCountAndMultiplierGO.SetActive( false );
		freeSpinMultiplierGO.SetActive( false );
	}

	bool IPick.BonusCompleted()
	{
		return bonusCompleted;
	}

	#endregion

	/// <summary>
	/// Throws KeyNotFoundException if activeStage has no entry in transitionAnimKeys.
	/// </summary>
	private void DoTransition()
	{
		AnimationClip transAnim = transitionPickStageToClip[activeStage].AnimClip;
		AudioClip audClip = transitionPickStageToClip[activeStage].AudClip;

		transitionMgr.DoTransition(transAnim, audClip, 1.0f, 0.5f);
	}

	/// <summary>
	/// Only unpicked objects are touched, so revealed picks stay disabled when PickState enables
	/// the board again.
	/// </summary>
	private void EnablePicks( bool enab )
	{
		foreach (CPickObject cpo in activePickObjects)
		{
			if (!cpo.picked)
			{
				cpo.bs.Enable( enab, false );
			}
		}
	}

	/// <summary>
	/// Destroys the sprite under each good-guy and bad-guy slot, so SetNumGoodGuys and
	/// SetNumBadGuys can fill empty slots again for the next level.
	/// </summary>
	private void ClearBadGoodGuys()
	{
		for (int i = 0; i < pickPrototype.goodGuysPos.Length; ++i)
		{
			if (pickPrototype.goodGuysPos[i].childCount > 0)
			{
				GameObject go = pickPrototype.goodGuysPos[i].GetChild(0).gameObject;
				SpriteGameObject sgo = go.GetComponent<SpriteGameObject>();
				if (sgo != null)
				{
					SpriteGameObject.DestroyGameObject(sgo);
				}
			}
		}

		for (int i = 0; i < pickPrototype.badGuysPos.Length; ++i)
		{
			if (pickPrototype.badGuysPos[i].childCount > 0)
			{
				GameObject go = pickPrototype.badGuysPos[i].GetChild(0).gameObject;
				SpriteGameObject sgo = go.GetComponent<SpriteGameObject>();
				if (sgo != null)
				{
					SpriteGameObject.DestroyGameObject(sgo);
				}
			}
		}
	}

	/// <summary>
	/// Fills slots 0 to cnt - 1 that are still empty, so calling it after every pick adds only the
	/// newest bad guy; badGuysPos needs at least cNumFailsToFail slots.
	/// </summary>
	private void SetNumBadGuys( int cnt )
	{
		for (int i = 0; i < cnt; ++i)
		{
			if (pickPrototype.badGuysPos[i].childCount == 0)
			{
				SpriteGameObject sgo = CreateSGO(pickPrototype.revealBad[ (int)activeStage ].name);

				ParentAndReset(sgo.transform, pickPrototype.badGuysPos[i]);
			}
		}
	}

	private void SetNumGoodGuys( int cnt )
	{
		for (int i = 0; i < cnt; ++i)
		{
			if (pickPrototype.goodGuysPos[i].childCount == 0)
			{
				SpriteGameObject sgo = CreateSGO(pickPrototype.revealGood[ (int)activeStage ].name);

				ParentAndReset(sgo.transform, pickPrototype.goodGuysPos[i]);
			}
		}
	}

	/// <summary>
	/// With bw true the reveal is the end-of-level show of unpicked objects: the black-and-white
	/// shader, a smaller number and no sound. With bw false it is a player's pick and plays the win
	/// or lose clip for curBadGuyLevel.
	/// </summary>
	private void RevealPickObject( CPickObject cpo, bool bw = false )
	{
		
		cpo.baseSGO.Visible = false;
		
		// Emission is turned on before Play because ResetPicks turns it off on every pooled
		// object.
		cpo.pickedPS.enableEmission = true;
		cpo.pickedPS.Play();
		cpo.picked = true;

		SpriteGameObject sgo = null;
		switch (cpo.awardType)
		{
		case CPickObject.EAwardType.EAT_Character:
			sgo = cpo.revealGoodSGO;
			if (!bw)
			{
				soundMgr.PlayClip( winPickClips[curBadGuyLevel], false, 1f, 1f );
			}
			break;

		case CPickObject.EAwardType.EAT_Fail:
			sgo = cpo.revealBadSGO;
			if (!bw)
			{
				soundMgr.PlayClip( losePickClips[curBadGuyLevel], false, 1f, 1f );
			}
			break;

		case CPickObject.EAwardType.EAT_Credit:
			Shader shader = (!bw ? colorShader : blackAndWhiteShader);
                
			float scale = (!bw ? 0.55f : 0.40f);
			// The hidden number made in PlacePicks is replaced by a new one of the reveal scale
			// and shader, parented to the base sprite.
			cpo.fontEngine.DeleteNum( cpo.fontString );
			GameObject go = cpo.fontEngine.CreateNum(cpo.credits, true, scale, CustomFont.EFontAlign.efa_center, shader);
			ParentAndReset(go.transform, cpo.baseSGO.transform);
			cpo.fontString = go;


			if (!bw)
			{
				soundMgr.PlayClip( winPickClips[curBadGuyLevel], false, 1f, 1f );
			}

			break;
		}

		// Only the character and fail cases set sgo; credit picks show their number instead of a
		// sprite.
		if (sgo != null)
		{
			sgo.Visible = true;
			sgo.GetComponent<Renderer>().material.shader = (!bw ? colorShader : blackAndWhiteShader);
		}
	}

	private void PlayMusic( bool play )
	{
		if (play)
		{
			soundMgr.PlaySoundOnce( "bonus_pick_music_A", true, 1.0f, 1.0f );
		}
		else
		{
			soundMgr.FadeStopSound( "bonus_pick_music_A", 0.5f );
		}
	}

	/// <summary>
	/// The methods below are the transition conditions wired in InitFSM; each is polled while its
	/// state is current.
	/// </summary>
	private bool StartTrans()
	{
		return startMachine;
	}

	private bool CamAnimDoneTrans()
	{
		return !pickPrototype.pickCamAnim.isPlaying;
	}
	
	private bool BadGuyAnimDoneTrans()
	{
		return !monkeyBaseAnim.isPlaying;
	}

	private bool VisualTransitionDoneTrans()
	{
		return !transitionMgr.Playing;
	}
	
	private bool PickMadeTrans()
	{
		return pickButtonIndex != -1;
	}
	
	/// <summary>
	/// True once either three fails or three characters have been found; otherwise RevealPickState
	/// returns to PickState.
	/// </summary>
	private bool PicksDoneTrans()
	{
		return RevealBadTrans() || RevealCompleteTrans();
	}
	
	/// <summary>
	/// SetLevelState raises curLevel when it is left, so after the last stage's picks curLevel
	/// already equals stage.Length here.
	/// </summary>
	private bool LevelsCompleteTrans()
	{
		return curLevel >= pickPrototype.stage.Length;
	}
	
	private bool FreeSpinCompleteTrans()
	{
		bool result = false;
		return ((IBonus)freeSpin).BonusDone( out result );
	}
	
	private bool RevealBadTrans()
	{
		// The check holds in the loop state too, since pickButtonIndex keeps the last pick until
		// PickState resets it.
		CAssert.Assert( pickButtonIndex != -1, "Jacked!" );
		return numBad >= cNumFailsToFail;
	}

	private bool RevealCompleteTrans()
	{
		CAssert.Assert( pickButtonIndex != -1, "Jacked!" );
		return numGood >= cNumCharsToContinue;
	}

	private void InitVars()
	{
		picksCompleted = false;
		curLevel = 0;
		creditsWon = 0;
	}

	/// <summary>
	/// Called for each level; creditsWon and curLevel are kept across levels and reset only by
	/// InitVars.
	/// </summary>
	private void InitLevelVars()
	{
		pickButtonIndex = -1;
		numGood = 0;
		numBad = 0;

		ClearBadGoodGuys();
	}

	/// <summary>
	/// Each award bangs the win meter up to awardValue and the credits meter up to the running
	/// total. The rate is delta / timeToBang, capped at maxCreditsInTime / timeToBang. With the
	/// defaults an award of 300 runs at 150 per second and takes 2 seconds, while 2000 is capped at
	/// 250 per second and takes 8 seconds.
	/// </summary>
	private void AddToCreditMeters( long awardValue, float timeToBang = 2f, int maxCreditsInTime = 500 )
	{
		winMeter.SetCurrentCredits (0);

		creditsWon += awardValue;

		long awardMgrDelta = awardValue - winMeter.curCredits;
		long masterCreditsDelta = creditsWon - creditsMeter.curCredits;

		// Clamping keeps a meter already at or above its target from getting a negative rate.
		if (awardMgrDelta < 0)
		{
			awardMgrDelta = 0;
		}

		if (masterCreditsDelta < 0)
		{
			masterCreditsDelta = 0;
		}

		// get cps to cover credits in X seconds
		float maxCPSAwardMgr = ((float)maxCreditsInTime) / (timeToBang);
		float maxCPSMaster = ((float)maxCreditsInTime) / (timeToBang);

		// get cps to cover credits in X seconds
		float awardMgrCPS = awardMgrDelta / (timeToBang);
		float masterCPS = masterCreditsDelta / (timeToBang);

		// crank down bangup cps is exceeding maximum
		float theCreditsPerSecondAwardMgr = Mathf.Min(maxCPSAwardMgr, awardMgrCPS);
		float theCreditsPerSecondMaster = Mathf.Min(maxCPSMaster, masterCPS);

		// set bang up properties
		 winMeter.creditsPerSeconds = theCreditsPerSecondAwardMgr;
		creditsMeter.creditsPerSeconds = theCreditsPerSecondMaster;
	
		// bang to needed meter
		winMeter.SetDesiredCredits( awardValue );
		creditsMeter.SetDesiredCredits( creditsWon );
	}

	private void ClearPathCredits()
	{
		pathCreditList.Clear();
		pathTimesList.Clear();
		pathXfmList.Clear();

		pathCreditsActive = false;
	}

	/// <summary>
	/// Only the first three levels have gem paths; from curLevel 3 on the lists stay empty and no
	/// path credits are paid. The level's gem node list must be at least as long as its frame list:
	/// 18, 14 and 11.
	/// </summary>
	private void InitPathCredits()
	{
		if (curLevel < path_credit_frame_array.Length)
		{
			curPathCreditsList = pathCreditsWListList[curLevel];

			int startTime = path_start_offsets[curLevel];

			for (int i = 0; i < path_credit_frame_array[curLevel].Length; ++i)
			{
				pathCreditList.Add (rng.ValueFromWeighted(curPathCreditsList));
				// Each time is the gap from the previous frame, not from the start, because
				// CollectPathCreditsRoutine waits for each one in turn. On level 0 the first two
				// waits are 22 / 30 - 0.02 ≈ 0.713 and (37 - 22) / 30 - 0.02 = 0.48 seconds.
				pathTimesList.Add	(((float)(path_credit_frame_array[curLevel][i] - startTime)) / 30f - 0.02f);
				pathXfmList.Add (gemSetList[curLevel].GemXfmList[i]);
				// The gem is shown now and hidden again by PathCreditCallback when its credit is
				// collected.
				gemSetList[curLevel].GemXfmList[i].gameObject.SetActive( true );

				startTime = path_credit_frame_array[curLevel][i];
			}

			curPathCreditsIndex = 0;
		}
	}

	/// <summary>
	/// Fills nothing itself; InitPathCredits must have filled the lists first, as StartState does.
	/// </summary>
	private void StartPathCredits()
	{
		pathCreditsActive = true;
		StartCoroutine( CollectPathCreditsRoutine( cPathCreditsStartDelay, cPathCreditsTimeBetween ) );
	}

	private IEnumerator CollectPathCreditsRoutine( float startDelay, float timeBetween )
	{
		// The waits add up, so credit i is paid at about the sum of the first i + 1 times after
		// the routine starts.
		for (int i = 0; i < pathCreditList.Count; ++i)
		{
			yield return new WaitForSeconds( pathTimesList[i] );
			PathCreditCallback( i );
		}
	}

	/// <summary>
	/// Only removes the string if it is still set; a newer credit may have replaced it before the
	/// delay ran out.
	/// </summary>
	private IEnumerator DeletePathCreditString( float deleteDelay )
	{
		yield return new WaitForSeconds( deleteDelay );

		if (pathCreditString != null)
		{
			pathFontEngine.DeleteNum( pathCreditString );
			pathCreditString = null;
		}
	}

	/// <summary>
	/// Pays one path credit with a 0.1 second bang capped at 5000 credits, so the rate limit is
	/// 50000 per second. It replaces any number still shown at pathCreditBase, hides the gem and
	/// removes the number 0.3 seconds later.
	/// </summary>
	public void PathCreditCallback( int index )
	{
		int credits = pathCreditList[index];

		AddToCreditMeters( credits, 0.1f, 5000 );

		if (pathCreditString != null)
		{
			pathFontEngine.DeleteNum( pathCreditString );
			pathCreditString = null;
		}

		pathCreditString = pathFontEngine.CreateNum( credits, false, 1.5f, CustomFont.EFontAlign.efa_center, null );
		pathCreditString.transform.parent = pathCreditBase;
		pathCreditString.transform.localPosition = Vector3.zero;

		pathXfmList[index].gameObject.SetActive( false );

		StartCoroutine( DeletePathCreditString( 0.3f ) );
	}

	/// <summary>
	/// The active objects are handed back to the pool of activeStage, so this must run before
	/// activeStage is changed to a new stage.
	/// </summary>
	private void ResetPicks()
	{
		// Return active picks to the master list if they're not in there
		if (activePickObjects.Count > 0  &&  activeStage != PickPrototype.EPickStage.EPS_Invalid)
		{
			foreach (CPickObject cpo in activePickObjects)
			{
				masterPickObjectsDict[activeStage].Add( cpo );
			}
		}

		activePickObjects.Clear();

		// reset all picks
		foreach (var key  in masterPickObjectsDict.Keys)
		{
			foreach (CPickObject cpo in masterPickObjectsDict[key])
			{
				cpo.baseSGO.Visible = false;
				cpo.revealBadSGO.Visible = false;
				cpo.revealGoodSGO.Visible = false;
				cpo.pickedPS.enableEmission = false;
				cpo.bs.Enable( false, false );

				if (cpo.fontString != null)
				{
					cpo.fontEngine.DeleteNum( cpo.fontString );
					cpo.SetFontString( null );
				}

				cpo.SetCredits( 0 );
				cpo.SetAwardType( CPickObject.EAwardType.EAT_Invalid );
				cpo.SetPicked( false );
			}
		}

		ClearBadGoodGuys();
	}

	private void ParentAndReset( Transform objectXfm, Transform parentXfm )
	{
		objectXfm.parent = parentXfm;
		objectXfm.localScale = Vector3.one;
		objectXfm.localPosition = Vector3.zero;
		objectXfm.localRotation = Quaternion.identity;      
	}

	/// <summary>
	/// With the values PlacePicks passes this gives 3 characters, 3 fails and 15 - 6 = 9 credits,
	/// then shuffles them. The count is expected to be at least numChars + numFail.
	/// </summary>
	private List<CPickObject.EAwardType> CreateAwardList( int numFail, int numChars, int count )
	{
		List<CPickObject.EAwardType> list = new List<CPickObject.EAwardType>();

		for (int i = 0; i < numChars; ++i)
		{
			list.Add( CPickObject.EAwardType.EAT_Character );
		}

		for (int i = 0; i < numFail; ++i)
		{
			list.Add( CPickObject.EAwardType.EAT_Fail );
		}	

		count -= (numChars + numFail);

		for (int i = 0; i < count; ++i)
		{
			list.Add( CPickObject.EAwardType.EAT_Credit );
		}

		rng.ShuffleValues<CPickObject.EAwardType>( ref list );

		string awardString = string.Empty;
		foreach (CPickObject.EAwardType val in list)
		{
			string str = val.ToString().Substring( 4, 4 );
			awardString += str + ",";
		}

		return list;
	}

	/// <summary>
	/// sim true builds fresh CPickObjects with awards and credits only, leaving pools, sprites and
	/// fonts untouched, for SimGame. sim false takes the first 15 objects of the stage pool and
	/// places object i at curStagePickPositions[i].
	/// </summary>
	private void PlacePicks( PickPrototype.EPickStage stage, bool sim = false )
	{
		activePickObjects.Clear();

		List<CPickObject.EAwardType> awardList = CreateAwardList( cNumFailsToFail, cNumCharsToContinue, cNumPicks );

		// Credit values come from the weighted list for curLevel, so curLevel must be below the
		// four lists SetMath adds.
		curPickValuesList = pickValuesWListList[curLevel];

		for (int i = 0; i < cNumPicks; ++i)
		{
			CPickObject cpo = null;
			if ( !sim )
			{
				// Removing from the pool means that pool needs at least cNumPicks objects until
				// ResetPicks returns them.
				cpo = masterPickObjectsDict[stage][0];
				masterPickObjectsDict[stage].Remove(cpo);
			}
			else
			{
				cpo = new CPickObject();
			}

			CPickObject.EAwardType award = awardList[i];
			cpo.awardType = award;
			cpo.credits = 0;

			cpo.SetPicked( false );

			// A pooled object should come back with no number, since ResetPicks deletes it;
			// Debug.Break pauses the editor when it does not.
			if (cpo.fontString != null)
			{
				Debug.Log( "fontstring not null" );
				Debug.Break();
			}

			if ( !sim )
			{
				ParentAndReset (cpo.baseSGO.transform, curStagePickPositions[i]);
				ParentAndReset (cpo.pickedPS.transform, curStagePickPositions[i]);
				ParentAndReset (cpo.revealGoodSGO.transform, curStagePickPositions[i]);
				ParentAndReset (cpo.revealBadSGO.transform, curStagePickPositions[i]);
			}

			switch (award)
			{
			case CPickObject.EAwardType.EAT_Character:
				break;

			case CPickObject.EAwardType.EAT_Fail:
				break;

			case CPickObject.EAwardType.EAT_Credit:
				cpo.credits = rng.ValueFromWeighted( curPickValuesList );

				if ( !sim )
				{
					// The credit number is created and parked hidden at placement time.
					// RevealPickObject later deletes it and makes its own scaled copy on the base
					// sprite.
					cpo.fontString = cpo.fontEngine.CreateNum (cpo.credits, false, 1.0f, CustomFont.EFontAlign.efa_center, null);

					ParentAndReset (cpo.fontString.transform, curStagePickPositions[i]);
					cpo.fontString.SetActive (false);
				}

				break;

			default:
				Debug.LogError( "DAS SHITEZEL HITTIN ZIE FAN!" );
				Debug.Break();
				break;
			}

			if ( !sim )
			{
				cpo.baseSGO.Visible = true;
				cpo.bs.Enable (true, false);
			}
			
			activePickObjects.Add( cpo );
		}
	}
	
	/// <summary>
	/// Builds every state and the links between them. The live path is Init, Start, SetLevel,
	/// Intro, Pick, then RevealPick, which goes back to Pick until three of a kind are found.
	/// Reveal then waits and hands over to the loop state. From there, three fails go to
	/// FailPresent and then Fail. After the last stage the path goes to the free-spin transition,
	/// ShowWitchDefeated, FreeSpin, Progress and Done. Otherwise three characters go to
	/// WinTransition and WinPresent and back to Start for the next level.
	/// </summary>
	private void InitFSM()
	{
		initState = new InitState();
		
		StartState startState = new StartState();
		
		IntroState introState = new IntroState();
		SetLevelState setLevelState = new SetLevelState();
		
		PickState pickState = new PickState();
		
		RevealPickState revealPickState = new RevealPickState();

		ProgressState progressState = new ProgressState();
		PickEvalState pickEvalState = new PickEvalState();
		
		FailState failState = new FailState();
	
		FailPresentState failPresentState = new FailPresentState();
		WinPresentState winPresentState = new WinPresentState();
	
		WinTransitionState winState = new WinTransitionState();
		
		RevealState revealState = new RevealState();
		EmptyState loopState = new EmptyState();
		
		FreeSpinState freeSpinState = new FreeSpinState();
		TransitionToFreeSpinState transToFSState = new TransitionToFreeSpinState();
		ShowWitchDefeatedState showWitchDefeatedState = new ShowWitchDefeatedState();

		DoneState doneState = new DoneState();
		
		// add states
		fsm.AddState( initState );
		fsm.AddState( startState );
		fsm.AddState( introState ); 
		fsm.AddState( pickState );
		fsm.AddState( revealPickState );
		fsm.AddState( progressState );
		fsm.AddState( pickEvalState );
		fsm.AddState( failState );
		fsm.AddState( failPresentState );
		fsm.AddState( winPresentState );
		fsm.AddState( winState );
		fsm.AddState( revealState );
		fsm.AddState( loopState );
		fsm.AddState( setLevelState );
		fsm.AddState( freeSpinState );
		fsm.AddState( transToFSState );
		fsm.AddState( showWitchDefeatedState );
		fsm.AddState( doneState );
		
		// add transitions between addeed states
		initState.AddTransition( StartTrans, startState );
		
		startState.AddTransition( CamAnimDoneTrans, setLevelState );
		
		setLevelState.AddTransition( fsm.TimerWaitTrans, introState );

		introState.AddTransition( fsm.TimerWaitTrans, pickState );

		pickState.AddTransition( PickMadeTrans, revealPickState );
		
		revealPickState.AddTransition( PicksDoneTrans, revealState );
		revealPickState.AddTransition( fsm.AlwaysTrans, pickState );
		
		revealState.AddTransition( fsm.TimerWaitTrans, loopState );
		
		// Fail and Done get no outgoing transitions, so the machine stays in them until InitBonus
		// sets initState again.
		loopState.AddTransition( RevealBadTrans, failPresentState );
		loopState.AddTransition( LevelsCompleteTrans, transToFSState );
		loopState.AddTransition( RevealCompleteTrans, winState );

		transToFSState.AddTransition( VisualTransitionDoneTrans, showWitchDefeatedState );
		showWitchDefeatedState.AddTransition( fsm.TimerWaitTrans, freeSpinState );

		freeSpinState.AddTransition( FreeSpinCompleteTrans, progressState );

		progressState.AddTransition( fsm.TimerWaitTrans, doneState );

		failPresentState.AddTransition( BadGuyAnimDoneTrans, failState );

		winState.AddTransition( VisualTransitionDoneTrans, winPresentState );
		// Going back to StartState rather than SetLevelState replays the camera move, bad-guy
		// intro and path credits for the level curLevel now points to.
		winPresentState.AddTransition( BadGuyAnimDoneTrans, startState );
	}
	
	private SpriteGameObject CreateSGO(string sgoName)
	{
		SpriteGameObject sgo = SpriteGameObject.CreateSpriteGameObject(sgoName, false);
		sgo.Flags = SpriteGameObject.ESpriteImageOriginFlags.ESIOF_Center;
		sgo.gameObject.name = "AAAAAAA";

		return sgo;
	}
	
	/// <summary>
	/// Runs only while allowPicks is true. Clearing it on the first match ignores further presses
	/// until PickState sets it again, and every other unpicked button is disabled as well.
	/// </summary>
	private void ButtonPressed(ButtonScript bs)
	{
		if (allowPicks)
		{
			for (int i = 0; i < activePickObjects.Count; ++i)
			{
				if (activePickObjects[i].bs == bs  &&  !activePickObjects[i].picked)
				{
					// de-bounce picks
					allowPicks = false;
					
					pickButtonIndex = i;
					activePickObjects[i].bs.Enable( false, false );
					EnablePicks( false );
				}
			}
		}
	}
	
	/// <summary>
	/// Creates cNumPicks objects per stage, taking the pick, reveal, particle and font prototypes
	/// at the stage's index i in pickPrototype.stage. Each base sprite gets a MeshCollider and a
	/// ButtonScript that lists this game object.
	/// </summary>
	private void SetupPickProto()
	{
		for (int i = 0; i < pickPrototype.stage.Length; ++i)
		{
			PickPrototype.EPickStage stage = pickPrototype.stage[i];
			masterPickObjectsDict[stage] = new List<CPickObject>();
			for (int j = 0; j < cNumPicks; ++j)
			{
				SpriteGameObject sgo = CreateSGO(pickPrototype.pick[i].name);
				SpriteGameObject sgoG = CreateSGO(pickPrototype.revealGood[i].name);
				SpriteGameObject sgoB = CreateSGO(pickPrototype.revealBad[i].name);
				
				GameObject go = (GameObject)Instantiate( pickPrototype.particle[i] );
				ParticleSystem ps = go.GetComponent< ParticleSystem >();
				
				sgo.gameObject.AddComponent< MeshCollider >();
				
				// add the buttonscript
				ButtonScript bs = sgo.gameObject.AddComponent< ButtonScript >();
				bs.pressAudioClip = pressObjectClip;
				bs.AddListener(gameObject);
				
				CPickObject cpo = new CPickObject(sgo, sgoG, sgoB, ps, bs, pickPrototype.fontEngine[i]);
				masterPickObjectsDict[stage].Add(cpo);
			}
		}

		monkeyBaseAnim = pickPrototype.badGuyAnim;
		for (int i = 0; i < pickPrototype.badGuyAnimEnums.Length; ++i)
		{
			// Dictionary.Add throws if badGuyAnimEnums holds the same value twice; badGuyAnimClips
			// must be at least as long.
			monkeyAnimDict.Add( pickPrototype.badGuyAnimEnums[i], pickPrototype.badGuyAnimClips[i] );
		}

		badGuyIntros.Add( PickPrototype.EBadGuyAnims.EBGA_A_Intro );
		badGuyIntros.Add( PickPrototype.EBadGuyAnims.EBGA_B_Intro );
		badGuyIntros.Add( PickPrototype.EBadGuyAnims.EBGA_C_Intro );

		badGuyLoops.Add( PickPrototype.EBadGuyAnims.EBGA_A_Loop );
		badGuyLoops.Add( PickPrototype.EBadGuyAnims.EBGA_B_Loop );
		badGuyLoops.Add( PickPrototype.EBadGuyAnims.EBGA_C_Loop );

		badGuyWins.Add( PickPrototype.EBadGuyAnims.EBGA_A_Win );
		badGuyWins.Add( PickPrototype.EBadGuyAnims.EBGA_B_Win );
		badGuyWins.Add( PickPrototype.EBadGuyAnims.EBGA_C_Win );

		badGuyLoses.Add( PickPrototype.EBadGuyAnims.EBGA_A_Fail );
		badGuyLoses.Add( PickPrototype.EBadGuyAnims.EBGA_B_Fail );
		badGuyLoses.Add( PickPrototype.EBadGuyAnims.EBGA_C_Fail );
	}

	/// <summary>
	/// Levels past the end of the list play nothing, so only bad-guy levels 0 to 2 animate.
	/// </summary>
	private void PlayBadGuyAnim(List<PickPrototype.EBadGuyAnims> animE)
	{
		if (curBadGuyLevel < animE.Count)
		{
			monkeyBaseAnim.Play( monkeyAnimDict[animE[curBadGuyLevel]].name );
		}
	}

	/// <summary>
	/// Runs before Start: the pick pools, transition clips and gem objects are built here, while
	/// rng and the state machine come in Start.
	/// </summary>
	private void Awake()
	{
		if (soundMgr == null)
		{
			soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		}

		SetupPickProto();

		for (int i = 0; i < transitionAnimClips.Length; ++i)
		{
			// transitionAnimKeys and transitionAudioClips must be at least as long as
			// transitionAnimClips, and keys must not repeat.
			transitionPickStageToClip.Add( transitionAnimKeys[i], new CMediaClip( transitionAnimClips[i], transitionAudioClips[i] ) );
		}

		CreateGemList();

		witchFirePS.gameObject.SetActive( false );
		witchSteamPS.gameObject.SetActive( false );
	}

	private void CreateGemList()
	{
		gemSetList.Add( new CGemSet( emerald_nodes_path_1, path1_credit_frames ) );
		gemSetList.Add (new CGemSet (emerald_nodes_path_2, path2_credit_frames));
		gemSetList.Add (new CGemSet (emerald_nodes_path_3, path3_credit_frames));

		// Each node gets its own emerald instance and starts hidden until InitPathCredits shows
		// the level's nodes.
		foreach (CGemSet cgs in gemSetList)
		{
			foreach (Transform trans in cgs.GemXfmList)
			{
				GameObject go = (GameObject)Instantiate( emerald_pf );
				go.transform.parent = trans;
				go.transform.localPosition = Vector3.zero;
				trans.gameObject.SetActive( false );
			}
		}
	}
	
	private void Start()
	{	
		rng = RandomMgr.FindMgr();
		
		InitFSM();

		winMeter.AddListener( gameObject );
		creditsMeter.AddListener( gameObject );
	}
	
	private void Update()
	{
		fsm.Update(this);
	}
	
	/// <summary>
	/// Ends both meters' bangups at once.
	/// </summary>
	private void FastBang(Bangup bangup)
	{
		creditsMeter.EndBangup();
		winMeter.EndBangup();

	}
	
	/// <summary>
	/// Returns the lowest-index unpicked object; the award list was shuffled, so the outcome is
	/// still random. It is never called on a full board: at most 9 credits, 2 characters and 2
	/// fails can be picked before the next pick makes three of a kind.
	/// </summary>
	private int GetSimmedPickIndex()
	{
		List<int> poss = new List<int>();
		
		int i = 0;
		foreach (CPickObject p in activePickObjects)
		{
			if (!p.picked)
			{
				poss.Add( i );
			}
			++i;
		}
		
		int ret = poss[0];
		
		return ret;
	}
	
	/// <summary>
	/// Replays the levels with the live rules but no visuals. Each level adds every path credit,
	/// then picks until three fails or three characters, adding credit picks. A fail stops the
	/// loop. Free spins are not included. This overwrites curLevel, activeStage, numGood, numBad,
	/// the path lists and activePickObjects, which the live states also use.
	/// </summary>
	protected int SimGame( out int numPicksMade, out bool madeItToEnd )
	{
		int award = 0;
		numPicksMade = 0;
		madeItToEnd = false;

		bool triggeredFail = false;
		
		curLevel = 0;
		
		while (curLevel < pickPrototype.stage.Length  &&  !triggeredFail)
		{
			activeStage = pickPrototype.stage[curLevel];

			ClearPathCredits();
			InitPathCredits();

			for (int i = 0; i < pathCreditList.Count; ++i)
			{
				award += pathCreditList[i];
			}

			PlacePicks( activeStage, true );

			numGood = 0;
			numBad = 0;
			
			while (numBad < cNumFailsToFail  &&  numGood < cNumCharsToContinue)
			{
				int randomPickIndex = GetSimmedPickIndex();
				
				CPickObject cpo = activePickObjects[randomPickIndex];
				cpo.SetPicked( true );
				
				switch (cpo.awardType)
				{
				case CPickObject.EAwardType.EAT_Character:
					++numGood;
					break;
				case CPickObject.EAwardType.EAT_Fail:
					++numBad;
					break;
				case CPickObject.EAwardType.EAT_Credit:
					award += cpo.credits;
					break;
				case CPickObject.EAwardType.EAT_Invalid:
					Debug.LogError ("DAS SHITEZEL HITTIN ZIE FAN2!");
					Debug.Break ();
					break;
				}
			}
			
			if (numBad >= cNumFailsToFail)
			{
				triggeredFail = true;
			}
			
			++curLevel;
			
			// Clearing drops the simulated objects so they are never returned to a stage pool by
			// ResetPicks.
			activePickObjects.Clear();
		}
		
		madeItToEnd = !triggeredFail;
		Debug.LogWarning( "WozPickBonus SimGame stop creditsWon = " + award + " made it to level " + activeStage.ToString() + " failed = " + triggeredFail );
		return award;
	}
	
	public Camera GetCamera()
	{
		return null;
	}
	
	public void StartMusic()
	{
	}
	
	public void StartFade(float time)
	{
	}
	
	/// <summary>
	/// Stores the scatter count minus three and puts the machine back in InitState, which waits for
	/// StartBonus.
	/// </summary>
	public void InitBonus( int numLines, int betPerLine, int numScatters )
	{
		this.numScatters = numScatters - 3;
		this.betPerLine = betPerLine;
		
		fsm.SetCurrentState(initState);
	}
	
	public void StartBonus(long numHands)
	{
		start = true;
		creditsWon = 0;
		playing = true;
		curPick = 0;
		
		
		// This flag is what StartTrans checks to move from InitState to StartState.
		startMachine = true;
		
		bonusCompleted = false;

		creditsMeter.SetCurrentCredits (0);
		winMeter.SetCurrentCredits (0);
	}
	
	public bool BonusDone( out bool val )
	{
		val = true;
		return bonusCompleted;
	}
	
	public long SimGame(long initialCredits, long numLines, long betPerLine, int numScatters, bool ignore)
	{
		return 0;
	}
	
	public long GetCreditsWon()
	{
		return creditsWon;
	}
	
	/// <summary>
	/// mult starts at 1 and nothing in this class changes it.
	/// </summary>
	public int GetMultiplierWon()
	{
		return mult;
	}
	
	/// <summary>
	/// The four entries of each list are taken in level order, so index 0 serves level 0.
	/// Dictionary lookup throws KeyNotFoundException if a key is missing. Calling this twice
	/// appends four more lists.
	/// </summary>
	public void SetMath( RandomMgr.SWeightedList[][] rowValues, RandomMgr.SWeightedList[] rowPoops, Dictionary<string, RandomMgr.SWeightedList> weightedDictList )
	{
		weightedListDict = weightedDictList;

		pickValuesWListList.Add( weightedListDict["PICK_BONUS_AWARDS_LVL_1"] );
		pickValuesWListList.Add( weightedListDict["PICK_BONUS_AWARDS_LVL_2"] );
		pickValuesWListList.Add( weightedListDict["PICK_BONUS_AWARDS_LVL_3"] );
		pickValuesWListList.Add( weightedListDict["PICK_BONUS_AWARDS_LVL_4"] );

		pathCreditsWListList.Add( weightedDictList["PATH_CREDITS_LVL_1"] );
		pathCreditsWListList.Add( weightedDictList["PATH_CREDITS_LVL_2"] );
		pathCreditsWListList.Add( weightedDictList["PATH_CREDITS_LVL_3"] );
		pathCreditsWListList.Add( weightedDictList["PATH_CREDITS_LVL_4"] );

		freeSpin.WizardMultiplierWList = weightedDictList["WIZARD_MULTIPLIERS"];
	}

	public void SetAutoplay( bool auto )
	{
		automaticPlay = auto;
	}

	#region States

	private class InitState : FSMState<Woz2PickBonus>
	{	
		/// <summary>
		/// Returns any placed picks to their pool and clears the counters, so a new bonus starts at
		/// level 0 with no credits won.
		/// </summary>
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			t.pickMetersGO.SetActive( false );
			t.ResetPicks();
			t.freeSpin.touchToContinueText.SetActive( false );
			t.InitVars();
			t.debugCnt = 0;

			t.curLevel = 0;
		}
	
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			
		}
	}
	
	private class StartState : FSMState<Woz2PickBonus>
	{
		/// <summary>
		/// Runs at the start of each level, first from InitState and then after every win. curLevel
		/// picks the camera move, the path credits and the bad-guy level.
		/// </summary>
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			t.ResetPicks();
			t.ClearPathCredits();
			t.InitPathCredits();

			t.curBadGuyLevel = t.curLevel;

			t.pickPrototype.pickCamAnim.Play( t.pickPrototype.pickAnimClips[t.curLevel].name );
			t.PlayBadGuyAnim( t.badGuyIntros );

			t.StartPathCredits();

			t.PlayMusic( true );

			t.witchAnimBase.Play( t.witchAnimClips[0].name );

			t.witchFirePS.gameObject.SetActive( true );
			t.witchFirePS.Play ();
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{}
	}
	
	private class SetLevelState : FSMState<Woz2PickBonus>
	{
		/// <summary>
		/// Sets up the board for curLevel, then curLevel is raised when this state is left;
		/// everything after it sees the next level's index. IntroState sets no waitTime, so nothing
		/// in this class changes the 0 set here before IntroState's timer transition.
		/// </summary>
		public override void DoBeforeEntering (Woz2PickBonus t)
		{	
			t.pickMetersGO.SetActive(true);

			t.PlayBadGuyAnim( t.badGuyLoops );

			t.InitLevelVars();
			
			t.activeStage = t.pickPrototype.stage[t.curLevel];

			t.curStagePickPositions = t.pickPrototype.positions[t.curLevel].transforms;
			t.PlacePicks( t.activeStage, false );

			t.fsm.waitTime = 0;
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			++t.curLevel;
		}
	}
	
	private class IntroState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering (Woz2PickBonus t)
		{	
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{

		}
	}
	
	private class PickState : FSMState<Woz2PickBonus>
	{
		/// <summary>
		/// Clearing pickButtonIndex keeps PickMadeTrans false until a new press arrives.
		/// </summary>
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			t.EnablePicks(true);

			t.allowPicks = true;

			t.pickButtonIndex = -1;
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			t.winMeter.SetCurrentCredits (0);

		}
	}
	
	private class ShowWitchDefeatedState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering(Woz2PickBonus t)
		{
			t.witchFirePS.Stop();
			t.witchFirePS.gameObject.SetActive( false );

			t.witchSteamPS.gameObject.SetActive( true );
			t.witchSteamPS.Play ();
			
			// The witch's steam plays for 3 seconds before the free spins start.
			t.fsm.waitTime = 3;
		}
		
		public override void DoBeforeLeaving(Woz2PickBonus t)
		{
			((ICamera)t).EnableCamera( false );
		}
	}
	
	private class TransitionToFreeSpinState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering(Woz2PickBonus t)
		{
			t.DoTransition();
			
			t.witchAnimBase.Play( t.witchAnimClips[1].name );
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			
		}
	}
	
	private class FreeSpinState : FSMState<Woz2PickBonus>
	{
		/// <summary>
		/// Starts cNumFreeSpins spins with the same autoplay setting as the pick game;
		/// FreeSpinCompleteTrans then polls the free-spin bonus until it is done.
		/// </summary>
		public override void DoBeforeEntering(Woz2PickBonus t)
		{
			t.pickMetersGO.SetActive (false);

			t.PlayMusic( false );
			
			t.bonusFSRowsActive = 3;

			t.ResetPicks();
			((ICamera)t).EnableCamera( false );

			t.freeSpin.EnableCamera( true );

			t.freeSpin.automaticPlay = t.automaticPlay;
			t.freeSpin.StartBonus ( cNumFreeSpins, true );

			t.freeSpinMultiplierGO.SetActive( true );
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			// The free-spin win is added to the pick and gem credits already won.
			t.creditsWon += t.freeSpin.GetCreditsWon();

			t.witchSteamPS.gameObject.SetActive( false );
			t.witchFirePS.gameObject.SetActive( false );
		}
	}
	
	private class EmptyState : FSMState<Woz2PickBonus>
	{
		
	}
	
	private class RevealState : FSMState<Woz2PickBonus> 
	{
		
		/// <summary>
		/// Shows the awards the player did not pick in black and white, then holds them for 2
		/// seconds.
		/// </summary>
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			for (int i = 0; i < t.activePickObjects.Count; ++i)
			{
				if (!t.activePickObjects[i].picked)
				{
					t.RevealPickObject( t.activePickObjects[i], true );
				}
			}

			t.fsm.waitTime = 2f;
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			
		}
	}
	
	private class RevealPickState : FSMState<Woz2PickBonus> 
	{
		/// <summary>
		/// pickButtonIndex is set by ButtonPressed before PickMadeTrans lets this state begin. Only
		/// credit picks touch the meters; characters and fails only raise the counters that
		/// PicksDoneTrans checks.
		/// </summary>
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			int buttonPress = t.pickButtonIndex;
			t.RevealPickObject (t.activePickObjects[buttonPress], false);

			switch (t.activePickObjects[buttonPress].awardType)
			{
			case CPickObject.EAwardType.EAT_Character:
				t.numGood++;
				break;
			case CPickObject.EAwardType.EAT_Fail:
				t.numBad++;
				break;
			case CPickObject.EAwardType.EAT_Credit:
				t.AddToCreditMeters( t.activePickObjects[buttonPress].credits, 2f, 500 );
				break;
			}
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			// The guy sprites are added on leaving, after the counts for this pick are final.
			t.SetNumBadGuys( t.numBad );
			t.SetNumGoodGuys( t.numGood );
		}
	}

	private class ProgressState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			// Setting bonusCompleted is what BonusDone and IPick.BonusCompleted report to the host
			// after the free spins.
			t.bonusCompleted = true;
			t.fsm.waitTime = 1.5f;
		}

		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
		}
	}

	private class DoneState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			t.pickMetersGO.SetActive (false);

			t.PlayMusic( false );

			t.ResetPicks();
			t.freeSpin.EnableCamera( false );
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{}
	}
	
	private class PickEvalState : FSMState<Woz2PickBonus> 
	{
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			
		}
	}
	
	private class FailPresentState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			t.PlayBadGuyAnim( t.badGuyLoses );

			// Bad-guy level 3 and above gets no attack sound here.
			if (t.curBadGuyLevel < 3)
			{
				t.soundMgr.PlaySound ("mky_attack_b", false, 1f, 1f);
			}
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			
		}
	}
	
	private class WinPresentState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering (Woz2PickBonus t)
		{
			t.PlayBadGuyAnim( t.badGuyWins );

			if (t.curBadGuyLevel < 3)
			{
				t.soundMgr.PlaySound ("mky_exit", false, 1f, 1f);
			}
			else
			{
				t.soundMgr.PlaySound( "witch_laugh", false, 1f, 1f );
			}
		}
		
		public override void DoBeforeLeaving (Woz2PickBonus t)
		{
			
		}
	}
	
	private class WinTransitionState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering(Woz2PickBonus t)
		{
			t.DoTransition();
		}
		
		public override void DoBeforeLeaving(Woz2PickBonus t)
		{
			
		}
	}
	
	private class FailState : FSMState<Woz2PickBonus>
	{
		public override void DoBeforeEntering(Woz2PickBonus t)
		{
			t.pickMetersGO.SetActive (false);
			// A failed bonus also reports completed, keeping the credits won up to this point.
			t.bonusCompleted = true;

			t.PlayMusic( false );
			t.witchFirePS.Stop();
			t.witchFirePS.gameObject.SetActive( false );

			t.ResetPicks();
		}
		
		
		public override void DoBeforeLeaving(Woz2PickBonus t)
		{
			
		}
	}
	#endregion
}
