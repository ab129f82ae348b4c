/*
 * Exercises the generic state machine through a component whose Update hands each frame to the
 * machine, passing itself as owner, and states that only append enter, leave and update entries to
 * the owner's log. The constructor resets the host and adds states a, b and c in that order. Each
 * test wires transitions, loads the scene and steps frames, comparing what one frame wrote to the
 * log.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static SceneKit;

namespace ClassesTests
{
	public class FsmOwner : MonoBehaviour
	{
		public FSMSystem<FsmOwner> fsm = new FSMSystem<FsmOwner>();
		public List<string> log = new List<string>();

		void Update()
		{
			// The owner passes itself, so state callbacks and transition checks all write to this
			// component's log.
			fsm.Update(this);
		}
	}

	class LogState : FSMState<FsmOwner>
	{
		private readonly string n;
		public LogState(string n) { this.n = n; }
		public override void DoBeforeEntering(FsmOwner o) { o.log.Add("enter " + n); }
		public override void DoBeforeLeaving(FsmOwner o) { o.log.Add("leave " + n); }
		public override void Update(FsmOwner o) { o.log.Add("update " + n); }
	}

	public class FsmTests
	{
		private readonly FsmOwner owner;
		private readonly LogState a = new LogState("a"), b = new LogState("b"), c = new LogState("c");

		public FsmTests()
		{
			EngineHost.Reset();
			owner = Add<FsmOwner>("owner");
			owner.fsm.AddState(a);
			owner.fsm.AddState(b);
			owner.fsm.AddState(c);
		}

		/// <summary>
		/// Clears first so the returned list holds only what this one step of dt seconds wrote. It
		/// is the owner's own list, not a copy, so assert on it before the next frame.
		/// </summary>
		private List<string> Frame(float dt = 1f / 30f)
		{
			owner.log.Clear();
			EngineHost.Step(dt);
			return owner.log;
		}

		[Fact]
		public void TransitionsAreTestedInOrderAndMayReturnToTheirState()
		{
			bool go = false, again = true;
			a.AddTransition(() => false, c);
			a.AddTransition(() => go, b);
			a.AddTransition(() => go, c);
			// True once and then false, so b leaves and re-enters itself on a single frame only.
			b.AddTransition(() => { bool t = again; again = false; return t; }, b);
			EngineHost.LoadScene();

			// The first state added is current without being entered.
			Assert.Equal(new[] { "update a" }, Frame());
			go = true;
			// The false transition to c is passed over, and the first true one, to b, beats the
			// later one to c. The state's update runs before the leave and the enter.
			Assert.Equal(new[] { "update a", "leave a", "enter b" }, Frame());
			Assert.Equal(new[] { "update b", "leave b", "enter b" }, Frame());
			Assert.Equal(new[] { "update b" }, Frame());
		}

		[Fact]
		public void SetCurrentStateEntersTheState()
		{
			EngineHost.LoadScene();
			// Before the machine has its owner the entry waits for the first update.
			owner.fsm.SetCurrentState(b);
			Assert.Empty(owner.log);
			Assert.Equal(new[] { "enter b", "update b" }, Frame());

			owner.log.Clear();
			owner.fsm.SetCurrentState(c);
			Assert.Equal(new[] { "enter c" }, owner.log);
			Assert.Equal(new[] { "update c" }, Frame());
		}

		[Fact]
		public void TimerWaitTransFiresWhenWaitTimeRunsOut()
		{
			a.AddTransition(owner.fsm.TimerWaitTrans, b);
			b.AddTransition(owner.fsm.AlwaysTrans, c);
			owner.fsm.waitTime = 1f;
			EngineHost.LoadScene();
			for (int i = 0; i < 3; i++)
				Assert.Equal(new[] { "update a" }, Frame(0.25f));
			// With waitTime 1 and 0.25 s frames, the fourth frame brings the wait to 1 and fires
			// the timer transition. AlwaysTrans then takes b to c on the very next frame.
			Assert.Equal(new[] { "update a", "leave a", "enter b" }, Frame(0.25f));
			Assert.Equal(new[] { "update b", "leave b", "enter c" }, Frame(0.25f));
		}
	}
}
