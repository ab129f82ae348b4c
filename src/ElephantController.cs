/*
 * Plays a one-shot elephant sequence through a small state machine that Update advances each
 * frame. Perform plays the sound, resets to the init state and sets started, which leads into
 * StartState. A timer then leads to FinishShakeState and, once the shake and elephant animations
 * stop, to DoneState. doEventCB receives numReelsToExpandTo when StartState is left and -1 in
 * DoneState. Perform relies on Start having run, because initState is created in InitFSM.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElephantController : MonoBehaviour
{
	public TextMesh					testText;
	public Animation				shakeAnimation;
	public GameObject				elephantGO;
	public Animation				elephantAnimation;
	public Animation				junglePathAnimation;
	public ParticleSystem			leafParticles;
	
	
	private bool					moving;
	private int						stopIndex;
	private bool					started;
	private int						numReelsToExpandTo;
	private int						positionIndex;
	
	
	public delegate void ReachedStop(int stopIndex);
	public ReachedStop				doEventCB;
	private SoundMgr                soundMgr;
	private InitState				initState;

	private float					waitTime = 0;

    private FSMSystem<ElephantController> fsm = new FSMSystem<ElephantController>();

    private void ResetVars()
	{
		stopIndex = 0;
		positionIndex = 0;	
	}	

	/// <summary>
	/// Lerps the animation speed each frame over t seconds, then sets it to end exactly. For start
	/// 1, end 0 and t 3, the speed is 0.5 after 1.5 seconds.
	/// </summary>
	private IEnumerator FadeDownAnimSpeed(AnimationState animS, float start, float end, float t)
	{
		float startTime = Time.time;
		float endTime = startTime + t;
		while (Time.time < endTime)
		{
			float diffT = (Time.time-startTime)/t;			
			var speed = Mathf.Lerp(start, end, diffT);
			animS.speed = speed;
			yield return true;
		}
		animS.speed = end;
	}
	
	private void StartPathFade(AnimationState animS, float start, float end, float t)
	{
		StartCoroutine(FadeDownAnimSpeed(animS, start, end, t));
	}

	
	// fsm stuff	
    class InitState : FSMState<ElephantController>
    {
		public InitState()
		{
		}
        public override void DoBeforeEntering( ElephantController t )
        {
			t.ResetVars();
			t.moving = false;
			t.elephantGO.SetActive(false);
		}

        public override void DoBeforeLeaving( ElephantController t )
        {

        }		
	}

    class StartState : FSMState<ElephantController>
    {
		public StartState()
		{
		}
        public override void DoBeforeEntering( ElephantController t )
        {
			foreach (AnimationState animS in t.junglePathAnimation)
			{
				// Picks the state of the path's default clip and slows it to a stop over 3
				// seconds.
				if (animS.clip == t.junglePathAnimation.clip)
				{
					t.StartPathFade(animS, 1, 0, 3);
					break;
				}
			}
			if (t.shakeAnimation)
			{
				t.shakeAnimation.Play("BounceScreen");
				// waitTime sets how long StartState lasts: three shake lengths, or 1 to 1.7
				// seconds without a shake. An elephant animation overrides both with its length
				// minus 3.25, so a 5 second clip gives 1.75 seconds.
				t.waitTime = t.shakeAnimation.clip.length*3;
			}
			else
			{
				t.waitTime = 1+Random.Range(0, 0.7f);
			}
			
			t.elephantGO.SetActive(true);
			if (t.elephantAnimation)
			{
				t.elephantAnimation.Play();
				t.waitTime = t.elephantAnimation.clip.length-3.25f;
			}
		}

        public override void DoBeforeLeaving( ElephantController t )
        {
			t.shakeAnimation.Play("ElephantHitCamera");
			t.leafParticles.Play();
			
			if (t.doEventCB != null)
			{
				t.doEventCB(t.numReelsToExpandTo);		
			}
		}		
	}
	
    class FinishShakeState : FSMState<ElephantController>
    {
		public FinishShakeState()
		{
		}
        public override void DoBeforeEntering( ElephantController t )
		{
			t.waitTime = 0.5f;
		}

        public override void DoBeforeLeaving( ElephantController t )
        {
        }		
	}
	
    class DoneState : FSMState<ElephantController>
    {
		public DoneState()
		{
		}
        public override void DoBeforeEntering( ElephantController t )
		{
			// started is cleared so StartTransition stays false until the next Perform. The
			// callback's -1 marks the end of the sequence, and the path animation speeds back up
			// to 1 over one second.
			t.started = false;
			t.elephantGO.SetActive(false);
			if (t.doEventCB != null)
			{
				t.doEventCB(-1);
			}
			foreach (AnimationState animS in t.junglePathAnimation)
			{
				if (animS.clip == t.junglePathAnimation.clip)
				{
					t.StartPathFade(animS, 0, 1, 1);
					break;
				}
			}
		}

        public override void DoBeforeLeaving( ElephantController t )
        {
        }		
	}

	private bool ReachedStopTrans()
	{
		return !moving;
	}
	
	private bool CameraAnimDoneTrans()
	{
		return !shakeAnimation.isPlaying && !elephantAnimation.isPlaying;	
	}
	
	private bool TimerWaitTrans()
    {
		// Counts waitTime down by the frame time on each evaluation, so it measures seconds only
		// when it is checked once per frame.
		waitTime -= Time.deltaTime;
		return waitTime <= 0;
	}	
	
	private bool AlwaysTrans()
	{
		return true;
	}
	
	private bool StartTransition()
	{
		return started;
	}

    private void InitFSM()
    {
		initState = new InitState();

        StartState startState = new StartState();
        FinishShakeState fss = new FinishShakeState();

        DoneState doneState = new DoneState();
     	
		fsm.AddState(initState);
        fsm.AddState(startState);
        fsm.AddState(doneState);
        fsm.AddState(fss);

		initState.AddTransition( StartTransition, startState);
		startState.AddTransition( TimerWaitTrans, fss);
		
        // DoneState gets no transition, so the machine stays there until Reset sets initState
        // again.
        fss.AddTransition( CameraAnimDoneTrans, doneState );
	}
	
	public void Reset()
	{
		fsm.SetCurrentState(initState); 
	}

	void Start ()
	{
        InitFSM();
	}

	void Awake()
	{
		if (soundMgr == null)
		{
			soundMgr = FindObjectOfType(typeof( SoundMgr )) as SoundMgr;
		}
	}
	
	void Update ()
	{
		fsm.Update(this);
	}
	
	
	public void Perform( int numReelsToExpandTo=5 )
	{
		soundMgr.PlaySound("elephant_base", false, 0.9f, 1.0f);
		Reset();
		this.numReelsToExpandTo = numReelsToExpandTo;
		stopIndex = 0;
		positionIndex = 0;
		started = true;
	}
	
}
