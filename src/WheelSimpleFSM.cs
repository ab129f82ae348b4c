/*
 * Drives a prize wheel through a state machine that Update ticks every frame. SpinWheel or
 * StartBonus arms a round, and Init then resets the wheel. Start shows the spin signs and waits
 * for the button, a fast enough swipe or autoPlay; when it is left, it launches the SpinWheel
 * coroutine toward the target slice. The coroutine speeds up, slows to a tease speed a few slices
 * short of the stop, then brakes to rest, clicking and reporting to the stop callback as slices
 * pass. Award and Done each wait about a second on waitTime before looping back to Init. SimGame
 * draws a weighted award without animating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WheelSimpleFSM : MonoBehaviour, IWheel {
	/// <summary>
	/// Slice identifiers; eInvalid (-1) is the default target, and when no wheelSyms entry equals
	/// the target the stop is chosen at random.
	/// </summary>
	public enum EWheelPosition {
		eInvalid = -1,
		EWP_0,
		EWP_1,
		EWP_2,
		EWP_3,
		EWP_4,
		EWP_5,
		EWP_6,
		EWP_7,
		EWP_8,
		EWP_9,
		EWP_10,
		EWP_11,
		EWP_12,
		EWP_13,
		EWP_14,
		EWP_15,
		EWP_16,
		EWP_17,
		EWP_18,
		EWP_19,
		EWP_20,
		EWP_21,
		EWP_22,
		EWP_23,
		EWP_24,
		EWP_25,
		EWP_26,
		EWP_27,
		EWP_28,
		EWP_29,
		EWP_30,
		EWP_31
	};

	public Renderer[] wheelSpinSigns;

	public Transform wheelAwardCenter;
	public GameObject wheelTopObject;
	public AnimationClip wheelIntroAnim;
	public AnimationClip wheelOutroAnim;
	public Animation wheelSpinSign;

	public CustomFont awardFont;

	public ButtonScript startSpinButton;
	public SoundMgr soundMgr;
	/// <summary>
	/// Symbol on each slice; its length sets the slice count, and awardAngles uses the same
	/// indexing.
	/// </summary>
	public EWheelPosition[] wheelSyms;

	public delegate void WheelStopDelegate( bool finalStop );
	/// <summary>
	/// Invoked with false on each sound tick while spinning and with true once when the wheel comes
	/// to rest.
	/// </summary>
	WheelStopDelegate wheelStopCB;

	public int[] optionalCreditValues;
	EWheelPosition targetSymbol = EWheelPosition.eInvalid;
	bool soundFadeAtEnd = true;

	/// <summary>
	/// Filled by InitWheelAngles: entry i is 360 minus i slice widths, so 8 slices give 360, 315,
	/// 270 … 45.
	/// </summary>
	float[] awardAngles;
	int[] awardValues;
	bool autoPlay;

	/// <summary>
	/// Set by SetMath and read by SimGame: row 0 holds the base value of each stop, and the
	/// weighted lists are indexed by the adjusted scatter count.
	/// </summary>
	int[][] wheelValues;
	RandomMgr.SWeightedList[] wheelValWList;
	/// <summary>
	/// Maps an award value to every stop index carrying it; cleared and rebuilt on each SimGame
	/// call.
	/// </summary>
	Dictionary<int, List<int>> valueToStopIndexDict =
		new Dictionary<int, List<int>>();

	/// <summary>
	/// When false, Init leaves the wheel at its last rotation instead of snapping it back.
	/// </summary>
	bool resetWheelOnInit = true;

	bool wheelInMotion;
	bool allowSpin;
	/// <summary>
	/// Shared countdown: Award and Done set it to 1 second, Update decrements it while
	/// non-negative, and TimerWaitTrans passes once it drops below zero.
	/// </summary>
	float waitTime;
	bool swipeActive;

	public void SetWheelStopCB( WheelStopDelegate cb ) {
		wheelStopCB = cb;
	}

	bool StartTrans() {
		return start;
	}

	bool AlwaysTrans() {
		return true;
	}
	bool TimerWaitTrans() {
		return waitTime < 0f;
	}
	/// <summary>
	/// Passes at once with no button assigned or in autoPlay; otherwise it waits for ButtonPressed
	/// or for a swipe that set spinTriggered in Update.
	/// </summary>
	bool ButtonPressTransition() {
		if( startSpinButton == null || autoPlay )
			return true;
		return buttonPressed || spinTriggered;
	}
	bool CameraDoneAnimating() {
		return true;
	}
	/// <summary>
	/// wheelInMotion is cleared only at the very end of the SpinWheel coroutine, so Spin holds
	/// until the wheel has stopped.
	/// </summary>
	bool SpinFinishedTrans() {
		return !wheelInMotion;
	}

	class InitState : FSMState<WheelSimpleFSM> {
		/// <summary>
		/// Blocks swipe input and, unless AllowWheelToReset(false) was called, snaps the wheel to
		/// the identity rotation.
		/// </summary>
		public override void DoBeforeEntering( WheelSimpleFSM t ) {
			t.allowSpin = false;
			t.ResetWheels();
		}
		public override void DoBeforeLeaving( WheelSimpleFSM t ) {
		}
	}
	FSMSystem<WheelSimpleFSM> fsm =
		new FSMSystem<WheelSimpleFSM>();
	InitState initState;
	
	class StartState : FSMState<WheelSimpleFSM> {
		/// <summary>
		/// Plays the intro clip if one is set, clears button and swipe triggers left from the
		/// previous round, and enables swipe input and the spin signs.
		/// </summary>
		public override void DoBeforeEntering( WheelSimpleFSM t ) {
			if( t.wheelIntroAnim != null ) {
				t.wheelTopObject.GetComponent< Animation >().clip =
					t.wheelIntroAnim;
				t.wheelTopObject.GetComponent< Animation >().Play();
			}
			
			t.playing = true;
			t.buttonPressed = false;
			
			t.allowSpin = true;

			t.swipeActive = false;
			t.spinTriggered = false;
			t.DisplaySigns( true );
		}
		public override void DoBeforeLeaving( WheelSimpleFSM t ) {
			// Index of the first wheelSyms entry equal to targetSymbol; awardAngles shares this
			// indexing. With no such entry (StartBonus sets no target) the wheel lands on any slice.
			int stop = 0;
			foreach( EWheelPosition pos in t.wheelSyms ) {
				if( pos == t.targetSymbol )
					break;
				stop++;
			}
			if( stop == t.wheelSyms.Length )
				stop = Random.Range( 0, stop );

			// A swipe's measured speed becomes the start velocity with its sign dropped, since
			// spinning swipes measure negative; zero tells SpinWheel to run its own spin-up from
			// rest.
			float vel = t.spinTriggered ? Mathf.Abs( t.spinTriggeredVel ) : 0f;

			Debug.Log( "Stop is on " + stop + " named: " + t.wheelSyms[ stop ].ToString() );

			// The coroutine runs alongside the FSM; Spin state only waits for it to clear
			// wheelInMotion.
			t.StartCoroutine( t.SpinWheel( t.wheelAwardCenter, null,
			                              vel,
			                              t.awardAngles, stop, 0f ) );
			// Turning allowSpin off here stops Update from applying drag rotation while the
			// coroutine drives the wheel.
			t.allowSpin = false;
			t.DisplaySigns( false );
		}
	}
	class SpinState : FSMState<WheelSimpleFSM> {
		public override void DoBeforeEntering( WheelSimpleFSM t ) {
		}
		public override void DoBeforeLeaving( WheelSimpleFSM t ) {
		}
	}
	class StopState : FSMState<WheelSimpleFSM> {
		public override void DoBeforeEntering( WheelSimpleFSM t ) {
		}
		public override void DoBeforeLeaving( WheelSimpleFSM t ) {
		}
	}
	class AwardState : FSMState<WheelSimpleFSM> {
		public override void DoBeforeEntering( WheelSimpleFSM t ) {
			t.waitTime = 1f;
		}
		public override void DoBeforeLeaving( WheelSimpleFSM t ) {
		}
	}
	class PauseState : FSMState<WheelSimpleFSM> {
		public override void DoBeforeEntering( WheelSimpleFSM t ) {
			t.waitTime = 1f;
		}
		public override void DoBeforeLeaving( WheelSimpleFSM t ) {
		}
	}
	class DoneState : FSMState<WheelSimpleFSM> {
		/// <summary>
		/// Plays the outro clip if set, fades all sound over one second unless the round was armed
		/// with soundFadeAtEnd false, and sets done so BonusDone reports true.
		/// </summary>
		public override void DoBeforeEntering( WheelSimpleFSM t ) {
			if ( t.wheelOutroAnim != null ) {
				t.wheelTopObject.GetComponent< Animation >().clip =
					t.wheelOutroAnim;
				t.wheelTopObject.GetComponent< Animation >().Play();
			}
			
			if ( t.soundFadeAtEnd )
				t.soundMgr.FadeStopAll( 1f );

			t.waitTime = 1f;
			t.done = true;
		}
		public override void DoBeforeLeaving( WheelSimpleFSM t ) {
			t.done = true;
			// Clearing start keeps Init from passing StartTrans until SpinWheel or StartBonus arms
			// the next round.
			t.start = false;
		}
	}

	/// <summary>
	/// Spin tuning in degrees: acc is spin-up acceleration per second squared, maxVel the top speed
	/// per second, teaseVel the crawl speed for the last slices, timesAround the extra full turns
	/// added when spinning from rest.
	/// </summary>
	public float acc = 95f;
	public float drag = -0.1f;
	public float maxVel = 400f;
	public float teaseVel = 50f;
	public int timesAround = 4;
	public float innerWheelStopAngleOffset = 15f;
	bool done = true;
	bool start = false;
	bool buttonPressed = false;
	int numScatters;
	int betPerLine;
	int creditsWon = 0;
	int multiplierWon = 0;
	bool playing;
	
	/// <summary>
	/// Wires the loop Init → Start → Spin → Award → Done → Init, each step gated by the transition
	/// predicate given with it.
	/// </summary>
	public void InitFSM() {
		initState = new InitState();
		StartState startState = new StartState();
		SpinState spinState = new SpinState();
		StopState stopState = new StopState();
		AwardState awardState = new AwardState();
		DoneState doneState = new DoneState();
		
		fsm.AddState( initState );
		fsm.AddState( startState );
		fsm.AddState( spinState );
		fsm.AddState( stopState );
		fsm.AddState( awardState );
		fsm.AddState( doneState );
		
		//Intro
		initState.AddTransition( StartTrans, startState );
		startState.AddTransition( ButtonPressTransition, spinState);
		spinState.AddTransition( SpinFinishedTrans, awardState );
		awardState.AddTransition( TimerWaitTrans, doneState );
		doneState.AddTransition( TimerWaitTrans, initState );
	}

	void DisplaySigns( bool en ) {
		foreach( Renderer r in wheelSpinSigns ) {
			r.enabled = en;
		}
	}

	/// <summary>
	/// Reached through the listener registered in Start; presses from other buttons are ignored.
	/// </summary>
	void ButtonPressed( ButtonScript bs ) {
		if( bs == startSpinButton )
			buttonPressed = true;
	}

	void Awake() {
		if( soundMgr == null ) {
			soundMgr = FindObjectOfType( typeof( SoundMgr  ) ) as SoundMgr;
		}
	}

	/// <summary>
	/// The FSM and awardAngles must exist before a spin reads them, so wheelSyms has to be assigned
	/// before this runs.
	/// </summary>
	void Start() {
		rng = RandomMgr.FindMgr();
		

		InitFSM();

		InitWheelAngles();

		start = false;

		if( startSpinButton != null ) {
			startSpinButton.AddListener( gameObject );
		}
	}

	/// <summary>
	/// Used while dragging: adds zRotInc degrees to the wheel's current local Z angle.
	/// </summary>
	public void AddWheelRot( float zRotInc ) {
		float newRot = wheelAwardCenter.localEulerAngles.z + zRotInc;
		wheelAwardCenter.localRotation = Quaternion.Euler( 0f, 0f, newRot );
	}

	List<GameObject> fontStringDump = new List<GameObject>();

	void DeleteStringDump() {
		foreach( GameObject strGo in fontStringDump ) {
			awardFont.DeleteNum( strGo );
		}
		fontStringDump.Clear();
	}

	void InitWheelAngles() {
		awardAngles = new float[ wheelSyms.Length ];
		float angle = 0f;
		for( int i = 0; i < wheelSyms.Length; ++i ) {
			awardAngles[ i ] = angle + 360f;
			angle -= 360f / ( float )wheelSyms.Length;
		}
	}

	float curWheelRot;
	void InitWheelSound( float f ) {
		curWheelRot = f;
	}

	public float wheelAngleSound = 36f;
	public string wheelSFX = string.Empty;
	/// <summary>
	/// Clicks once per wheelAngleSound degrees travelled (36 by default, about ten per turn): when
	/// rot has moved further than that since the last click, it plays wheelSFX or the default
	/// sound, sends a non-final tick to wheelStopCB and re-bases curWheelRot.
	/// </summary>
	void DoWheelSound( float newWheelRot ) {
		float diff = Mathf.Abs( newWheelRot - curWheelRot );

		if( diff > wheelAngleSound ) {
			if( wheelSFX.Length > 0 ) {
				soundMgr.PlaySound( wheelSFX,
				                   false,
				                   0.6f,
				                   1.5f );
			}
			else {
				soundMgr.PlaySound( "wheel_sfx_beep",
				         false,
				         0.6f,
				         1.5f );
			}


			if( wheelStopCB != null ) {
				wheelStopCB.Invoke( false );
			}

			curWheelRot = newWheelRot;
		}
	}

	/// <summary>
	/// Setting every clip state to Clamp makes a looping pulse play to its end and stop instead of
	/// repeating.
	/// </summary>
	void StopWheelPulse( Animation anim ) {
		if( anim != null ) {
			foreach( AnimationState state in anim ) {
				state.wrapMode = WrapMode.Clamp;
			}
		}
	}

	/// <summary>
	/// rot is an unwrapped angle in degrees that grows throughout the spin, and the transform
	/// receives -rot; each loop steps speed and angle once per frame and yields.
	/// </summary>
	IEnumerator SpinWheel( Transform wheelXfm, Transform optionalWheelXfm, float startVel, float []awardAngs, int stop, float wheelStopAngleOffset = 0f ) {
		StopWheelPulse( wheelSpinSign );

		float t = 0f;
		Vector3 eAng = wheelXfm.localEulerAngles;
		float rot = -eAng.z;
		wheelInMotion = true;
		float vel = 0f;
		float curTimesAround = timesAround;
		float curMaxVel = maxVel;
		
		InitWheelSound( rot );

		// From rest the wheel accelerates by acc until it reaches maxVel; with the defaults that
		// takes 400 / 95 ≈ 4.2 seconds.
		if( startVel == 0f ) {
			while ( vel < curMaxVel ) {
				rot += vel * Time.deltaTime;
				vel += acc * Time.deltaTime;
				wheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );

				if( optionalWheelXfm != null ) {
					//the rotation here
					optionalWheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );
				}

				DoWheelSound( rot );

				yield return true;
			}
			
			t = 0;
			while ( t > 0f ) {
				t -= Time.deltaTime;
				rot += curMaxVel * Time.deltaTime;
				wheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );

				if( optionalWheelXfm != null ) {
					//the rotation here
					optionalWheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );
				}

				DoWheelSound( rot );

				yield return true;
			}
		}
		else {
			// A swipe sets both current and peak speed, and the number of extra turns scales with
			// it: below 260 gives 2, below 360 gives 4, otherwise 5; a 300 deg/s swipe gives 4.
			vel = startVel;
			curMaxVel = startVel;

			if( vel < 260 ) {
				curTimesAround = 2f;
			}
			else if( vel < 360 ) {
				curTimesAround = 4f;
			}
			else {
				curTimesAround = 5.0f;
			}
		}

		// With 4 turns the tease speed is teaseVel itself; a 2-turn swipe halves it, 50 → 25.
		float teaseVelNormalized = teaseVel * ( curTimesAround / 4f );
		
		// Target: the slice's angle plus the whole turns already made plus curTimesAround more;
		// e.g. rot 100, slice angle 315, 4 turns gives 315 + (0 + 4) × 360 = 1755.
		float stopAngle = awardAngs[ stop ] + ( Mathf.Floor( rot / 360.0f ) + curTimesAround ) * 360.0f + wheelStopAngleOffset;
		float angleBetweenNodes = 360f / ( float )awardAngs.Length;
		// The tease phase ends 1 to 3 slices before the stop, since the integer upper bound is
		// exclusive.
		int teaseStops = Random.Range( 1, 4 );

		float earlyStopAngle = stopAngle - angleBetweenNodes * teaseStops;
		float distRem = earlyStopAngle - rot;
		// Constant deceleration from v² = v0² + 2ad, chosen to reach tease speed right at
		// earlyStopAngle; e.g. 400 → 50 over 1500 degrees gives (2500 − 160000) / 3000 = −52.5.
		float desiredV = teaseVelNormalized * teaseVelNormalized - curMaxVel * curMaxVel;
		float dAcc = desiredV / ( 2f * distRem );
		
		int recalc = 60;

		// Ends on whichever comes first, tease speed or passing earlyStopAngle; frame-step
		// integration hits neither exactly.
		while ( vel > teaseVelNormalized && rot < earlyStopAngle ) {
			recalc--;
			vel += dAcc * Time.deltaTime;
			rot += vel * Time.deltaTime;
			wheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );
			
			if( optionalWheelXfm != null ) {
				//the rotation here
				optionalWheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );
			}
			
			DoWheelSound( rot );

			yield return true;
		}

		// Second phase brakes from the actual current speed to zero over the remaining distance,
		// using the same formula with a final speed of 0.
		distRem = stopAngle - rot;
		desiredV = 0f - vel * vel;
		dAcc = desiredV / ( 2f * distRem );
		
		recalc = 25;

		while ( vel > 0.025f ) {
			// The deceleration is recomputed from the true remaining distance and speed about
			// every 27 frames, correcting the drift of frame-step integration so the wheel settles
			// near stopAngle.
			if( recalc-- < 0 ) {
				distRem = stopAngle - rot;
				desiredV = 0f - vel * vel;
				dAcc = desiredV / ( 2f * distRem );
				
				recalc = 25;
			}
			vel += dAcc * Time.deltaTime;
			rot += vel * Time.deltaTime;
			wheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );
			
			if( optionalWheelXfm != null ) {
				//the rotation here
				optionalWheelXfm.localRotation = Quaternion.Euler( 0f, 0f, -rot );
			}
			
			DoWheelSound( rot );

			yield return true;
		}
		
		// The final callback fires before wheelInMotion is cleared, so Spin state advances only
		// after listeners have seen the stop.
		if( wheelStopCB != null ) {
			wheelStopCB.Invoke( true );
		}

		soundMgr.PlaySound( "KT_SFX_ONESHOT", false, 1f, 0.75f );

		float distErr = rot - stopAngle;
		wheelInMotion = false;
	}

	/// <summary>
	/// Expresses the pointer relative to the spin button's screen position, or to the bottom centre
	/// when there is no button, projecting with cameraForSpinTouches or else the main camera; y is
	/// made non-negative, so points below the pivot mirror those above.
	/// </summary>
	Vector3 AdjustedMousePos() {
		Vector3 startSpinButtonScreenPos =
			new Vector3( Screen.width * 0.5f, 0f, 0f );

		if( startSpinButton != null ) {
			if( cameraForSpinTouches != null ) {
				startSpinButtonScreenPos = cameraForSpinTouches.WorldToScreenPoint( 
				                                                                   startSpinButton.gameObject.transform.position );
			}
			else {
				startSpinButtonScreenPos = Camera.main.WorldToScreenPoint( startSpinButton.gameObject.transform.position );
			}
			startSpinButtonScreenPos.z = 0f;
		}
		
		Vector3 newMousePos = Input.mousePosition - startSpinButtonScreenPos;
		newMousePos.y = Mathf.Abs( newMousePos.y );
		
		return newMousePos;
	}
	
	Vector3 swipeStartPos;
	float angleAcc;
	float swipeTimeStart;
	bool spinTriggered = false;
	float spinTriggeredVel = 0f;
	
	/// <summary>
	/// Unsigned angle, 0 to 180 degrees, between the pivot-to-pointer directions of the previous
	/// and new positions; the caller supplies the sign.
	/// </summary>
	float AngChange( Vector3 newPos ) {
		Vector3 startN = swipeStartPos;
		startN.Normalize();
		Vector3 newN = newPos;
		newN.Normalize();
		
		return Vector3.Angle( startN, newN );
	}
	
	float fingerNoMoveCountUp = 0f;
	
	/// <summary>
	/// The FSM is ticked first, then the shared countdown, then swipe handling, which runs only
	/// while allowSpin is set during Start.
	/// </summary>
	void Update() {
		fsm.Update( this );
		
		if( waitTime >= 0f ) {
			waitTime -= Time.deltaTime;
		}
		
		if( allowSpin ) {
			if( Input.GetMouseButtonDown( 0 ) ) {
				swipeActive = true;
				swipeStartPos = AdjustedMousePos();
				angleAcc = 0f;
				swipeTimeStart = Time.time;
				fingerNoMoveCountUp = 0f;
			}
			else if( Input.GetMouseButtonUp( 0 ) ) {
				if( swipeActive ) {
					// Average angular speed: accumulated signed degrees over seconds since
					// swipeTimeStart; rightward drags count negative, so −150 degrees in 0.5 s
					// gives −300, which passes the −200 threshold.
					spinTriggeredVel = angleAcc / ( Time.time - swipeTimeStart );
					if( spinTriggeredVel < -200f ) {
						spinTriggered = true;
					}
					
					Debug.LogWarning( "VEL = " + angleAcc / ( Time.time - swipeTimeStart ) );
					
					swipeActive = false;
				}
			}
			else if( swipeActive ) {
				Vector3 newMousePos = AdjustedMousePos();
				
				float cSign = newMousePos.x - swipeStartPos.x;
				float newAng = Mathf.Abs( AngChange( newMousePos ) );
				
				// Only rightward movement adds to angleAcc (as negative degrees) and resets the
				// stall timer.
				if( cSign > 0f ) {
					newAng = -newAng;
					angleAcc += newAng;
					
					fingerNoMoveCountUp = 0;
				}
				else {
					fingerNoMoveCountUp += Time.deltaTime;
					// After 0.4 s without rightward movement swipeTimeStart moves to now on each
					// such frame, so on release angleAcc is divided only by the time since the
					// stall ended.
					if( fingerNoMoveCountUp > 0.4f ) {
						swipeTimeStart = Time.time;
					}
				}
				
				// Leftward or still frames turn the wheel by the unsigned angle, the opposite way
				// to a rightward drag, without adding to the total.
				AddWheelRot( newAng );
				
				// Re-basing each frame makes AngChange measure per-frame increments.
				swipeStartPos = newMousePos;
			}
		}
	}

	void ResetWheels() {
		if( resetWheelOnInit )
			wheelAwardCenter.localRotation = Quaternion.identity;
	}

	public void AllowWheelToReset( bool res ) {
		resetWheelOnInit = res;
	}

	/// <summary>
	/// Forces the FSM back to Init, stores the target slice and options, and sets start so
	/// StartTrans lets Init advance; autoPlay true lets Start pass without input.
	/// </summary>
	public void SpinWheel( EWheelPosition targetSymbol, bool soundFadeAtEnd = true, bool autoPlay = false ) {
		fsm.SetCurrentState( initState );
		
		this.targetSymbol = targetSymbol;
		start = true;
		done = false;
		this.autoPlay = autoPlay;
		
		this.soundFadeAtEnd = soundFadeAtEnd;
	}

	void CamActive( bool show ) {
	}

	public Camera GetCamera() {
		return null;
	}
	
	public void EnableCamera( bool enab ) {
		CamActive( enab );
	}
	
	public void StartMusic() {
	}
	
	public void StartFade( float time ) {
	}

	public Camera cameraForSpinTouches;
	/// <summary>
	/// Scatter count is stored minus 3, so 3 scatters select wheelValWList[0]; the FSM returns to
	/// Init without being armed.
	/// </summary>
	public void InitBonus( int numLines, int betPerLine, int numScatters ) {
		this.numScatters = numScatters - 3;
		this.betPerLine = betPerLine;
		
		fsm.SetCurrentState( initState );
	}
	
	/// <summary>
	/// Arms a round like SpinWheel but keeps the previous targetSymbol, which is eInvalid until
	/// SpinWheel sets one, giving a random slice.
	/// </summary>
	public void StartBonus( int startingCredits ) {
		start = true;
		done = false;
		playing = true;
		creditsWon = startingCredits;
		multiplierWon = 0;
	}
	
	public bool BonusDone() {
		return done;
	}

	RandomMgr rng;

	/// <summary>
	/// Scales row 0 by betPerLine, indexes stops by value (row [5,10,5] at bet 2 gives {10: [0,2],
	/// 20: [1]}), draws a weighted value for the scatter count, picks one matching stop at random
	/// and returns initialCredits plus its award. The drawn value times betPerLine must be a key,
	/// or the lookup throws KeyNotFoundException.
	/// </summary>
	public int SimGame( int initialCredits, int numLines, int betPerLine, int numScatters ) {
		this.numScatters = numScatters - 3;
		
		int credits = initialCredits;
		this.betPerLine = betPerLine;
		awardValues = new int[ wheelValues[ 0 ].Length ];
		valueToStopIndexDict.Clear();
		for( int i = 0; i < awardValues.Length; ++i ) {
			awardValues[ i ] = wheelValues[ 0 ][ i ] * betPerLine;
			if( !valueToStopIndexDict.ContainsKey( awardValues[ i ] ) )
				valueToStopIndexDict[ awardValues[ i ] ] = new List<int>();
			valueToStopIndexDict[ awardValues[ i ] ].Add( i );
		}
		
		int bet = rng.ValueFromWeighted( wheelValWList[ this.numScatters ] ) * betPerLine;
		int optIndexCount = valueToStopIndexDict[ bet ].Count;
		int stopWithBet = valueToStopIndexDict[ bet ][ Random.Range( 0,
		                                                            optIndexCount ) ];
		credits += awardValues[ stopWithBet ];
		
		return credits;
	}

	public int GetCreditsWon() {
		return creditsWon;
	}

	public int GetMultiplierWon() {
		return multiplierWon;
	}
	
	#region Math Interface
	public void SetMath() {
	}
	
	/// <summary>
	/// Must be called before SimGame, which reads both stored arrays.
	/// </summary>
	public void SetMath( int[][] wheelValues, RandomMgr.SWeightedList[] wheelValWList, RandomMgr.SWeightedList [] wheelMultWList ) {
		this.wheelValues = wheelValues;
		this.wheelValWList = wheelValWList;
	}
	#endregion
}
