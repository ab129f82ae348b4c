/*
 * Drives one rotating reel: Init lays out nodes evenly on a circle around the x axis, Start builds
 * a pool of sprites per stop and the state machine, and each Update steps the machine, turns the
 * reel by curAngle and moves pooled sprites onto the nodes near the center. The nested states and
 * their transition predicates all read and write this component's fields (velocity, curAngle,
 * sleepWait and the flags), running Ready, SpinWait, Hitching, SpinningUp, Spinning, Splicing,
 * Bounce, Results and back to Ready. Spin and SkillStop only set flags that those predicates pick
 * up, while ReadyToSpin, ReadyToSkillStop and DoneSpinning report progress outward. The target
 * stop is reached by splicing the symbol two before it onto the wheel when spinning ends, letting
 * the reel run until the target reaches center, then snapping the angle. Start derives its angle
 * conversion from radius, which Init computes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class ReelGameObjectFSM : MonoBehaviour, IReelGameObject {
	
	//Reel FSM Start	
	
	private class ReadyState : FSMState<ReelGameObjectFSM>
	{
		/// <summary>
		/// Entry clears both request flags, so a Spin or SkillStop call made before Ready is
		/// re-entered is dropped rather than restarting the reel at once.
		/// </summary>
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("ReadyState");
			t.spin 				= false;
			t.skillStop 		= false;
			t.readyToSpin 		= true;
		}
	}
	
	private class SpinWaitState : FSMState<ReelGameObjectFSM>
	{
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("SpinWaitState");
			// sleepWait is counted down by TimerWaitTransition, so with a delay of 0.3 the reel
			// stays here for about 0.3 seconds of evaluated frames.
			t.sleepWait 		= t.curStartLag;
			t.readyToSpin 		= false;
		}
	}
	
	private class HitchingState : FSMState<ReelGameObjectFSM>
	{
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("HitchingState");
			t.velocity 			= Vector3.zero;
			t.hitchStartPos 	= Vector3.zero;		
		}
		
		/// <summary>
		/// hitchAcc is negative in y, so velocity.y goes negative and ReelUpdate raises curAngle,
		/// backing the reel up. With the Start values (-2850, distance 80), 0.5*2850*t*t passes 80
		/// after about 0.24 seconds.
		/// </summary>
		public override void Update(ReelGameObjectFSM t)
		{
			t.velocity 			+= t.hitchAcc * Time.deltaTime;	//accelerate downwards
			
			t.hitchStartPos 	+= t.velocity * Time.deltaTime;
		}
		
		public override void DoBeforeLeaving(ReelGameObjectFSM t)
		{
			// Zeroed on leaving so SpinningUp accelerates from rest rather than from the backward
			// hitch speed.
			t.velocity 			= Vector3.zero;
		}
	}
	
	private class SpinningUpState : FSMState<ReelGameObjectFSM>
	{
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("SpinningUpState");
		}
		
		public override void Update(ReelGameObjectFSM t)
		{
			// With spinAcc 3150 and maxSpinVelocity 2100 from Start, SpinUpDoneTransition fires
			// after roughly 0.67 seconds.
			t.velocity 			+= t.spinAcc * Time.deltaTime;
		}
		
		public override void DoBeforeLeaving(ReelGameObjectFSM t)
		{
			// Snaps velocity to exactly maxSpinVelocity along spinAcc's direction, dropping
			// whatever the last frame overshot, and reloads sleepWait so SpinningState's timer
			// runs for spinDuration.
			t.velocity 			=  t.spinAcc;
            t.velocity.Normalize();
			t.velocity			*= t.maxSpinVelocity;
			t.sleepWait  		= t.spinDuration;
			t.readyToSkillStop 	= true;
		}
	}
	
	private class SpinningState : FSMState<ReelGameObjectFSM>
	{
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("SpinningState");
		}
		
		public override void DoBeforeLeaving(ReelGameObjectFSM t)
		{
			// SetSplice must run as spinning ends: it invalidates the stop indexes of every queued
			// symbol and appends the spliced one, so only symbols added from here on can satisfy
			// CenterSymbolStopMatchTransition. Velocity is left at full speed, so the reel keeps
			// turning through Splicing.
			t.readyToSkillStop 	= false;
			t.SetSplice();
		}
	}
	
	//State that positions the movement to cancel out the inteprolation errors
	private class SplicingState : FSMState<ReelGameObjectFSM>
	{
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("SplicingState");
		}
		
		public override void DoBeforeLeaving(ReelGameObjectFSM t)
		{
			// centerSym is the entry whose stop just matched at center; it becomes the target that
			// BounceTransition aligns to, and bounceTime restarts its easing from zero.
			t.targetSym  		= t.centerSym;
			t.bounceTime 		= 0.0f;
      		
			t.ReelStopped();
		}
	}
	
	private class BounceState : FSMState<ReelGameObjectFSM>
	{
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("BounceState");
		}
	}
	
	private class ResultsState : FSMState<ReelGameObjectFSM>
	{
		public override void DoBeforeEntering(ReelGameObjectFSM t)
		{
			Debug.LogError("ResultsState");
			// Results reports doneSpinning to callers; donePresentingResults is cleared so only a
			// later DonePresentingResults call sets it again.
			t.doneSpinning 				= true;
			t.donePresentingResults 	= false;
		}
		
		public override void DoBeforeLeaving(ReelGameObjectFSM t)
		{
			Debug.LogError("leaving ResultsState");
		}
	}
	
	private FSMSystem<ReelGameObjectFSM> fsm;
	
	public float radius;
	public float symbolHeight;
	public int numVisibleSymbols;
	public Transform[] reelNodes;
	
	//List containing SpriteImages to be instantiated
	private List<List<SpriteGameObject>> stopSymbolList;
	
	/// <summary>
	/// Enqueue is hidden with new, not overridden, so Last is updated only when called through a
	/// LastQ reference. Last is not cleared by Dequeue and still holds the final item after the
	/// queue empties.
	/// </summary>
	public class LastQ<T> : Queue<T>
	{
		public T Last { get; private set; }
		public new void Enqueue(T item)
		{
			Last = item;
			base.Enqueue(item);
		}
	}
	//list of gameobjects added to wheel and their stop indexes.
	//	the modifiable stop index can be invalidated without losing the original one
	public class WheelIndexStopIndex
	{
		int wheelIndex;
		int stopIndex;
		int stopIndexModifiable;
		
		public WheelIndexStopIndex(int wheelIndex, int stopIndex)
		{
			this.wheelIndex  = wheelIndex;
			this.stopIndex   = stopIndex;
			
			this.stopIndexModifiable = stopIndex;
		}
		
		public int WheelIndex
		{
			get { return this.wheelIndex; }
			set { this.wheelIndex = value; }
		}
		
		public int StopIndex
		{
			get { return this.stopIndex; }
			set { this.stopIndex = value; }
		}
		
		public int GetStopIndex()
		{
			return stopIndexModifiable;
		}
		
		/// <summary>
		/// Only the copy read by GetStopIndex becomes -1; StopIndex stays intact so
		/// RemoveSymbolFromWheel can still return the sprite to its pool.
		/// </summary>
		public void InvalidateStopIndex()
		{
			stopIndexModifiable = -1;
		}
	}
	
	/// <summary>
	/// Holds the symbols on the wheel in ascending wheel index; the front is the oldest, farthest
	/// behind center, and is removed first.
	/// </summary>
	private LastQ<WheelIndexStopIndex> wheelSymbolQ;

	public SpriteImageMgr spriteMgr;
	public string[] spriteArray;
	
	public AnimationClip symbolAnim;
	
	#region Sound
	//public member variables
	public AudioClip[] spinSounds;
	public AudioSource spinSource;
	
	public AudioClip stopSound;
	public AudioSource stopSource;
	
	public AudioClip bonusSound;
	public AudioSource bonusSource;
	
	public AudioClip ambientSound;
	public AudioSource ambientSource;
	#endregion
	
	private float circumference;
	/// <summary>
	/// Degrees per unit of velocity.y, 360/circumference; a radius of 100 gives about 0.573, so
	/// 2100 turns the reel about 1203 degrees per second.
	/// </summary>
	private float pixelVelocityToAngle;
	
	/// <summary>
	/// Reel rotation in degrees about local x; spinning forward lowers it. It is never wrapped, so
	/// center wheel indexes keep growing across spins.
	/// </summary>
	private float curAngle;
	
	private bool  keepSpinning;
	
	private Vector3 velocity;
	private float maxSpinVelocity;
	
	private Vector3 spinAcc;
	private Vector3 hitchAcc;
	
	private float hitchDistance;
	private Vector3 hitchStartPos;
	
	private float curStartLag;
	private float spinDuration;
	
	private float bounceTime;
	private float bounceTimeInit;
	
	private int stopPositionIndex;
	private WheelIndexStopIndex targetSym;
	
	private WheelIndexStopIndex centerSym;
	
	public Material symbolMaterial;
	
	#region Sound Methods
	private void StopSpinSound()
	{
		stopSource.Play();
	}
	#endregion
	
	#region Wheel to Symbol Methods
	
	/// <summary>
	/// Center wheel index is round(-curAngle / (360/N)); with 12 nodes (30 degrees each) and
	/// curAngle -95, -(-95)/30 = 3.17 rounds to 3. The result is not wrapped.
	/// </summary>
	private int GetReelCenterStop()
	{
		float anglePerSymbol = 360.0f/reelNodes.Length;
		
		//we want integers, so round up and down
		return Mathf.RoundToInt(-curAngle / anglePerSymbol);
	}
		
	private void RemoveSymbolFromWheel(WheelIndexStopIndex wisi)
	{
		// Takes child 0 of the node, so it assumes exactly the symbol placed by AddSymbolToWheel
		// sits there.
		GameObject go = reelNodes[NormalizedWheelIndex(wisi.WheelIndex)].GetChild(0).gameObject;
		
		go.transform.parent 		= null;
		go.transform.position 		= Vector3.zero;
		go.transform.localPosition	= Vector3.zero;
		go.transform.localRotation 	= Quaternion.identity;
		go.transform.rotation 		= Quaternion.identity;
		
		go.active = false;
		
		SpriteGameObject sgo = go.GetComponent<SpriteGameObject>();
		
		if(sgo)
		{
			// Returned to the pool of its original StopIndex, which survives InvalidateStopIndex.
			stopSymbolList[wisi.StopIndex].Add(sgo);
		}
	}
	
	//index viewport symbol adjusting negative numbers correctly
	private int NormalizedStopIndex(int stopIndex)
	{
		// C# remainder keeps the sign of the dividend, so with 8 stops -1 % 8 is -1 and becomes 7.
		int normStop = stopIndex % stopSymbolList.Count;
		if(normStop < 0) normStop += stopSymbolList.Count;
		return normStop;
	}
	
	//index viewport wheel adjusting negative numbers correctly
	private int NormalizedWheelIndex(int wheelIndex)
	{
		int normWheel = wheelIndex % reelNodes.Length;
		if(normWheel < 0) normWheel += reelNodes.Length;
		return normWheel;
	}
	
	//Pass stopIndex of symbol you want to get
	private void AddSymbolToWheel(WheelIndexStopIndex index)
	{
		// Reduction with % leaves negative values negative, so only callers passing
		// NormalizedStopIndex results get a valid list.
		if(index.StopIndex < 0 || index.StopIndex >= stopSymbolList.Count)
		{
			index.StopIndex = index.StopIndex % stopSymbolList.Count;
			Debug.LogWarning("Got problems index.stopIndex = " + index.StopIndex + " stopSybmolList.Count = " + stopSymbolList.Count);
		}
		
		// Pops the first pooled sprite for that stop; Start fills two per stop, so a third
		// simultaneous copy of one stop throws ArgumentOutOfRangeException.
		SpriteGameObject sgo = stopSymbolList[index.StopIndex][0];
		
		//Remove 0 element as the list works stackwise..
		stopSymbolList[index.StopIndex].RemoveAt(0);
		
		//Do the Transform magic
		sgo.gameObject.transform.parent 		= null;
		sgo.gameObject.transform.localPosition 	= Vector3.zero;
		sgo.gameObject.transform.position 		= Vector3.zero;
		sgo.gameObject.transform.localRotation 	= Quaternion.identity;
		sgo.gameObject.transform.rotation 		= Quaternion.identity;
		
		// Local rotation and position are reset after parenting, so the sprite sits at the node's
		// origin and faces with it; the resets above were done with no parent, in world space.
		sgo.gameObject.transform.parent 		= reelNodes[NormalizedWheelIndex(index.WheelIndex)];
		
		sgo.gameObject.active 					= true;
		
		sgo.gameObject.transform.localRotation 	= Quaternion.identity;
    	sgo.gameObject.transform.localPosition 	= Vector3.zero;
		
		wheelSymbolQ.Enqueue(index);
	}
	
	private void AddNewSymbols(WheelIndexStopIndex lastEntry)
	{
		// offset >= 0 means the last queued wheel index is at most center-1; offset < 0 means the
		// queue already reaches center or beyond.
		int lastCenter = GetReelCenterStop() - 2;
		
		int offset  = lastCenter - lastEntry.WheelIndex + 1;
		
		if(offset < 0)//init wheel with rest of symbols?
		{
			if(wheelSymbolQ.Count == 0)
			{
				// Empty queue means a first fill: with 8 stops and a placeholder of (center 0,
				// stop 0), this places stops 6, 7, 0, 1, 2 at wheel indexes -2 through 2.
				lastEntry.WheelIndex -= 2;
				lastEntry.StopIndex  -= 2;
				
				Debug.Log("Refilling all symbols - STARTING");
				for(int i = 0; i < 5; i++)
				{
					WheelIndexStopIndex w = new WheelIndexStopIndex(lastEntry.WheelIndex, NormalizedStopIndex(lastEntry.StopIndex));
					AddSymbolToWheel(w);
					
					lastEntry.WheelIndex++;
					lastEntry.StopIndex++;
				}
			}
			else
			{
				// n works out to center+2 minus Last.WheelIndex, so the queue is topped up until
				// its last entry sits two past center; with center 10 and Last 11 one symbol is
				// added at 12, and nothing is added once Last reaches 12.
				int offset2 = wheelSymbolQ.Last.WheelIndex - lastCenter + 1;
				int n = 5 - offset2;
				
				for(int i = 0; i < n; i++)
				{
					WheelIndexStopIndex w = new WheelIndexStopIndex(wheelSymbolQ.Last.WheelIndex + 1, NormalizedStopIndex(wheelSymbolQ.Last.StopIndex + 1));
					AddSymbolToWheel(w);
				}
			}
			
		}
		else
		{
			// The new run starts at center-1 and shifts the stop index by the same offset, adding
			// five consecutive symbols.
			WheelIndexStopIndex lastValidEntry = new WheelIndexStopIndex(lastEntry.WheelIndex + offset, lastEntry.StopIndex + offset);
			
			for(int i = 0; i < 5; i++)
			{
				Debug.Log("Refilling all symbols");
				WheelIndexStopIndex w = new WheelIndexStopIndex(lastValidEntry.WheelIndex, NormalizedStopIndex(lastValidEntry.StopIndex));
				AddSymbolToWheel(w);
				
				lastValidEntry.WheelIndex++;
				lastValidEntry.StopIndex++;
			}
		}
		
		int center = GetReelCenterStop();
		
		// If no queued entry sits exactly at center, centerSym keeps its previous value.
		foreach(WheelIndexStopIndex w in wheelSymbolQ)
		{
			if(w.WheelIndex == center)
			{
				centerSym = w;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns the entry AddNewSymbols continues from: the tail, the last entry dequeued if the
	/// queue empties, or a placeholder at (center, 0) when the queue started empty.
	/// </summary>
	private WheelIndexStopIndex RemoveNonVisibleSymbols()
	{
		int center = GetReelCenterStop();
		
		if(wheelSymbolQ.Count > 0)
		{
			WheelIndexStopIndex top = wheelSymbolQ.Peek();
			
			int diff = center - top.WheelIndex;
			
			// diff is decremented rather than recomputed, which matches the actual gap only while
			// queued wheel indexes are consecutive.
			while(diff > numVisibleSymbols-1)//remove sym above center
			{
				if(wheelSymbolQ.Count > 0)
				{
			    	top = wheelSymbolQ.Dequeue();
					RemoveSymbolFromWheel(top);
				
					diff--;
				}
				else//not supported
				{
					return top;
				}
			}
			return wheelSymbolQ.Last;
		}
		else
		{
			return new WheelIndexStopIndex(center, 0);
		}
	}
	
	public bool Visible
	{
		get { return gameObject.active; }
		set { gameObject.active = value; }
	}
	
	private float NormalizedAngle(float angle)
	{
		// The sign follows the input, so the result lies between -360 and 360.
		float retAngle = angle % 360.0f;
		
		return retAngle;
	}
	
	//Get distance of symbol from 0
	private float GetDistanceFromSymbol(WheelIndexStopIndex symbol)
	{
		// Degrees between the symbol's position and the current center angle (-curAngle); with 30
		// degrees per node, index 3 and curAngle -88 this gives 90 - 88 = 2, and 0 means centered.
		float angleSymbol = (360.0f/reelNodes.Length) * symbol.WheelIndex;
		float dFromCenter =  angleSymbol - -curAngle;
		
		return dFromCenter;
	}
	#endregion
	
	public void Spin()
	{
		Debug.LogError("Spin called!!!!!");
		// SpinTransition reads this flag only while in ReadyState, and ReadyState's entry clears
		// it.
		spin = true;
		doneSpinning = false;
	}
	
	public bool KeepSpinning
	{
		get { return this.keepSpinning; }
		set { this.keepSpinning = value; }
	}
	
	public void Spin(int stop, float delay, float duration, bool keepSpinning)
	{
		curStartLag 		= delay;
		spinDuration 		= duration;
		this.keepSpinning 	= keepSpinning;

		stopPositionIndex 	= stop;
		
		Spin();
	}
	
	public void Spin(int stop, float delay, float duration, float secondDuration, float velocity, bool keepSpinning)
	{
		// secondDuration and velocity are not used; the call forwards to the four-argument
		// overload.
		Spin(stop, delay, duration, keepSpinning);
	}
	
	public void SkillStop()
	{
		// The flag stays set until ReadyState is re-entered, so a call made during SpinWait,
		// Hitching or SpinningUp ends SpinningState at its first check.
		skillStop = true;
	}
	
	private bool spin = false;
	private bool skillStop = false;
	private bool donePresentingResults = false;
	private bool doneSpinning 		   = false;
	
	private bool readyToSpin = false;
	private bool readyToSkillStop = false;
	
	#region Reel Control Updates 
	private void ReelStopped()
	{
		// Requires a parent transform and a non-null centerSym, both dereferenced for the message.
		Debug.LogError("ReelStopped: " + gameObject.transform.parent.name + " stopped. Distance = " + GetDistanceFromSymbol(targetSym)  + " Center.Symbolidx = " + centerSym.GetStopIndex());
		StopSpinSound();
	}
	
	public void ReelUpdate() 
	{
		// The state step runs first so this frame's velocity changes, or the direct curAngle
		// writes in BounceTransition, are applied before integration.
		fsm.Update(this);
		
        curAngle 			-= velocity.y * pixelVelocityToAngle * Time.deltaTime;
        
		//round the angle to two decimals
        float roundedAngle 	 = (Mathf.RoundToInt(curAngle*100.0f)/100.0f);
        curAngle 			 = roundedAngle;
	}
	
	public bool DoneSpinning()
	{
		return doneSpinning;
	}

    private bool DonePresentingResultsTransition()
    {
		return donePresentingResults;
	}
	
    public void DonePresentingResults()
    {
		donePresentingResults = true;
	}
	
	private bool SpinTransition()
	{
		return spin;
	}
	
	private bool HitchDistanceReachedTransition()
	{
		return hitchStartPos.magnitude > hitchDistance;
	}
	
	private bool TimerWaitTransition()//would not make sense in all states
	{
		// Each evaluation subtracts a frame's time, so sleepWait only counts down while this
		// predicate is being evaluated; SpinWait and, through SpinDoneTransition, Spinning both
		// use it.
		sleepWait -= Time.deltaTime;
		return sleepWait < 0 ? true : false;
	}
	
	private bool SpinUpDoneTransition()
	{
		return velocity.magnitude > maxSpinVelocity;
	}
	
	private bool SpinDoneTransition()
	{
		return TimerWaitTransition() || skillStop;
	}
	
	private bool CenterSymbolStopMatchTransition()
	{
		// Invalidated entries report -1, so only symbols queued after SetSplice can match; with
		// the splice at stop S-2, the queue continues S-1 then S, and the match comes two wheel
		// positions after the splice reaches center.
		return centerSym.GetStopIndex() == stopPositionIndex;
	}
      
	private bool AlwaysTransition()
	{
		return true;
	}
	
	private float sleepWait 		= 0.0f;
	
	private bool BounceTransition()
	{
		// Velocity is forced to zero so ReelUpdate adds no motion; this predicate moves the reel
		// itself by writing curAngle.
		velocity = Vector3.zero;
		
		float dist = GetDistanceFromSymbol(targetSym);
		
		float symbolAngle = (360.0f/reelNodes.Length);
				
		if(Mathf.Abs(dist) > symbolAngle * 0.5f )
		{
			Debug.LogError("dFromCenter excessive value = " + dist);
		}
		
		// t falls from 1 to 0 over bounceTimeInit (0.05 from Start) and is read before bounceTime
		// advances, so the first call uses t = 1.
		float t = bounceTime/bounceTimeInit;
		
		if(t > 1.0f) t =1.0f;
		
		t = 1.0f - t;
		
		bounceTime += Time.deltaTime;
		
		Debug.LogError("ERS_WAIT: " + gameObject.transform.parent.gameObject.name + " Distance = " + GetDistanceFromSymbol(targetSym)); 
		
		velocity = spinAcc;
		velocity.Normalize();

		//first stop at overshoot
		if(Mathf.Abs(GetDistanceFromSymbol(targetSym)) > 0.1f)
		{
			// spinAcc normalizes to (0,1,0), so curAngle gains -dist*(1+t) and the new distance is
			// -t*dist. At 60 frames per second a distance of 4 goes to -4, 2.67, -0.89 and then 0.
			velocity *= -GetDistanceFromSymbol(targetSym) * (1.0f + t);
			curAngle += velocity.y;
			Debug.LogError("V = " + velocity);
			
			velocity = Vector3.zero;
		}
		else//then correct small errors to 0.0f
		 {
			velocity *= (GetDistanceFromSymbol(targetSym));
			curAngle -= velocity.y;
			
			velocity = Vector3.zero;
			
			if(Mathf.Abs(GetDistanceFromSymbol(targetSym)) > 0.2f)
			{
				Debug.LogError("Hey wtf! dist = " + GetDistanceFromSymbol(targetSym));
			}
			
			// Snaps to the exact node angle so float drift and the two-decimal rounding leave no
			// residual offset.
			curAngle = -targetSym.WheelIndex * symbolAngle;
			
			Debug.LogError("Reel: " + gameObject.transform.parent.gameObject.name + " stopped. Center.Symbolidx = " + centerSym.GetStopIndex());
			
			return true;
		}
		
		return false;
	}
	
	#endregion
	
	public int GetNormalizedStop()
	{
		return 0;
	}
	
	#region Reel FSM Start
	private void InitFSM()
	{
		// Every state gets one predicate to its successor in a single loop; transitions that
		// mutate fields (TimerWaitTransition, BounceTransition) do that work as they are tested.
		fsm = new FSMSystem<ReelGameObjectFSM>();
		
		//States related to spinning
		ReadyState 		readyState 				= new ReadyState();
		SpinWaitState 	spinWaitState			= new SpinWaitState();
		HitchingState 	hitchState 				= new HitchingState();
		SpinningUpState 	spinningUpState 	= new SpinningUpState();
		SpinningState 	spinningState 			= new SpinningState();
		SplicingState 	splicingState 			= new SplicingState();
		BounceState 	bounceState 			= new BounceState();
		
		//State for externals 
		ResultsState 	resultsState 			= new ResultsState();

		//add states to machine
		fsm.AddState(readyState);
		fsm.AddState(spinWaitState);
		fsm.AddState(hitchState);
		fsm.AddState(spinningUpState);
		fsm.AddState(spinningState);
		fsm.AddState(splicingState);
		fsm.AddState(bounceState);
		fsm.AddState(resultsState);
		
		//spinning related transitions
		readyState.AddTransition		(SpinTransition, 					spinWaitState);
		spinWaitState.AddTransition		(TimerWaitTransition, 				hitchState);
		hitchState.AddTransition 		(HitchDistanceReachedTransition, 	spinningUpState);
		spinningUpState.AddTransition	(SpinUpDoneTransition, 				spinningState);
		spinningState.AddTransition		(SpinDoneTransition, 				splicingState);
		splicingState.AddTransition		(CenterSymbolStopMatchTransition, 	bounceState);
		bounceState.AddTransition		(BounceTransition, 					resultsState);
		
		resultsState.AddTransition		(DonePresentingResultsTransition, readyState);
		
		//the idle state will always eventualy be reached..
		resultsState.AddTransition		(AlwaysTransition, readyState);
		
		Debug.LogError("InitFSM Done");
	}
	
	#endregion
	
	#region Unlinked References
	public void GotoStop(int stop)
	{
		
	}
	
	public int GetStopAtIndex(int idx)
	{
		// Refreshes centerSym, then returns the original stop index idx positions from center,
		// wrapped to the stop count.
		int center = GetReelCenterStop();
		
		foreach(WheelIndexStopIndex w in wheelSymbolQ)
		{
			if(w.WheelIndex == center)
			{
				centerSym = w;
				break;
			}
		}
		
		return NormalizedStopIndex(centerSym.StopIndex + idx);
	}
	
	public Transform GetTransformAtIndex(int idx)
	{
		return GetGameObjectAtIndex(idx).transform;
	}
	
	public int SymbolsVisible { get { return -1; } set {} }
	
	public int ReelStripLengthCheat { get { return 0; } set {} }

	public bool WillPop { get { return false; } }


	#endregion

	//BEGIN new
	public void Init (SpriteImageMgr spriteMgr, 
					  int numSymbols, 
					  int numVisibleSymbols, 
					  SpriteGameObject referenceSprite, 
					  Material symbolMaterial)
	{
		// Builds numSymbols child nodes on a circle and sizes radius so each symbol spans one
		// chord; it overwrites reelNodes and resets this object's position.
		this.spriteMgr 			= spriteMgr;
		this.numVisibleSymbols 	= numVisibleSymbols;
		this.symbolMaterial		= symbolMaterial;
		
		reelNodes 				= new Transform[numSymbols];
		
		gameObject.transform.position = Vector3.zero;
		gameObject.transform.localPosition = Vector3.zero;
		
		name				  = string.Empty;

		/////////// FORK 0, ONLY NEED TO BE CALCULATED ONCE
		float localRotationFromCenter = (360.0f/(numSymbols*2)) * Mathf.Deg2Rad;
		
		symbolHeight			= referenceSprite.height;
		
		float tmp1				= symbolHeight / 2.0f;
		// tmp2 equals tmp1/tan(half) and radius equals tmp1/sin(half), where half is half the
		// angle per node. With 12 nodes and height 100: half is 15 degrees, tmp1 50, tmp2 186.6
		// and radius 193.2.
		float tmp2				= Mathf.Sqrt ( Mathf.Pow( (tmp1)/Mathf.Sin(localRotationFromCenter), 2.0f) - Mathf.Pow(tmp1, 2.0f));

		radius					= Mathf.Sqrt(tmp1*tmp1 + tmp2*tmp2);
		
		float localRotation 	= 0.0f;
		// Nodes step by -360/N degrees, giving node i the angle that GetReelCenterStop and
		// GetDistanceFromSymbol derive for wheel index i.
		float localInc 			= -(360.0f/(float)numSymbols) * Mathf.Deg2Rad;

		for(int i = 0; i < numSymbols; i++)
		{
			Vector3 forward 		= new Vector3(0, Mathf.Sin(localRotation), Mathf.Cos(localRotation));
			GameObject GO 			= new GameObject();
			
			reelNodes[i]			= GO.transform;
			
			GO.transform.name		= "Node " + i;
			
			GO.transform.position 	= Vector3.zero;
			GO.transform.localPosition = Vector3.zero;
			
			GO.transform.parent 	= gameObject.transform;
			
			Vector3 normal 			= Vector3.Cross(gameObject.transform.right, forward);
			
			GO.transform.localRotation 		= Quaternion.LookRotation(forward, -normal);
			GO.transform.localPosition 		= GO.transform.forward * -tmp2;
			
			#region SymbolSpawn
            // These placeholder sprites live only until Start, which detaches and deactivates
            // every node child before the pool is built.
            SpriteGameObject sgo 			= SpriteGameObject.CreateSpriteGameObject(referenceSprite.imageName, Vector3.zero, false);
			sgo.transform.parent 			= null;
			sgo.transform.parent 			= GO.transform;
			
			sgo.transform.position 			= Vector3.zero;
			sgo.transform.localPosition 	= Vector3.zero;
			
			sgo.transform.rotation 			= Quaternion.identity;
			sgo.transform.localRotation 	= Quaternion.identity;
			
			sgo.Flags = SpriteGameObject.ESpriteImageOriginFlags.ESIOF_Center;
			#endregion
			
			//assign the right shader/material...
			Texture inTex = sgo.GetComponent<Renderer>().sharedMaterial.mainTexture;
			
			// sharedMaterial is now the single symbolMaterial instance, so each iteration sets
			// that shared material's texture; Start instead copies the material for each pooled
			// sprite.
			sgo.GetComponent<Renderer>().sharedMaterial = symbolMaterial;
			
			sgo.GetComponent<Renderer>().sharedMaterial.mainTexture = inTex;
			
			localRotation += localInc;
		}
		
		curAngle = 0.0f;
		/////////////////////////
	}
	
	public GameObject GameObject()
	{
		return gameObject;
	}
	
	//fork 1 In all transitional updates
	public void Update()
	{
		// Order matters: the state step and angle update run before symbols are refilled, so the
		// center used for refilling is this frame's.
		if(Application.isPlaying)
		{
			ReelUpdate();
			gameObject.transform.localRotation = Quaternion.AngleAxis(curAngle, Vector3.right);
			SetSymbolsOnReel();
		}
	}
	
	
	private void SetSymbolsOnReel()
	{
		// Removal runs first because its returned tail tells AddNewSymbols where to continue.
		WheelIndexStopIndex lastEntry = RemoveNonVisibleSymbols();
		AddNewSymbols(lastEntry);
	}
	

	
	//fork 4, init time, call Start so it init later and be lastin comp pecking..
	void Start()
	{
		// Start depends on radius from Init and fills stopSymbolList from spriteArray, so one pool
		// index exists per entry of spriteArray.
		if(Application.isPlaying)
		{
			Debug.LogWarning("START CALLED!");
			
			for(int i =0; i < reelNodes.Length; i++)
			{
				if(reelNodes[i].GetChildCount() > 0)
				{
					// Children are collected first because reparenting inside the GetChild loop
					// would shift the remaining indexes.
					GameObject[] go = new GameObject[reelNodes[i].GetChildCount()];
					
					for(int j = 0; j < reelNodes[i].GetChildCount(); j++)
					{
						go[j] = reelNodes[i].GetChild(j).gameObject;
					}
					for(int j = 0; j < go.Length; j++)
					{
						go[j].transform.parent = null;
						go[j].active = false;
					}
				}
			}
			
			stopSymbolList = new List<List<SpriteGameObject>> ();
			
			for(int i = 0; i < spriteArray.Length; i++)
			{
				List<SpriteGameObject> tl = new List<SpriteGameObject> ();
				
				// Two sprites per stop cap how many copies of one stop can be on the wheel at the
				// same time.
				for(int j = 0; j < 2; j++)//double up...
				{
					SpriteGameObject sgo = SpriteGameObject.CreateSpriteGameObject(spriteArray[i], Vector3.zero, false);
								
					sgo.gameObject.transform.parent 		= null;
					sgo.gameObject.transform.position 		= Vector3.zero;
					sgo.gameObject.transform.localPosition 	= Vector3.zero;
					sgo.gameObject.active 					= false;
					
					sgo.Flags = SpriteGameObject.ESpriteImageOriginFlags.ESIOF_Center;
					
					// Each pooled sprite gets its own material copy so setting its texture does
					// not change other sprites.
					Material symbolMaterial = new Material(this.symbolMaterial);
					symbolMaterial.mainTexture = sgo.GetComponent<Renderer>().sharedMaterial.mainTexture;
					
					sgo.GetComponent<Renderer>().sharedMaterial = symbolMaterial;
					
					if(sgo.gameObject.GetComponent<Animation>() == null)
                            sgo.gameObject.AddComponent<Animation>();
					
					sgo.gameObject.GetComponent<Animation>().playAutomatically = false;
					
					if(symbolAnim != null)
					{
						sgo.gameObject.GetComponent<Animation>().AddClip(symbolAnim, "anim");
					}

					sgo.gameObject.GetComponent<Animation>().Rewind();
					sgo.gameObject.GetComponent<Animation>().Stop();
					
					tl.Add(sgo);
				}
				
				stopSymbolList.Add(tl);
			}
			
			wheelSymbolQ = new LastQ<WheelIndexStopIndex>();
		
		
			//move to init
			circumference = 2.0f * Mathf.PI * radius;
	
			pixelVelocityToAngle	= 360.0f/(circumference);
		
			curStartLag 				= 0.0f;
			
			centerSym					= null;
			
			//Plate
			stopPositionIndex 			= 5;
			maxSpinVelocity 			= 1400;
			spinAcc 					= new Vector3(0, 2100, 0);
			hitchAcc 					= new Vector3(0, -1900, 0);
			
			//spinToPlace
			maxSpinVelocity 			= 2100;
			spinAcc 					= new Vector3(0, 3150, 0);
			hitchAcc 					= new Vector3(0, -2850, 0);
			
			hitchDistance 				= 80;
			hitchStartPos 				= Vector3.zero;
			
			velocity 					= Vector3.zero;

			spinDuration 				= 1.2f;

			
			bounceTimeInit 				= 0.55f;
          	bounceTimeInit 				= 0.05f;
			
			#region Sound Inits
			// An existing AudioSource is used as is; volume, playOnAwake and stopSound are applied
			// only when a new one is added.
			stopSource = gameObject.GetComponent<AudioSource>();

			if(stopSource == null)
			{
				stopSource 				= gameObject.AddComponent<AudioSource>();
				stopSource.playOnAwake 	= false;
				stopSource.volume 		= 0.05f;
				stopSource.clip 		= stopSound;
			}
			#endregion
		}
        
        // InitFSM runs outside the isPlaying check, so the machine is built in every case.
        InitFSM();
	}
	
	public string[] SpriteArray
	{
		get { return spriteArray; }
		set { spriteArray = value; }
	}
	
	public List<int[]> SpriteWeightArray
	{
		get { return null; }
		set { }
	}

	public bool ReadyToSpin()
	{
		return readyToSpin;
	}
	
	public bool ReadyToSkillStop()
	{
		return readyToSkillStop;
	}
	
	public void ClearSymbolPop()
	{
		
	}
	
	public void ReplaceSymbolPop(string name)
	{
		
	}

	public void SetSplice()
	{
		// Each queued entry ends with a stop index of -1.
		for(int i = 0; i < wheelSymbolQ.Count; i++)
		{
			foreach(WheelIndexStopIndex w in wheelSymbolQ)
			{
				w.InvalidateStopIndex();
			}
		}
				
		// The spliced stop is two before the target, wrapped: with 8 stops and target 0 it is 6,
		// so AddNewSymbols continues with 7 then 0. It needs a non-empty queue for Last.
		int spliceIndex 		= NormalizedStopIndex(stopPositionIndex - 2);
		WheelIndexStopIndex splice 	= new WheelIndexStopIndex(wheelSymbolQ.Last.WheelIndex + 1, spliceIndex);
		AddSymbolToWheel(splice);
	}

	public void SetStop(int stopIndex)
	{
		this.stopPositionIndex = stopIndex;
	}
	
	public int GetStop()
	{
		return this.stopPositionIndex;
	}
	
	public int GetNumberOfStops()
	{
		return stopSymbolList.Count;
	}
	
	public int Stop
	{
		get { return stopPositionIndex; }
	}
	
	public SpriteGameObject GetGameObjectAtIndex(int idx, string tagname = "")
	{
		// Refreshes centerSym, then takes child 0 of the node idx places from center; tagname is
		// not used and a node without a child throws.
		int center = GetReelCenterStop();
		
		foreach(WheelIndexStopIndex w in wheelSymbolQ)
		{
			if(w.WheelIndex == center)
			{
				centerSym = w;
				break;
			}
		}
		
		GameObject go = reelNodes[NormalizedWheelIndex(centerSym.WheelIndex + idx)].GetChild(0).gameObject;
		SpriteGameObject sgo = go.GetComponent<SpriteGameObject>();
		
		return sgo;
	}
	
	public void PlaySymbolAnimation(int idx, string tagname)
	{
		SpriteGameObject sgo = GetGameObjectAtIndex(idx, tagname);
		
		Debug.LogError("PlaySymbolAnimation" + idx);
		
		// Plays the clip named "base", which must already exist on the sprite's Animation.
		sgo.gameObject.GetComponent<Animation>().Play("base");
	}

	public void ResetSymbolAnimation(int idx, bool stopAllAnims, bool deleteSwappedSyms = false)
	{
		SpriteGameObject sgo = GetGameObjectAtIndex(idx);
		sgo.gameObject.GetComponent<Animation>().Play("reset");
	}
	
	public void SetSymbolPop(string name)
	{
		
	}
	
	public void InitReel()
	{
		
	}
	
	public void SpinToStop(int stop)
    {
		
    }
	
	//can be used to call animations  etc on certain symbols
	public void SetSymbolAnimations(Dictionary<string, SymbolAnimationSetting> symbolAnimNameDict)
	{
		
	}

	public void SetSymbolParticleTrails(Dictionary<string, ParticleSystem> symbolParticleDict, Dictionary<string, ParticleSystem> symbolStopParticleDict)
	{
		
	}

	public void ReplaceSymbolAtIndex(int idx,string spriteName)
	{

	}

	public void AttachSymbolAtIndex(int idx,string spriteName)
	{

	}

	public void RemoveSymbolAtIndex(int idx)
	{

	}

	public void AddSymbolAtIndex(int idx,string spriteName)
	{
	
	}
	//END new
}
