/*
 * Moves a character along x to reel positions, visiting each stop passed to Perform in turn.
 * Perform resets a small FSM to Init and sets started, and leaving Init builds positionList from
 * the stops. Each Start entry plays the next clip, sets a reel-specific wait and a target that
 * Update approaches at tVel; each Start exit reports the stop's index through reachedStopCB. After
 * the wait the machine waits for the clip to end, then re-enters Start until the list is used up,
 * when Done hides the character and reports −1.
 */
using UnityEngine;
using System.Collections.Generic;

public class WildPlacementController : MonoBehaviour {

	public delegate void ReachedStop( int stopIndex );
	public float tVel = 400f;

	public float[] reelWaitTimes;
	
	public Transform leftSide;
	public Transform rightSide;
	List<int> stopsList = new List<int>();
	
	/// <summary>
	/// Pairs a reel number with the stop's position in the list given to Perform; an index of −1
	/// suppresses the callback.
	/// </summary>
	struct SVectorIndex {
		public int reelIndex;
		public int index;
		
		public SVectorIndex( int reelIndex, int idx = -1 ) {
			this.reelIndex = reelIndex;
			this.index = idx;
		}
	}
	
	List< AnimationClip > animClipList = new List< AnimationClip >();
	public Animation tarzanAnimation;
	public Renderer tarzanRenderer;
	int animClipIndex = 0;
	
	public TextMesh testText;
	
	bool moving = false;
	Vector3 targetVec;
	int stopIndex = 0;
	bool started = false;
	
	List< SVectorIndex > positionList = new List< SVectorIndex >();
	int positionIndex = 0;
	public ReachedStop reachedStopCB;
	
	FSMSystem<WildPlacementController> fsm =
		new FSMSystem<WildPlacementController>();
	InitState initState;
	
	void ResetVars() {
		stopIndex = 0;
		positionIndex = 0;
	}
	
	bool ReachedLastStopTrans() {
		return positionIndex >= positionList.Count;
	}
	
	bool ReachedStopTrans() {
		return !moving;
	}
	
	/// <summary>
	/// Decrements waitTime itself, so the countdown advances only when the FSM evaluates this
	/// predicate.
	/// </summary>
	bool TimerWaitTrans() {
		waitTime -= Time.deltaTime;
		return waitTime <= 0f;
	}
	
	bool AlwaysTrans() {
		return true;
	}
	
	bool StartTransition() {
		return started;
	}
	
	bool AnimationDoneTrans() {
		return !tarzanAnimation.isPlaying;
	}
	
	SoundMgr soundMgr;
	
	class InitState : FSMState< WildPlacementController > {
		public override void DoBeforeEntering( WildPlacementController t ) {
			t.ResetVars();
			t.moving = false;
			// Starts at a random clip; StartState indexes animClipList, so Awake must have
			// collected at least one clip.
			t.animClipIndex = Random.Range( 0, t.animClipList.Count );
		}
		public override void DoBeforeLeaving( WildPlacementController t ) {
			t.BuildPositionList();
		}
	}
	
	class StartState : FSMState< WildPlacementController > {
		public override void DoBeforeEntering( WildPlacementController t ) {
			Debug.LogWarning( "SWING START BEIGIN" );
			
			t.tarzanRenderer.enabled = true;
			t.tarzanAnimation.clip = t.animClipList[ t.animClipIndex ];
			t.tarzanAnimation.Play();
			
			t.waitTime = 1f;
			if( t.positionIndex < t.positionList.Count ) {
				
				t.soundMgr.PlaySound( "tarzan_voice_vb",
				                     false,
				                     0.7f,
				                     1f );
				
				t.soundMgr.PlaySound( "whip 01",
				                     false,
				                     1f,
				                     Random.Range( 1.0f, 2f ) );
				
				// Clip 0 reads wait times in mirrored reel order (4 − reel), other clips directly;
				// the clip checked is the one now playing, and reelWaitTimes needs five entries.
				int reelIndex = 0;
				if( t.animClipIndex != 0 ) {
					reelIndex = t.positionList[ t.positionIndex ].reelIndex;
				}
				else {
					reelIndex = 4 - t.positionList[ t.positionIndex ].reelIndex;
				}
				t.waitTime = t.reelWaitTimes[ reelIndex ];
				
				// The character slides to the stop's reel, spread evenly from leftSide (reel 0)
				// to rightSide (reel 4).
				t.targetVec = Vector3.Lerp( t.leftSide.position, t.rightSide.position, t.positionList[ t.positionIndex ].reelIndex / 4f );
				t.moving = true;
			}
			// Advances the clip index only after the check above, so it looks at the clip now
			// playing.
			t.animClipIndex = ( t.animClipIndex + 1 ) % t.animClipList.Count;
		}
		public override void DoBeforeLeaving( WildPlacementController t ) {
			Debug.LogWarning( "SWING START END" );

			// Reports the stop just reached, then advances, so Start's check sends the machine to
			// Done once the last stop is passed.
			if( t.positionIndex < t.positionList.Count ) {
				if( t.testText != null ) {
					t.testText.text = "Swing " + t.positionIndex;
				}
				
				if( t.positionList[ t.positionIndex ].index >= 0 &&
				   t.reachedStopCB != null ) {
					t.reachedStopCB( t.positionList[ t.positionIndex ].index );
				}
				
				t.positionIndex++;
			}
		}
	}
	
