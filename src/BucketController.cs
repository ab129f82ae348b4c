/*
 * Plays a bucket animation, then after 2 seconds a splash sound and water particles, then 0.5
 * seconds later calls bucketDoneCB. Awake finds the sound manager and hides the bucket renderer;
 * nothing here shows it again.
 */
using UnityEngine;
using System.Collections;

public class BucketController : MonoBehaviour {

	public GameObject bucketGo;
	public ParticleSystem waterSystem;

	Renderer bucketRenderer;
	SoundMgr soundMgr;

	public delegate void BucketDoneCB();
	public BucketDoneCB bucketDoneCB;

	void Show(bool en)
	{
		bucketRenderer.enabled = en;
	}
	
	/// <summary>
	/// Calling this starts another full run of the bucket sequence.
	/// </summary>
	void bucketDone()
	{
		DoBucket();
	}

	void Awake()
	{
		if(soundMgr == null)
		{
			soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		}
		bucketRenderer = bucketGo.GetComponentInChildren<Renderer>();
		Show(false);
	}
		
	public void DoBucket()
	{
		StartCoroutine(BucketRoutine());
	}

	IEnumerator BucketRoutine()
	{
		// Stopping first makes a repeated call restart the clip from its beginning.
		bucketGo.GetComponent<Animation>().Stop();
		bucketGo.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(2.0f);
		soundMgr.PlaySoundOnce("splashfx", false, 0.85f,1.0f);
		waterSystem.Play();
		yield return new WaitForSeconds(0.5f);// time after the particles for water spill start
		
		if (bucketDoneCB != null)
		{
			bucketDoneCB();
		}
	}
}
