/*
 * Plays a transition animation on its own camera and calls screenObscuredCB once partway through.
 * DoTransition chooses the clip, speed and sound, shows the object and camera, and sets
 * obscuredTime to clip length divided by speed times the obscure fraction; a 2 s clip at speed 2
 * with 0.5 gives 0.5 s. Update adds frame time, fires the callback after that point, and hides
 * everything once the Animation stops playing.
 */
using UnityEngine;

public class TransitionMgr : MonoBehaviour {

	public delegate void   transitionDelegate();
	public transitionDelegate  screenObscuredCB;
	
	private Camera          transCam;
	public GameObject       transitionObject;      // these 2 pass on to clip and speed in player
	public AnimationClip    transitionAnimClip;
	private bool            playing;
	private float           curTime;
	public float            obscuredTime = 1.0f;
	public float            obscureTimePercent = 0.5f;
	public SoundMgr         soundMgr;
	public AudioClip        transitionClip;
	public float            transitionClipSpeed = 1.0f;

	// Use this for initialization
	void Start () {
		// The camera is on this same object, so Show toggles it together with the transition
		// object.
		transCam = this.gameObject.GetComponent<Camera>();        // we started with the camera visible - switch it off
		transitionObject.SetActive(false);
		transCam.enabled = false;
	}
	
	public bool                Playing {get {return playing;}}

	void Awake()
	{
		if (soundMgr == null)
		{
			soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (playing)
		{
			curTime += Time.deltaTime;
			if (curTime > obscuredTime)     // screen is obscured - roll everything over 
			{
				if (screenObscuredCB != null)
				{
					Debug.Log("screenObscuredCB");
					screenObscuredCB();
				}
					
				Debug.Log("curTime/obscureTime="+curTime+","+obscuredTime+" time = "+Time.time);
				// Setting float.MinValue keeps curTime far below obscuredTime however much frame
				// time is added, so the callback fires once per DoTransition.
				curTime = float.MinValue;
			}
			if (!transitionObject.GetComponent<Animation>().isPlaying)
			{
				playing = false;
				Show(false);
			}
		}
	}

	public void DoTransition(AnimationClip altClip = null, AudioClip altAudioClip = null, float altAnimClipSpeed = -1.0f, float obscureTimePer = 0.5f)
	{
		// Any speed of 0 or below falls back to transitionClipSpeed, which also keeps the division
		// for obscuredTime from using a zero or negative speed.
		float           animSpeed = (altAnimClipSpeed > 0.0f)?altAnimClipSpeed:transitionClipSpeed;
		obscureTimePercent = obscureTimePer;
		soundMgr.PlayClip((altAudioClip != null)?altAudioClip:transitionClip, false, 1.0f, 1.0f);
		Show(true);
		AnimationClip   ac = (altClip != null)?altClip:transitionAnimClip;
		transitionObject.GetComponent<Animation>().clip = ac;
		transitionObject.GetComponent<Animation>()[ac.name].speed = animSpeed;
		transitionObject.GetComponent<Animation>().Play();
		playing = true;
		curTime = 0.0f;
		obscuredTime = ac.length/animSpeed * obscureTimePercent;
		Debug.Log("DoTransition curTime/obscureTime/playing = "+curTime+","+obscuredTime+","+playing+" time = "+Time.time);
	}

	private void Show(bool vis)
	{
		transitionObject.SetActive(vis);
		transCam.enabled = vis;
	}
}
