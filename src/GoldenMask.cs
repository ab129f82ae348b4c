/*
 * Runs a two-round pick bonus: the player picks one of three masks, and unless that pick is a
 * credit award, picks again from three modifier values drawn from a list chosen by the first
 * result. An FSMSystem drives the rounds, with states doing their work mostly in DoBeforeEntering;
 * transitions depend on a countdown (waitTime) and on the index the UI passes to
 * SetMaskButtonPick. Call StartMachine to begin, then Update every frame; Playing turns false once
 * DoneState is reached. Results are then read through BonusPickResult, ModifierPickResult and
 * AdditionalCreditsWon. All display, input enabling and object caching is delegated to the
 * JunglePickBonusFSM passed in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GoldenMask
{
	JunglePickBonusFSM junglePickBonusFSM;

	FSMSystem<GoldenMask> fsm;
	/// <summary>
	/// -1 means no pick has been made yet; ButtonTransition holds as soon as SetMaskButtonPick
	/// stores any other value, and InitState and ShowNextButtonsState reset it before each round of
	/// picks.
	/// </summary>
	int buttonPickIndex = -1;

	/// <summary>
	/// One entry per mask button: the bonus results in the first round, then overwritten in place
	/// with the modifier results in the second.
	/// </summary>
	JunglePickBonusFSM.EPickResult[] pickUnderlyingValues;	

	RandomMgr.SWeightedList resultListW;
	RandomMgr.SWeightedList multListW;
	/// <summary>
	/// Used two ways: entry 0 supplies credit multiples for award picks, and NextPickState indexes
	/// it by the integer value of bonusPickResult, so it needs an entry for each bonus result that
	/// can lead to the second round.
	/// </summary>
	List<RandomMgr.SWeightedList> modifierListWList;

	JunglePickBonusFSM.EPickResult bonusPickResult;
	JunglePickBonusFSM.EPickResult modifierPickResult;

	InitState initState;

	RandomMgr rng;

	/// <summary>
	/// Seconds left in the current state's delay; states set it on entry and Update counts it down,
	/// so TimerWaitTrans holds once it drops below zero.
	/// </summary>
	float waitTime;

	bool startMachine;
	bool stopMachine;

	int additionalCreditsWon;

	public GoldenMask(JunglePickBonusFSM jpbfsm, RandomMgr rng, RandomMgr.SWeightedList bonusListW, List<RandomMgr.SWeightedList> modifierListWList)
	{
		junglePickBonusFSM = jpbfsm;

		this.rng = rng;

		resultListW = bonusListW;
		this.modifierListWList = modifierListWList;

		initState = new InitState ();
		
		StartState startState = new StartState();
		MakeBonusPickState makeBonusPickState = new MakeBonusPickState ();
		RevealPickState revealPickState = new RevealPickState ();
		NextPickState nextPickState = new NextPickState ();
		ShowNextButtonsState showNextButtonsState = new ShowNextButtonsState ();
		DoneState doneState = new DoneState ();

		RevealModifierState revealModifierState = new RevealModifierState ();

		AwardWaitState awardWaitState = new AwardWaitState();

		fsm = new FSMSystem<GoldenMask> ();
		
		fsm.AddState (initState);
		fsm.AddState(startState);
		fsm.AddState(makeBonusPickState);
		fsm.AddState(revealPickState);
		fsm.AddState (nextPickState);
		fsm.AddState (doneState);

		fsm.AddState (showNextButtonsState);

		fsm.AddState (revealModifierState);
		fsm.AddState (awardWaitState);

		initState.AddTransition(StartTrans, startState);

		startState.AddTransition(TimerWaitTrans, makeBonusPickState);
		makeBonusPickState.AddTransition(ButtonTransition, revealPickState);

		// CreditAwardTrans does not wait for the timer, so an award pick leaves for AwardWaitState
		// instead of going on to the modifier round; other results wait out the 2 seconds set on
		// entry.
		revealPickState.AddTransition (CreditAwardTrans, awardWaitState);
		revealPickState.AddTransition (TimerWaitTrans, showNextButtonsState);

		showNextButtonsState.AddTransition (TimerWaitTrans, nextPickState);

		nextPickState.AddTransition (ButtonTransition, revealModifierState);
		revealModifierState.AddTransition (TimerWaitTrans, doneState);

		awardWaitState.AddTransition (TimerWaitTrans, doneState);

		additionalCreditsWon = 0;
		buttonPickIndex = -1;
		junglePickBonusFSM.ShowMaskButtons (false);
	}

	#region Transitions

	bool AlwaysTrans()
	{
		return true;
	}

	bool TimerWaitTrans()
	{
		return (waitTime < 0);
	}

	bool StartTrans()
	{
		return startMachine;
	}

	bool ButtonTransition()
	{
		return (buttonPickIndex != -1);
	}

	bool CreditAwardTrans()
	{
		return (bonusPickResult == JunglePickBonusFSM.EPickResult.EPR_Award);
	}

	public void Update()
	{
		fsm.Update (this);
		// Each frame subtracts the frame time, so a 1 second wait at 60 frames per second reaches
		// exactly 0 after 60 frames and only satisfies TimerWaitTrans on the 61st.
		waitTime -= Time.deltaTime;
	}

	#endregion Transitions

	#region Class Functions

	/// <summary>
	/// Sets startMachine, which StartTrans waits on to leave InitState, and clears credits left
	/// from a previous run.
	/// </summary>
	public void StartMachine()
	{
		fsm.SetCurrentState (initState);
		startMachine = true;
		additionalCreditsWon = 0;
	}

	/// <summary>
	/// Expected to be 0 to 2; the reveal states use it to index pickUnderlyingValues and to flag
	/// which outcome is the player's pick.
	/// </summary>
	public void SetMaskButtonPick(int index)
	{
		buttonPickIndex = index;
	}

	public void StopMachine()
	{
		stopMachine = true;
	}

	/// <summary>
	/// True from StartMachine until DoneState clears startMachine.
	/// </summary>
	public bool Playing()
	{		
		return startMachine;
	}

	#endregion Class Functions

	#region Class Variables

	public long AdditionalCreditsWon {
		get{ return (additionalCreditsWon); }
	}

	public JunglePickBonusFSM.EPickResult BonusPickResult{
		get{ return(bonusPickResult); }
	}

	public JunglePickBonusFSM.EPickResult ModifierPickResult{
		get{ return(modifierPickResult); }
	}

	#endregion Class Variables

	#region	States

	class InitState : FSMState<GoldenMask>
	{
		public InitState ()
		{
		}

		public override void DoBeforeEntering (GoldenMask t)
		{
			// Clears leftover reveal objects, blocks input, and resets the three picks to
			// EPR_Invalid and the pick index to -1 before a new run.
			t.junglePickBonusFSM.ReturnAllObjectsToCache ();
			t.junglePickBonusFSM.SetMaskPickButtonsState (false);
			t.pickUnderlyingValues = new JunglePickBonusFSM.EPickResult[]{ JunglePickBonusFSM.EPickResult.EPR_Invalid, JunglePickBonusFSM.EPickResult.EPR_Invalid, JunglePickBonusFSM.EPickResult.EPR_Invalid };
			t.buttonPickIndex = -1;
		}
		public override void DoBeforeLeaving (GoldenMask t){}
	}

	class StartState : FSMState<GoldenMask>
	{
		public StartState ()
		{
		}

		public override void DoBeforeEntering (GoldenMask t)
		{
			t.waitTime = 1f;
		}

		public override void DoBeforeLeaving (GoldenMask t)
		{
		}
	}

	class MakeBonusPickState : FSMState<GoldenMask>
	{
		public MakeBonusPickState ()
		{
		}

		public override void DoBeforeEntering (GoldenMask t)
		{
			string pickResults = String.Empty;

			// The returned array replaces the EPR_Invalid placeholders set by InitState, and its
			// length sets how many buttons the reveal states walk.
			t.pickUnderlyingValues = t.junglePickBonusFSM.SetUnderlyingPickValues (t.resultListW, 3, false);//get three pick results			

			for(int i = 0; i < t.pickUnderlyingValues.Length; i++)
			{
				pickResults += t.pickUnderlyingValues[i] + " : ";
			}

			//DEBUG
			t.junglePickBonusFSM.debugText.text = pickResults;			

			t.junglePickBonusFSM.ShowMaskButtons (true);//show results

			t.junglePickBonusFSM.SetMaskPickButtonsState (true);//allow input		
		}

		public override void DoBeforeLeaving (GoldenMask t)
		{

		}
	}	

	class RevealPickState : FSMState<GoldenMask>
	{
		public RevealPickState ()
		{
		}

		public override void DoBeforeEntering (GoldenMask t)
		{
			List<JunglePickBonusFSM.SMaskOutcome> revealResults = new List<JunglePickBonusFSM.SMaskOutcome>();//results to show
			List<Transform> individualRevealLocations = new List<Transform>();//Where the reveals should go

			for(int i = 0; i < t.pickUnderlyingValues.Length; i++)
			{
				// Every mask gets an outcome, but only the chosen index has reveal set to true.
				bool reveal = (t.buttonPickIndex == i);

				int creditAward = 0;
				
				if(t.pickUnderlyingValues [i] == JunglePickBonusFSM.EPickResult.EPR_Award)
				{
					// The award is a weighted multiple times betPerLine, e.g. a multiple of 5 at 2
					// per line gives 10; it is computed for every award mask, not only the picked
					// one.
					creditAward = t.rng.ValueFromWeighted(t.modifierListWList[0]);//expects the first list to be weighted multiples;
					creditAward *= t.junglePickBonusFSM.betPerLine;
				}
				
				revealResults.Add (new JunglePickBonusFSM.SMaskOutcome (t.pickUnderlyingValues[i], reveal, creditAward));

				individualRevealLocations.Add(t.junglePickBonusFSM.maskPickButtons[i].transform);
			}

			// Requires buttonPickIndex to be a valid index here; ButtonTransition only guarantees
			// it is not -1.
			t.bonusPickResult = t.pickUnderlyingValues [t.buttonPickIndex];

			if(t.bonusPickResult == JunglePickBonusFSM.EPickResult.EPR_Award)
			{
				// Only the picked mask's award counts; a non-award pick leaves
				// additionalCreditsWon at the 0 set by StartMachine.
				t.additionalCreditsWon = revealResults[t.buttonPickIndex].creditAward;
			}

			t.junglePickBonusFSM.SetMaskPickButtonsState(false);

			t.junglePickBonusFSM.ShowMaskButtons(false);

			t.junglePickBonusFSM.SetMaskReveals(revealResults, individualRevealLocations, true);

			t.waitTime = 2f;
		}

		public override void DoBeforeLeaving (GoldenMask t)
		{ 

		}
	}

	class AwardWaitState : FSMState<GoldenMask>
	{
		public AwardWaitState ()
		{
		}
		
		public override void DoBeforeEntering (GoldenMask t)
		{
			t.junglePickBonusFSM.soundMgr.PlaySound("win_mask", false, 1f, 1f);
			
			t.waitTime = 2f;
		}

		public override void DoBeforeLeaving (GoldenMask t)
		{
			// The award path skips ShowNextButtonsState, which otherwise clears the reveal
			// objects, so they are cached here before DoneState.
			t.junglePickBonusFSM.ReturnAllObjectsToCache ();
		}
	}

	class ShowNextButtonsState : FSMState<GoldenMask>
	{
		public ShowNextButtonsState ()
		{
		}
		
		public override void DoBeforeEntering (GoldenMask t)
		{
			t.junglePickBonusFSM.ReturnAllObjectsToCache ();
			t.buttonPickIndex = -1;

			// Clears the first round's reveals, reopens picking with -1, and moves the buttons to
			// the golden mask's position, then pauses 0.5 seconds before the second round.
			t.junglePickBonusFSM.MoveMaskButtonsIntoPosition(t.junglePickBonusFSM.goldenMask.transform.position);

			t.waitTime = 0.5f;
		}

		public override void DoBeforeLeaving (GoldenMask t)
		{

		}
	}

	class NextPickState : FSMState<GoldenMask>
	{
		public NextPickState ()
		{
		}

		public override void DoBeforeEntering (GoldenMask t)
		{
			// The bonus result's enum value selects the weighted list, e.g. a result whose value
			// is 2 draws from modifierListWList[2]; three values are drawn and cast back to
			// EPickResult below.
			int[] results = t.rng.ShuffledValuesFromWeighted(t.modifierListWList[(int)t.bonusPickResult], 3);

			for(int i = 0; i < results.Length; i++)
			{
				// Writes into the first round's array, so results must not hold more values than
				// that array.
				t.pickUnderlyingValues[i] = (JunglePickBonusFSM.EPickResult)results[i];
			}

			t.junglePickBonusFSM.ShowMaskButtons (true);

			t.junglePickBonusFSM.SetMaskPickButtonsState (true);
		}

		public override void DoBeforeLeaving (GoldenMask t)
		{

		}
	}

	class RevealModifierState : FSMState<GoldenMask>
	{
		public RevealModifierState ()
		{
		}

		public override void DoBeforeEntering (GoldenMask t)
		{
			List<JunglePickBonusFSM.SMaskOutcome> revealResults = new List<JunglePickBonusFSM.SMaskOutcome>();//results to show
			List<Transform> individualRevealLocations = new List<Transform>();//Where the reveals should go
			
			for(int i = 0; i < t.pickUnderlyingValues.Length; i++)
			{
				bool reveal = (t.buttonPickIndex == i);
				
				revealResults.Add (new JunglePickBonusFSM.SMaskOutcome (t.pickUnderlyingValues[i], reveal, 10000));
				
				individualRevealLocations.Add(t.junglePickBonusFSM.maskPickButtons[i].transform);
			}

			// As in RevealPickState, buttonPickIndex must be a valid index set since
			// ShowNextButtonsState reset it.
			t.modifierPickResult = t.pickUnderlyingValues [t.buttonPickIndex];

			t.junglePickBonusFSM.SetMaskPickButtonsState(false);
			
			t.junglePickBonusFSM.ShowMaskButtons(false);
			
			t.junglePickBonusFSM.SetMaskReveals(revealResults, individualRevealLocations, true);
			
			t.waitTime = 2f;
		}

		public override void DoBeforeLeaving (GoldenMask t)
		{
			//return all objects to the cache
			t.junglePickBonusFSM.ReturnAllObjectsToCache();
		}
	}

	class DoneState : FSMState<GoldenMask>
	{
		public DoneState ()
		{
		}

		public override void DoBeforeEntering (GoldenMask t)
		{
			// Clearing startMachine makes Playing return false, so a caller can tell the run is
			// over.
			t.stopMachine = true;
			t.startMachine = false;
		}
		
		public override void DoBeforeLeaving (GoldenMask t)
		{ 
		}
	}

	#endregion States

}
