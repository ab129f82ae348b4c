/*
 * Moves this object horizontally toward targetVec at tVel units per second, and sequences the
 * effect through a small state machine. Perform stores the stop list and optional house reel
 * index, resets the machine to its init state and sets started, which lets the init state move on.
 * The coroutines and Update share targetVec and moving: a coroutine or state sets a target and
 * raises moving, then waits until Update clears it on arrival. Both branches also cross-fade a
 * material value and swap two cameras, and the machine leaves the house or sweep state only after
 * the fade back ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives a tornado across the reels through a small state machine: init, start, then either the
/// house drop and a visit to each listed stop, or the plain sweep, then done.
/// </summary>
public class TornadoController : MonoBehaviour {
	/// <summary>
	/// Called with a stop's position in the stop list as the tornado reaches it, and with -1 once
	/// the whole effect has finished.
	/// </summary>
	public delegate void   ReachedStop(int stopIndex);

	public TornadoShaderUpdate  tornadoUpdate;
	/// <summary>
	/// Indexed both by the values in the stop list and by tornadoHouseIndex, so every such value
	/// must be a valid index into this array.
	/// </summary>
	public Transform[] reelStops;
	/// <summary>
	/// Only the x of leftSide and rightSide is used as a target; the tornado is parked at rightSide
	/// on init and its last leg heads to leftSide.
	/// </summary>
	public Transform leftSide;
	public Transform rightSide;
	private Renderer[] tornadoRenderers;

	private List<int>     stopsList = new List<int>();
	/// <summary>
	/// Horizontal speed in world units per second; at 400 and a 0.02 s frame the tornado steps 8
	/// units.
	/// </summary>
	public float tVel = 400f;
	public Animation    houseAnimation;
	public AnimationClip[]  houseAnimationClips;
	public Transform    houseTornadoBase;
	public Material     kansasMaterial;
	public Camera       baseBGCam;
	public Camera       kansasCam;

	/// <summary>
	/// Raised by whoever sets a new targetVec and cleared only by Update on arrival; the coroutine
	/// wait loops and ReachedStopTrans poll it.
	/// </summary>
	private bool    moving;
	private Vector3 targetVec;
	private int     stopIndex;
	/// <summary>
	/// The start state takes the house branch when this is 0 or more; both antic routines set it
	/// back to -1 before their fade back.
	/// </summary>
	public int 	tornadoHouseIndex = -1;
	private bool    started;
	
	public ReachedStop              reachedStopCB;

	private SoundMgr                soundMgr;

	/// <summary>
	/// Values matching the marker indices stored in positionList: -1 for the closing leg to
	/// leftSide, -2 for the point where tracking stops.
	/// </summary>
	private enum ETornadoEvent : int {
		ETE_ignore = -1,
		ETE_fullgrey = -2,
	};
	
	FSMSystem<TornadoController>	fsm = new FSMSystem<TornadoController>();
	private InitState               initState;
	private float                   waitTime;

	public bool                     houseAnticDone;
	public bool                     houseDropping;
	public bool                     fadingRoutineActive;

	/// <summary>
	/// A target position plus either the entry's position in the stop list or one of the negative
	/// markers.
	/// </summary>
	private struct SVectorIndex
	{
		public Vector3  pos;
		public int      index;
		public SVectorIndex(Vector3 p, int idx = -1){pos=p; index=idx;}
	};

	private List<SVectorIndex>  positionList = new List<SVectorIndex>();
	private int positionIndex;

	private void ResetVars()
	{
		stopIndex = 0;
		positionIndex = 0;
	}

	private void PerformShuffleAntic()
	{
		houseAnticDone = false;
		fadingRoutineActive = true;
		StartCoroutine(PerformShuffleRoutine());
		StartCoroutine(FadeKansasBGRoutine(1.0f, kansasMaterial, 1.0f, baseBGCam, kansasCam));

	}

	/// <summary>
	/// A target above 0.5 turns the Kansas camera on before the fade and the base camera off after
	/// it; any lower target does the reverse.
	/// </summary>
	private IEnumerator FadeKansasBGRoutine(float tgt, Material mat, float timeToFade, Camera bgCam, Camera kansasCam)
	{
		if (tgt > 0.5f)
		{
			kansasCam.enabled = true;
		}
		else
		{
			bgCam.enabled = true;
		}
		float   start = mat.GetFloat("_MultColor");
		float   curTime = 0f;
		// Lerps from the material's current value; with timeToFade 1 and 0.25 s frames the
		// fractions are 0, 0.25, 0.5 and 0.75, then the value is set exactly to tgt.
		while (curTime < timeToFade)
		{
			mat.SetFloat("_MultColor", Mathf.Lerp(start, tgt, Mathf.Min(curTime/timeToFade,1f)));
			curTime += Time.deltaTime;
			yield return true;
		}
		mat.SetFloat("_MultColor", tgt);
		if (tgt > 0.5f)
		{
			bgCam.enabled = false;	
		}
		else
		{
			kansasCam.enabled = false;			
		}
		// HouseAnticDoneTrans waits on this flag, so the state machine only leaves the house or sweep
		// state once the fade back has finished.
		fadingRoutineActive = false;
	}

	/// <summary>
	/// Waits one second, sweeps to leftSide and then to rightSide, each leg waiting for Update to
	/// clear moving.
	/// </summary>
	private IEnumerator PerformShuffleRoutine()
	{
		yield return new WaitForSeconds(1.0f);
		targetVec = leftSide.position;
		moving = true;
		while (moving)
		{
			yield return true;
		}
		targetVec = rightSide.position;
		moving = true;
		while (moving)
		{
			yield return true;			
		}
		houseAnticDone = true;
		started = false;
		tornadoHouseIndex = -1;
		// houseAnticDone is already true here, so raising this flag again before the fade back
		// keeps HouseAnticDoneTrans false until that fade finishes.
		fadingRoutineActive = true;
		StartCoroutine(FadeKansasBGRoutine(0.0f, kansasMaterial, 1.0f, baseBGCam, kansasCam));
	}

	private void PerformHouseAntic()
	{
		houseDropping = false;
		houseAnticDone = false;
		fadingRoutineActive = true;
		StartCoroutine(PerformHouseRoutine(tornadoHouseIndex));
		StartCoroutine(FadeKansasBGRoutine(1.0f, kansasMaterial, 1.0f, baseBGCam, kansasCam));
	}

	/// <summary>
	/// The house is parented to the tornado so it rides along while the first clip plays, then is
	/// left at the house reel stop for the second clip.
	/// </summary>
	private IEnumerator PerformHouseRoutine(int houseReelIndex)
	{
		yield return new WaitForSeconds(1.0f);
		houseTornadoBase.gameObject.SetActive(true);
		houseTornadoBase.parent = transform;
		houseTornadoBase.localPosition = Vector3.zero;
		targetVec = leftSide.position;
		moving = true;    //move tornado to offscreen position to start animation
		// The first clip starts 0.3 to 0.5 s after the move toward leftSide begins.
		yield return new WaitForSeconds(0.1f + UnityEngine.Random.Range(0.2f, 0.4f));
		houseAnimation.Play(houseAnimationClips[0].name);
		while (moving) 
		{
			yield return true;
		}
		targetVec = rightSide.position;     // finish moving house across and drop it
		moving = true;
		// The move toward rightSide runs while this loop waits for the first clip to end.
		while (houseAnimation.isPlaying) 
		{
			yield return true;
		}
		yield return new WaitForSeconds(0.00f + UnityEngine.Random.Range(0.25f, 0.4f));
		// Unparenting before placing keeps the house at the reel stop while the tornado carries
		// on.
		houseTornadoBase.parent = null;
		houseTornadoBase.position = reelStops[tornadoHouseIndex].position;
		houseAnimation.Play(houseAnimationClips[1].name);
		yield return new WaitForSeconds(0.125f*3.0f);   // play whipping sound at end of anim
		soundMgr.PlaySound("Whip 01", false, 1.0f, 1.0f/3.0f);
		yield return new WaitForSeconds(0.125f*3.0f);
		// Raised 0.75 s into the second clip, after the whip sound at 0.375 s.
		houseDropping = true;
		while (houseAnimation.isPlaying) 
		{
			yield return true;
		}
		houseAnticDone = true;
		tornadoHouseIndex = -1;
		started = false;
		houseTornadoBase.gameObject.SetActive(false);
		fadingRoutineActive = true;
		StartCoroutine(FadeKansasBGRoutine(0.0f, kansasMaterial, 1.0f, baseBGCam, kansasCam));
	}

	private bool 	TornadoHouseTrans()
	{
		return (tornadoHouseIndex >= 0);
	}

	private bool    HouseAnticDoneTrans()
	{
		return (houseAnticDone && !fadingRoutineActive);
	}

	private bool    TrackTrans()
	{
		return !TornadoHouseTrans();
	}

	/// <summary>
	/// True once every entry, including the closing -1 marker, has been reached and consumed.
	/// </summary>
	private bool    ReachedLastStopTrans()
	{
		return positionIndex >= positionList.Count;
	}
	
	private bool    ReachedStopTrans()
	{
		return !moving;
	}

	/// <summary>
	/// Each evaluation spends the frame's delta time, so it turns true once waitTime has counted
	/// down to zero or below.
	/// </summary>
	private bool    TimerWaitTrans()
	{
		waitTime -= Time.deltaTime;
		return waitTime <= 0.0f;
	}

	private bool    AlwaysTrans()
	{
		return true;
	}

	private bool    StartTransition()
	{
		return started;
	}

	/// <summary>
	/// Flow: init to start when started is set, start to house or sweep by tornadoHouseIndex, sweep
	/// straight to done, house to the end-house state, which returns to itself on each arrival and
	/// goes to done after the last entry.
	/// </summary>
	private void    InitFSM()
	{
		initState = new InitState();
		var startState = new StartState();
		StartTrackState startTrackState = new StartTrackState();
		StartHouseState startHouseState = new StartHouseState();
		EndHouseState endHouseState = new EndHouseState();
		DoneState   doneState = new DoneState();
		fsm.AddState(initState);
		fsm.AddState(startTrackState);
		fsm.AddState(startState);
		fsm.AddState(doneState);
		fsm.AddState(startHouseState);
		fsm.AddState(endHouseState);
		initState.AddTransition(StartTransition, startState);
		startState.AddTransition(TornadoHouseTrans, startHouseState);
		startState.AddTransition(TrackTrans, startTrackState);
		startHouseState.AddTransition(HouseAnticDoneTrans, endHouseState);
		endHouseState.AddTransition(ReachedLastStopTrans, doneState);
		endHouseState.AddTransition(ReachedStopTrans, endHouseState);
		startTrackState.AddTransition(HouseAnticDoneTrans, doneState);
	}

	/// <summary>
	/// With five stops the entries get indices 0 to 4, dropPos is 5/4 = 1, so the grey marker goes
	/// second, and the -1 marker is appended for seven entries; with three stops dropPos is 0 and
	/// grey comes first.
	/// </summary>
	private void    BuildPositionListTrack()
	{
		positionIndex = 0;
		positionList.Clear();
		int idx = 0;
		foreach (int ss in stopsList)
		{
			SVectorIndex  vi = new SVectorIndex(reelStops[ss].position, idx++);
			positionList.Add(vi);
		}
		int dropPos = positionList.Count/4;
		SVectorIndex    mid = new SVectorIndex(leftSide.position, -2); // full grey
		positionList.Insert(dropPos, mid);
		mid = new SVectorIndex(leftSide.position, -1);
		positionList.Add(mid);
	}

	public void Reset()
	{
		fsm.SetCurrentState(initState);
	}

	public void     FadeOffEffect()
	{
		tornadoUpdate.FadeOffEffect();
	}

	public void EffectEnable(bool en)
	{
		tornadoUpdate.EffectEnable(en);
	}
	
	/// <summary>
	/// Runs after Awake, so the house base is already inactive when the renderers are collected and
	/// hidden.
	/// </summary>
	void Start () {
		InitFSM();
		tornadoRenderers = this.GetComponentsInChildren<Renderer>();
		Show(false);
	}

	void Awake()
	{
		houseTornadoBase.gameObject.SetActive(false);
		if (soundMgr == null)
		{
			soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		}
	}

	// Update is called once per frame
	void Update () {
		// The machine runs before the mover, so a target set by a state hook starts moving this
		// same frame.
		fsm.Update(this);

		if (moving)
		{
			float   diff = targetVec.x - transform.position.x;
			float   diffM = Mathf.Abs(diff);
			// Only the sign of the gap is kept; its size was saved in diffM.
			diff = (diff > 0.0f)?1.0f:-1.0f;
			// When a full step would reach or pass the target, x snaps to it and moving clears, so
			// the tornado never overshoots.
			if (diffM > tVel * Time.deltaTime)
            {
				transform.position += new Vector3(diff * tVel * Time.deltaTime, 0f, 0f);  
            }
            else
            {
				transform.position = new Vector3(targetVec.x, transform.position.y, transform.position.z);
				moving = false;
            }
		}

	}

	public void Show(bool show)
	{
		foreach (Renderer rend in tornadoRenderers)
		{
			rend.enabled = show;
		}
	}

	/// <summary>
	/// tornadoHouseIndex is set before Reset and the stop list after it; neither is read until the
	/// init state is left once started is true.
	/// </summary>
	public void Perform(List<int> stopList, int tornadoHouseReelIndex = -1)
	{
		tornadoHouseIndex = tornadoHouseReelIndex;

		Reset();

		// The caller's list is kept by reference, so later changes to it show up when the position
		// list is built.
		stopsList = stopList;
		stopIndex = 0;

		positionIndex = 0;
		started = true;
	}

	///////////////////////////////////////////////////////////////
	// local fsm state classes
	//
	///////////////////////////////////////////////////////////////
	//
	private class InitState : FSMState<TornadoController>
	{
		public InitState()
		{
		}
		/// <summary>
		/// Parks the tornado hidden at rightSide with tracking off, so the rainbow shader value
		/// stops following it.
		/// </summary>
		public override void DoBeforeEntering(TornadoController t)
		{
			t.ResetVars();
			t.Show(false);
			t.targetVec = t.rightSide.position;
			t.transform.position = t.rightSide.position;
			t.tornadoUpdate.Track(false);
			t.moving = false;
			t.houseDropping = false;
			t.houseAnticDone = false;
		}
		public override void DoBeforeLeaving(TornadoController t)
		{
			// The position list is built only for the house branch; the sweep never reads it.
			if (t.tornadoHouseIndex > -1)
			{
				t.BuildPositionListTrack();
			}
			t.Show(true);
			t.tornadoUpdate.Track(true);
			t.tornadoUpdate.EffectEnable(true);
			t.soundMgr.PlaySound("base_feature_tornado_intro", false, 0.9f, 1f);
			t.soundMgr.PlaySound("base_feature_tornado_loop", true, 0.9f, 1f);
		}
	}
	private class StartState : FSMState<TornadoController>
	{
		public StartState()
		{
		}
		public override void DoBeforeEntering(TornadoController t)
		{
	    }
		public override void DoBeforeLeaving(TornadoController t)
		{
 		}
	}

	private class EndHouseState : FSMState<TornadoController>
	{
		public EndHouseState()
		{
		}
		/// <summary>
		/// Aims the mover at the current entry; the arrival self-transition then re-enters here
		/// with the next entry.
		/// </summary>
		public override void DoBeforeEntering(TornadoController t)
		{
			if (t.positionIndex < t.positionList.Count)
			{
				t.targetVec = t.positionList[t.positionIndex].pos;
				t.moving = true;
			}
	    }
		/// <summary>
		/// Acts on the entry just reached: -2 stops tracking, an index of 0 or more is passed to
		/// reachedStopCB, and -1 does nothing, then the index advances.
		/// </summary>
		public override void DoBeforeLeaving(TornadoController t)
		{
			if (t.positionIndex < t.positionList.Count)
			{
				if (t.positionList[t.positionIndex].index == -2)
				{	// stop rainbow effect
					t.tornadoUpdate.Track(false);
				}
				else if (t.positionList[t.positionIndex].index >= 0)
				{
					if (t.reachedStopCB != null)
					{
						t.reachedStopCB(t.positionList[t.positionIndex].index);  // actual tornado token
					}
				}
				t.positionIndex++;
			}
 		}		
	}
	
	private class StartHouseState : FSMState<TornadoController>
	{
		public StartHouseState()
		{
		}
		public override void DoBeforeEntering(TornadoController t)
		{
			t.PerformHouseAntic();
	    }
		public override void DoBeforeLeaving(TornadoController t)
		{
 		}
	}
	
	private class StartTrackState : FSMState<TornadoController>
	{
		public StartTrackState()
		{
		}
		public override void DoBeforeEntering(TornadoController t)
		{
			t.PerformShuffleAntic();
	    }
		public override void DoBeforeLeaving(TornadoController t)
		{
 		}
	}
	
	private class DoneState : FSMState<TornadoController>
	{
		public DoneState()
		{
		}
		/// <summary>
		/// Hides the tornado, fades the loop sound over 2 s, and clears started so init will not
		/// leave again until the next Perform.
		/// </summary>
		public override void DoBeforeEntering(TornadoController t)
		{
			t.Show(false);
			t.soundMgr.FadeStopSound("base_feature_tornado_loop", 2.0f);
			t.started = false;
			if (t.reachedStopCB != null)
			{
				t.reachedStopCB(-1);  // done signal
			}
		}
		public override void DoBeforeLeaving(TornadoController t)
		{
 		}
	}
}
