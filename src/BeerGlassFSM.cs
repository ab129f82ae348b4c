/*
 * Drives one beer glass through a state machine: slide from start to target, slide the pour stream
 * down, pour to a height set by glassLevel, then report done. Perform records the index and level,
 * puts the machine back in InitState and sets started. Update ticks the machine each frame, and
 * each transition is a bool method polling a flag that a coroutine sets. PourRoutine calls
 * levelReachedCB as the fill passes thresholds, and both DoneState and MoveOffscreenRoutine call
 * doEventCB with the glass index. Start gives this glass its own beer and pour material copies, so
 * _RevealAmt changes stay per glass.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeerGlassFSM : MonoBehaviour {
	
	public float glassVelStart = 200.0f;
	public float glassACCStart = 200.0f;

	public float pourVelStart = 200.0f;
	public float pourACCStart = 200.0f;

	public Transform startXfm;
	public Transform targetXfm;
	
	public Transform pourStartXfm;
	public Transform pourStopXfm;

	public TextMesh testText;

	public GameObject beerGlassGO;
	public GameObject glassPF, beerPF, pourPF;
	public GameObject bubblesPF;
	public Transform foamStart, foamStop;

	public Transform[] fontPositions;

	Material levelShaderMaterial, pourShaderMaterial, beerMat;

	/// <summary>
	/// States and transitions are registered in InitFSM and advanced by Update.
	/// </summary>
	FSMSystem<BeerGlassFSM> fsm = new FSMSystem<BeerGlassFSM>();
	public bool doIt = false;
	int index = 0;
	bool moving = false;
	bool started = false;

	int numReelsToExpandTo = 3;
	int glassIndex = 0;
	/// <summary>
	/// Number of awards for this glass; PouringState turns it into a pour target of glassLevel / 4.
	/// </summary>
	int glassLevel = 0;

	public delegate void FinishedAntic(int idx);
	public delegate void ReachedLevelAntic(int idx, int lvl);
	
	public FinishedAntic doEventCB;
	public ReachedLevelAntic levelReachedCB;

	SoundMgr soundMgr;

	/// <summary>
	/// Puts the glass back at its start point, returns the pour stream and bubbles to the pour
	/// start, sets the beer reveal to 0 and the pour reveal to 1.
	/// </summary>
	void ResetVars()
	{
		beerGlassGO.transform.position = startXfm.position;
		pourPF.transform.localPosition = pourStartXfm.localPosition;
		bubblesPF.transform.localPosition = pourStartXfm.localPosition;
		bubblesPF.GetComponent<ParticleSystem>().Stop();
		
		levelShaderMaterial.SetFloat("_RevealAmt", 0.0f);
		pourShaderMaterial.SetFloat("_RevealAmt", 1.0f);
		
		index = 0;
	}
	
	/// <summary>
	/// Moves this object's own transform, not beerGlassGO, from where it is to startXfm over
	/// timeToMove seconds.
	/// </summary>
	IEnumerator MoveOffscreenRoutine(float timeToMove)
	{
		float curTime = 0f;
		
		Vector3 startPos = transform.position;
		Vector3 endPos = startXfm.position;
		
		soundMgr.PlaySound("Whip 01", false, 1.0f,1.0f);
		
		while (curTime < timeToMove)
		{
			float delta = curTime / timeToMove;
			// Slerp treats the positions as vectors from the world origin, so the path arcs around
			// the origin rather than running straight.
			transform.position = Vector3.Slerp(startPos, endPos, delta);
			
			yield return true;
			curTime += Time.deltaTime;
		}
		transform.position = endPos;
		bubblesPF.GetComponent<ParticleSystem>().Stop();
		// The controller waits on this report before moving the next glass offscreen.
		doEventCB(glassIndex);
	}
	
	bool routineDone = false;
	bool pourRoutineDone = false;
	bool pourStart = false;

	/// <summary>
	/// The fill fraction delta rises linearly to target over target × rate seconds. For example,
	/// glassLevel 3 gives target 0.75 and a 3-second pour, and at 1.5 s delta is 0.375 while delta1
	/// is 0.5.
	/// </summary>
	IEnumerator PourRoutine(Material pourMat, float target, float rate, Material spigotMat, float[] fillLevels, GameObject bubblesGO)
	{
		float delta = 0.0f;
		float delta1 = 0.0f;
		float endTime = target*rate;
		
		float curTime = 0f;
		
		int fillLevelIndex = 0;

		float spigotScale = Mathf.Max(2f*target,1f);

		soundMgr.PlaySound("BeerPourLoop", true, 0.55f,1.0f);

		bubblesGO.GetComponent<ParticleSystem>().Play();

		while (delta < target)
		{
			bubblesGO.transform.position = Vector3.Lerp(foamStart.position, foamStop.position, delta); 
			bubblesGO.transform.localScale = Vector3.Lerp(foamStart.localScale, foamStop.localScale, delta); 
			pourMat.SetFloat("_RevealAmt", delta);
			// The spigot reveal falls from 1.5 toward 0.5 as delta1 goes from 0 to 1, then is set
			// to 0 once the pour ends.
			spigotMat.SetFloat("_RevealAmt", 1.5f - delta1);
		
			yield return true;
			curTime += Time.deltaTime;
			
			delta1 =  curTime/endTime;
			delta = curTime/endTime*target;
			
			// At most one threshold fires per frame. With thresholds 0.2, 0.45, 0.7 and 0.95, a
			// target of 0.75 fires three levels and 1.0 fires four. Above 1.0 there are still only
			// four.
			if (fillLevelIndex < fillLevels.Length && delta >= fillLevels[fillLevelIndex])
			{
				if (levelReachedCB != null)
					levelReachedCB(glassIndex, fillLevelIndex); 

				fillLevelIndex++;
			}
		}
		
		pourMat.SetFloat("_RevealAmt", target);
		spigotMat.SetFloat("_RevealAmt", 0.0f);

		soundMgr.StopSound("BeerPourLoop");
		
		pourRoutineDone = true;
	}
	
	
	/// <summary>
	/// Accelerates go along a fixed direction until it crosses the plane through the target normal
	/// to that direction, then snaps it onto the target. In local space the direction is the
	/// target's local position itself, not the offset from the current position.
	/// </summary>
	IEnumerator MoveGoRoutine(bool localSpace, Transform tXfm, float vel, float acc, GameObject go)
	{
		Vector3 curPos = localSpace ? go.transform.localPosition : go.transform.position;
		Vector3 pDir = localSpace ? (tXfm.localPosition) : ((tXfm.position) - curPos);
		pDir.Normalize();
		
		Plane testPlane = new Plane(pDir, localSpace ? tXfm.localPosition : tXfm.position);
		
		vel = Mathf.Abs(vel);
		acc = Mathf.Abs(acc);
		
		
		// Both distances start equal, so an object already on the plane counts as crossed at once
		// and is snapped.
		float distBefore = testPlane.GetDistanceToPoint(curPos);
		float distAfter = testPlane.GetDistanceToPoint(curPos);

		if (!localSpace) {
			soundMgr.PlaySound("Whip 01", false, 0.5f, 1.0f);
		}
		
		bool spannedPlane = (distBefore >= 0 && distAfter <= 0) || (distBefore <= 0 && distAfter >= 0);
		while (!spannedPlane)
		{
			vel += acc*Time.deltaTime;
			curPos += pDir*(vel*Time.deltaTime);
			
			if (localSpace)
				go.transform.localPosition = curPos;
			else
				go.transform.position = curPos;
			
			distAfter = testPlane.GetDistanceToPoint(curPos);
			// A crossing is a sign change between consecutive frames; distBefore is updated only
			// after the test.
			spannedPlane = (distBefore >= 0 && distAfter <= 0) || (distBefore <= 0 && distAfter >= 0);
			distBefore = distAfter;
			
			yield return true;
		}
		
		if (localSpace) {
			go.transform.localPosition = tXfm.localPosition;
		}
		else {
			go.transform.position = tXfm.position;
			soundMgr.PlaySound("BeerGlassHitV1", false, 1.0f, UnityEngine.Random.Range(0.95f, 1.05f));
		}
		
		// Polled by RoutineDoneTrans, which moves StartState on to PourStartState.
		routineDone = true;
	}

	
	bool ReachedStopTrans()
	{
		return (!moving);
	}
	
	float waitTime = 0;
	/// <summary>
	/// Counts down only while it is being polled, that is, while PourStartState is current.
	/// </summary>
	bool TimerWaitTrans()
	{
		waitTime -= Time.deltaTime;
		return (waitTime <= 0);
	}
	
	
	bool AlwaysTrans()
	{
		return true;
	}
	
	bool StartTransition()
	{
		return started;
	}
	
	bool RoutineDoneTrans()
	{
		return routineDone;
	}

	bool PourRoutineDoneTrans()
	{
		return pourRoutineDone;
	}

	/// <summary>
	/// Leaving InitState is what launches the glass's slide to targetXfm.
	/// </summary>
	class InitState : FSMState<BeerGlassFSM> 
	{
		public override void DoBeforeEntering(BeerGlassFSM t)
		{
			t.ResetVars();
			t.moving = false;
		}
		
		public override void DoBeforeLeaving(BeerGlassFSM t)
		{
			t.routineDone = false; 
			t.StartCoroutine(t.MoveGoRoutine(false, t.targetXfm, t.glassVelStart, t.glassACCStart, t.beerGlassGO));
		}
	}
	
	class StartState : FSMState<BeerGlassFSM> 
	{
		public override void DoBeforeEntering(BeerGlassFSM t)
		{
			t.waitTime = 1.0f + UnityEngine.Random.Range(0f,0.7f);
		}
		
		public override void DoBeforeLeaving(BeerGlassFSM t)
		{
		}
	}
	

	class PourStartState : FSMState<BeerGlassFSM> 
	{
		public override void DoBeforeEntering(BeerGlassFSM t)
		{
			t.pourStart=true;
			t.routineDone = false;
			t.StartCoroutine(t.MoveGoRoutine(true, t.pourStopXfm, t.pourVelStart, t.pourACCStart, t.pourPF));
			// The pour begins 0.15 s after the stream starts moving, whether or not the stream has
			// arrived.
			t.waitTime = 0.15f;
		}
		
		public override void DoBeforeLeaving(BeerGlassFSM t)
		{
		}
	}

	class PouringState : FSMState<BeerGlassFSM> 
	{
		public override void DoBeforeEntering(BeerGlassFSM t)
		{
			const float pourRate = 4.0f;
			// For example, glassLevel 2 gives a target fill of 0.5.
			float target = ((float)t.glassLevel / 4.0f);
			
			t.pourRoutineDone = false;
			List<float> fillLevels = new List<float>();
			fillLevels.Add(0.2f);
			fillLevels.Add(0.45f);
			fillLevels.Add(0.7f);
			fillLevels.Add(0.95f);
			
			t.StartCoroutine(t.PourRoutine(t.levelShaderMaterial, target, pourRate, t.pourShaderMaterial, fillLevels.ToArray(), t.bubblesPF));
		}
		
		public override void DoBeforeLeaving(BeerGlassFSM t)
		{
		}
	}
	
	class DoneState : FSMState<BeerGlassFSM> 
	{
		public override void DoBeforeEntering(BeerGlassFSM t)
		{
			// Clearing started keeps InitState from advancing after a later Reset until Perform
			// sets it again.
			t.started = false;

			if (t.doEventCB != null)
			{
				t.doEventCB(t.glassIndex);
			}
		}
		
		public override void DoBeforeLeaving(BeerGlassFSM t)
		{
		}
	}
	
	InitState initState;
	
	/// <summary>
	/// ResetBonus in the controller and Perform both call this to return the glass to InitState.
	/// </summary>
	public void Reset()
	{
		fsm.SetCurrentState(initState);
	}
	
	/// <summary>
	/// The materials are copied before InitFSM so that ResetVars, run on entering InitState, has
	/// materials to set.
	/// </summary>
	void Start ()
	{
		if (levelShaderMaterial == null)
		{
			levelShaderMaterial = new Material(beerPF.GetComponent<Renderer>().material);
			beerPF.GetComponent<Renderer>().material = levelShaderMaterial;
		}
		if (pourShaderMaterial == null)
		{
			pourShaderMaterial = new Material(pourPF.GetComponent<Renderer>().material);
			pourPF.GetComponent<Renderer>().material = pourShaderMaterial;
		}

		InitFSM();
	}

    /// <summary>
    /// The sound manager is looked up in Awake so the coroutines have it before any Perform call.
    /// </summary>
    void Awake ()
	{
		if(soundMgr == null)
		{
			soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		}
	}
	
	// add an update to update the FSM
	void Update () {
		fsm.Update(this);
		
		if (doIt)
		{
			doIt = false;
			// Inspector test trigger that plays one glass with a random level from 1 to 4.
			Perform(startXfm, targetXfm, 0, UnityEngine.Random.Range(1,5));
		}
	}
	
	public void MoveOffscreen(int index)
	{
		StartCoroutine(MoveOffscreenRoutine(0.2f));
	}
	
	public void Perform(Transform strtXfm, Transform destXfm, int index, int numSyms)
	{
		glassIndex = index;
		glassLevel = numSyms;

		startXfm  = strtXfm;
		targetXfm  = destXfm;

		// Reset runs before started is set, so InitState is entered first and only then advances
		// on the next tick.
		Reset();
		
		started = true;
	}

	private void InitFSM()
	{
		initState = new InitState();
		StartState startState = new StartState();
		PourStartState pourStartState = new PourStartState();
		PouringState pourState = new PouringState();
		DoneState doneState = new DoneState();
	   
		// add states to the FSM
		fsm.AddState(initState);
		fsm.AddState(startState);
		fsm.AddState(pourStartState);
		fsm.AddState(pourState);
		fsm.AddState(doneState);

		// add the transitions to each state
		initState.AddTransition(StartTransition, startState);
		startState.AddTransition(RoutineDoneTrans, pourStartState);
		pourStartState.AddTransition(TimerWaitTrans, pourState);
		pourState.AddTransition(PourRoutineDoneTrans, doneState);
	}
}