	class BetweenSwingsState : FSMState< WildPlacementController > {
		public override void DoBeforeEntering( WildPlacementController t ) {
		}
	}
	class DoneState : FSMState< WildPlacementController > {
		public override void DoBeforeEntering( WildPlacementController t ) {
			t.tarzanRenderer.enabled = false;
			t.started = false;
			if( t.reachedStopCB != null ) {
				t.reachedStopCB( -1 );
			}
		}
		public override void DoBeforeLeaving( WildPlacementController t ) {
		}
	}
	
	/// <summary>
	/// Start leaves for Done when every stop is visited, otherwise after the wait for
	/// BetweenSwings, which returns to Start when the clip stops playing.
	/// </summary>
	void InitFSM() {
		initState = new InitState();
		StartState startState = new StartState();
		DoneState doneState = new DoneState();
		BetweenSwingsState betweenSwingsState = new BetweenSwingsState();
		
		fsm.AddState( initState );
		fsm.AddState( startState );
		fsm.AddState( doneState );
		fsm.AddState( betweenSwingsState );
		
		initState.AddTransition( StartTransition, startState );
		
		startState.AddTransition( ReachedLastStopTrans, doneState );
		startState.AddTransition( TimerWaitTrans, betweenSwingsState );
		
		betweenSwingsState.AddTransition( AnimationDoneTrans, startState );
	}
	float waitTime;
	
	/// <summary>
	/// Each stop value becomes a reel index paired with its list position; stops [2,0,4] give
	/// (2,0), (0,1), (4,2).
	/// </summary>
	private void BuildPositionList() {
		positionIndex = 0;
		positionList.Clear();
		int i = 0;
		foreach( int symIndex in stopsList ) {
			SVectorIndex newVI = new SVectorIndex( symIndex, i );
			positionList.Add( newVI );
			i++;
		}
	}
	
	public void Reset() {
		fsm.SetCurrentState( initState );
	}
	
	void Start() {
		InitFSM();
	}
	
	/// <summary>
	/// Gathers every clip on tarzanAnimation for rotation and hides the character until a run
	/// starts.
	/// </summary>
	void Awake() {
		if( soundMgr == null ) {
			soundMgr = FindObjectOfType( typeof( SoundMgr  ) ) as SoundMgr;
		}
		
		if( tarzanAnimation != null ) {
			foreach( AnimationState anim in tarzanAnimation ) {
				animClipList.Add( anim.clip );
			}
		}

		if( tarzanRenderer != null ) {
			tarzanRenderer.enabled = false;
		}
	}
	
	void Update() {
		fsm.Update( this );
		
		// Steps x toward targetVec at tVel per second (about 6.7 units per frame at 400 and 60
		// fps), snapping once the gap fits in one step; clearing moving marks arrival, and y and z
		// are left unchanged.
		if( moving ) {
			float diff = targetVec.x - transform.position.x;
			float sign = Mathf.Abs( diff );
			diff = diff > 0f ? 1f : -1f;
			
			if( sign > tVel * Time.deltaTime ) {
				transform.position += new Vector3( diff * tVel * Time.deltaTime, 0f, 0f );
			}
			else {
				transform.position = new Vector3( targetVec.x,
				                                 transform.position.y,
				                                 transform.position.z );
				moving = false;
			}
		}
	}
	
	/// <summary>
	/// stopList is kept by reference, not copied; positionList is built from it only when Init is
	/// left.
	/// </summary>
	public void Perform( List< int > stopList ) {
		Reset();
		stopsList = stopList;
		stopIndex = 0;
		positionIndex = 0;
		started = true;
	}
}
