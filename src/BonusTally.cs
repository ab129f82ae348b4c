/*
 * Shows a credit total as a font-built number parented to this object, plays its animation and
 * starts the song clip. Show deletes any earlier number first, and Hide deletes the number and
 * stops the song. Start creates the AudioSource that Show and Hide use.
 */
using UnityEngine;

public class BonusTally : MonoBehaviour 
{
	public CustomFont bonusTallyFont;
	
	GameObject numGo;
	
	public AudioClip song;
	AudioSource audioS;
	
	void CleanUpNums ()
	{
		if (numGo)
		{
			bonusTallyFont.DeleteNum(numGo);
			numGo = null;
		}
	}

	public void Show(int numCredits)
	{
		GetComponent<Animation>().Play();

		CleanUpNums ();
		
		GetComponent<Renderer>().enabled = true;

		numGo = bonusTallyFont.CreateNum(numCredits, false, 1.0f, CustomFont.EFontAlign.efa_center, null);
		numGo.transform.parent = transform;
		// The number sits one unit along local z from this object's renderer.
		numGo.transform.localPosition = new Vector3(0f, 0f, -1f);

		audioS.Play();
	}
	
	public void Hide()
	{
		CleanUpNums ();
		audioS.Stop();
		GetComponent<Renderer>().enabled = false;
	}


	void Start () 
	{
		audioS = gameObject.AddComponent<AudioSource>();
		audioS.playOnAwake = false;
		audioS.clip = song;
		
		Hide ();
	}

}
