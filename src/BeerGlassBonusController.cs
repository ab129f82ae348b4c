/*
 * Runs a bonus round in which five beer glasses slide in one after another, pour up to fill levels
 * that pop up credit numbers, and feed a win meter. PerformBonus stores the per-glass award lists
 * and starts GlassPerformanceRoutine. That routine calls Perform on each glass and waits for its
 * done callback before starting the next. Each fill level reached calls FontLevelReachedCB, which
 * spawns two number objects, adds the award to creditsWon and retunes the meter's counting rate.
 * When the meter stops counting, the glasses leave in order, the meter background animates down
 * and bonusComplete is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BeerGlassBonusController : MonoBehaviour {

	public Camera bonusCamera;
	public GameObject glassPrefab;
	public Transform[] glassEndingXFMS;
	public Transform glassStartingXFM;

	public GameObject bonusMeterBG;
	public AnimationClip bonusMeterUpClip, bonusMeterDownClip;

	public CustomFont numbersFont;
	public AnimationClip numberScaleUpAnimClip;
	public Transform numberDestination;

	public Animation creditGlowAnimation;

	List<BeerGlassFSM> glassList = new List<BeerGlassFSM>();
	List<GameObject> fontStringList = new List<GameObject>();

	public bool doIt = false;
	public bool resetIt = false;

	/// <summary>
	/// Sized to match the five glasses CreateGlasses builds, so the routine indexes it with the
	/// same glass index as glassList.
	/// </summary>
	bool[] glassesDonePerforming = new bool[5];

	public bool bonusComplete = false;
	public bool BonusDone {get{return bonusComplete;}}

	public Bangup winMeter;
	public long creditsWon = 0;
	long	betMultiplier = 1;

	public SoundMgr soundMgr;

	void Start () {
		if(soundMgr == null)
		{
			soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		}
		// CreateGlasses must come first because ShowBonus walks glassList to hide each glass.
		CreateGlasses();	
		ShowBonus(false);
	}

	void CreateGlasses()
	{
		for (int i = 0; i < 5; ++i)
		{
			GameObject go = (GameObject)(Instantiate(glassPrefab));

			BeerGlassFSM bg = go.GetComponent<BeerGlassFSM>();
			// GlassPerformanceDoneCB receives both the "finished pouring" and the "finished moving
			// offscreen" reports from a glass.
			bg.doEventCB += GlassPerformanceDoneCB;
			bg.levelReachedCB += FontLevelReachedCB;

			glassList.Add(bg);
		}
	}

	public void ShowBonus(bool vis)
	{
		bonusCamera.enabled = vis;
		foreach (BeerGlassFSM bg in glassList)
		{
			bg.gameObject.SetActive(vis);
		}
		bonusMeterBG.SetActive(vis);
	}

	void FontLevelReachedCB(int idx, int levelIndex)
	{
		soundMgr.PlayRandomSound(new string[]{"Gungk3","Gungk4"}, false, 1.0f, 1.0f);
		
		// idx is the glass and levelIndex the fill level, so glass idx's award list needs at least
		// levelIndex + 1 entries.
		int numCreditsWon = creditAwardValues[idx][levelIndex];
		int numDigits = numCreditsWon.ToString().Length;
		// Text width is estimated as digit count times the width of '0', e.g. 3 digits of width 40
		// give 120.
		float lenText = numDigits * numbersFont.GetCharWidth("0"[0]);
		float maxLen = 190f;
		switch (levelIndex) 
		{
		case 0	:
			maxLen = 140f;
			break;
		case 1	:
			maxLen = 160f;
			break;
		case 2	:
			maxLen = 170f;
			break;
		default	:
			break;
		}

		// Text only ever shrinks. For example, 4 digits of width 50 (200) at level 1 (max 160)
		// give scale 0.8, while narrower text keeps scale 1.
		float textScale = Mathf.Min(1f,maxLen/lenText);
		GameObject goNum = numbersFont.CreateNum(numCreditsWon, false, textScale, CustomFont.EFontAlign.efa_center, null);
		goNum.transform.parent = glassList[idx].fontPositions[levelIndex];
		goNum.transform.localScale = Vector3.one;
		goNum.transform.localPosition = Vector3.zero;

		goNum.AddComponent<Animation>();
		goNum.GetComponent<Animation>().AddClip(numberScaleUpAnimClip, numberScaleUpAnimClip.name);
		goNum.GetComponent<Animation>().Play(numberScaleUpAnimClip.name);

		// Only this stationary number is tracked for deletion in ResetBonus; the flying copy below
		// is not added to the list.
		fontStringList.Add(goNum);

		// second one for the animation
		GameObject goNumCopy = numbersFont.CreateNum(numCreditsWon, false, textScale, CustomFont.EFontAlign.efa_center, null);
		goNumCopy.transform.parent = glassList[idx].fontPositions[levelIndex];
		goNumCopy.transform.localScale = Vector3.one;
		goNumCopy.transform.localPosition = Vector3.zero;

		goNumCopy.AddComponent<Animation>();

		// MoveGo sends the copy toward numberDestination at travelVel and hands it
		// creditGlowAnimation to play when it arrives.
		MoveGo mgo = goNumCopy.AddComponent<MoveGo>();
		mgo.fnt = numbersFont;

		mgo.destination = numberDestination.position;
		mgo.dingAtEndAnimation = creditGlowAnimation;
		mgo.travelVel = 2400f;

		creditsWon += numCreditsWon;

		// The count rate is half the gap between the running total and the meter, clamped to
		// between 10 and 200 times the bet. For example, with bet 1, a total of 300 and the meter
		// at 100, the gap is 200 and the rate is 100 per second.
		long difference = creditsWon - winMeter.curCredits;
		double newMultiplier = 10d * betMultiplier;
		
		double creditsWonDivisorBound = 200d * betMultiplier;
		double creditsPerSecond = difference/2f;
		
		if(creditsPerSecond < newMultiplier)
		{
			creditsPerSecond = newMultiplier;
		}

		if(creditsPerSecond > creditsWonDivisorBound)
		{
			creditsPerSecond = creditsWonDivisorBound;	
		}
		winMeter.creditsPerSeconds = (double)creditsPerSecond;
		
		// The desired value is the running total, so each level extends the meter's count instead
		// of restarting it.
		winMeter.SetDesiredCredits(creditsWon);
	}
	

	/// <summary>
	/// Sets the flag GlassPerformanceRoutine polls; the index must be 0 to 4.
	/// </summary>
	void GlassPerformanceDoneCB(int idx)
	{
		glassesDonePerforming[idx] = true;
	}

	/// <summary>
	/// Set by PerformBonus and read by FontLevelReachedCB each time a glass reaches a fill level.
	/// </summary>
	List<List<int>> creditAwardValues;

	IEnumerator GlassPerformanceRoutine(List<List<int>> creditValues)
	{
		int numGlasses = creditValues.Count;

		bonusMeterBG.SetActive(true);
		// The glasses do not start until the meter background's up clip has finished.
		bonusMeterBG.GetComponent<Animation>().Play(bonusMeterUpClip.name);

		while (bonusMeterBG.GetComponent<Animation>().isPlaying) {
			yield return true;
		}

		for (int i = 0; i < numGlasses; ++i)
		{
			// Clearing the flag before Perform keeps a true value from an earlier pass from
			// skipping the wait.
			glassesDonePerforming[i] = false;
			// The number of awards in a glass's list becomes that glass's fill level.
			glassList[i].Perform(glassStartingXFM, glassEndingXFMS[i], i, creditValues[i].Count);

			while(!glassesDonePerforming[i])
			{
				yield return true;
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.15f, 0.25f));
		}

		// Waits for the meter to finish counting so the final total shows before the glasses
		// leave.
		while(!winMeter.DoneBanging())
		{
			yield return true;
		}

		for (int i = 0; i < numGlasses; ++i)
		{
			glassesDonePerforming[i] = false;
			glassList[i].MoveOffscreen(i);
			
			while(!glassesDonePerforming[i])
			{
				yield return true;
			}
		}

		// A range from 2 to 2 always yields a 2-second pause.
		yield return new WaitForSeconds(UnityEngine.Random.Range(2.0f, 2.0f));//time after last glass pops up and the animation below starts

		soundMgr.FadeStopSound("DrumLoop",0.5f);//time before the drums stop
		bonusMeterBG.GetComponent<Animation>().Play(bonusMeterDownClip.name);
		while (bonusMeterBG.GetComponent<Animation>().isPlaying) {
			yield return true;
		}

		// Set before hiding so callers polling BonusDone see completion once the down clip has
		// finished.
		bonusComplete = true;

		ShowBonus(false);
	}

	public void ResetBonus()
	{
		foreach (BeerGlassFSM bg in glassList)
		{
			bg.Reset();
		}

		foreach (GameObject txtObj in fontStringList)
		{
			txtObj.transform.parent = null;
			numbersFont.DeleteNum(txtObj);
		}
		fontStringList.Clear();

	}

	/// <summary>
	/// With animate false the bonus is shown but no routine runs, so bonusComplete stays false.
	/// </summary>
	public void PerformBonus(List<List<int>> creditValues, bool animate, long betMultiplier)
	{
		this.betMultiplier = betMultiplier;

		creditAwardValues = creditValues;

		soundMgr.PlaySound("DrumLoop",true,1.0f,1.0f);	
		soundMgr.PlaySound("HornStart",false,1.0f,1.0f);	

		creditsWon = 0;

		winMeter.SetCurrentCredits(0);
		
		// This rate holds only until the first fill level recalculates it.
		winMeter.creditsPerSeconds = 500.0f;

		bonusComplete = false;

		ShowBonus(true);

		// Hidden so GlassPerformanceRoutine can activate it and play the up clip from the start.
		bonusMeterBG.SetActive(false);

		if (animate)
		{
			StartCoroutine(GlassPerformanceRoutine(creditAwardValues));
		}
	}

	void Update()
	{
		// Inspector test trigger that builds five rows of five awards, each row double the last:
		// 5–25, 10–50, 20–100, 40–200, 80–400.
		if (doIt)
		{
			List<List<int>> creditValues = new List<List<int>>();
			List<int> vals = new List<int>();

			vals.Clear();
			vals.Add(5);
			vals.Add(10);
			vals.Add(15);
			vals.Add(20);
			vals.Add(25);
			
			creditValues.Add(new List<int>(vals));

			for (int i = 0; i < vals.Count; ++i) {
				vals[i] *= 2;
			}
			creditValues.Add(new List<int>(vals));
			
			for (int i = 0; i < vals.Count; ++i) {
				vals[i] *= 2;
			}
			creditValues.Add(new List<int>(vals));

			for (int i = 0; i < vals.Count; ++i) {
				vals[i] *= 2;
			}
			creditValues.Add(new List<int>(vals));

			for (int i = 0; i < vals.Count; ++i) {
				vals[i] *= 2;
			}
			creditValues.Add(new List<int>(vals));

			doIt = false;
			PerformBonus(creditValues, true, 1);
		}

		// Inspector test trigger that clears the glasses and the spawned numbers.
		if (resetIt)
		{
			resetIt = false;
			ResetBonus();
		}

	}
}
