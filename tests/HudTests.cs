/*
 * Checks the heads-up display parts against the host engine: the bonus tally, the bonus status
 * screen with its win meter, the screen transition manager, and the counting credit meter. Each
 * test builds objects with the SceneKit helpers and fills their public fields. It then calls Start
 * and drives the components by calling their methods and stepping frames. Results are read from
 * renderers, cameras, animations, audio sources and the messages a probe receives.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static SceneKit;

namespace ClassesTests
{
	public class HudTests
	{
		public HudTests()
		{
			EngineHost.Reset();
		}

		/// <summary>
		/// Counts the glyph sprites under a component, which is how many digits its font number
		/// shows.
		/// </summary>
		private static int Digits(Component c) => c.GetComponentsInChildren<SpriteGameObject>().Length;

		[Fact]
		public void BonusTally()
		{
			BonusTally tally = Add<BonusTally>("tally");
			tally.gameObject.AddComponent<MeshRenderer>();
			Animation anim = Anim(tally.gameObject, Clip("pop", 1f));
			tally.bonusTallyFont = SpriteFont();
			tally.song = new AudioClip { name = "song", length = 5f };
			Start();
			Assert.False(tally.GetComponent<Renderer>().enabled);

			// Two Shows still leave one child number, so the second replaces the first. The 25 is
			// drawn as two glyphs placed at z -1, in front of the tally.
			tally.Show(12);
			tally.Show(25);
			Assert.Equal(1, tally.transform.childCount);
			Assert.Equal(-1f, tally.transform.GetChild(0).localPosition.z);
			Assert.Equal(2, Digits(tally));
			Assert.True(tally.GetComponent<Renderer>().enabled);
			Assert.True(anim.isPlaying);
			Assert.True(tally.GetComponent<AudioSource>().isPlaying);

			tally.Hide();
			Assert.Equal(0, tally.transform.childCount);
			Assert.False(tally.GetComponent<Renderer>().enabled);
			Assert.False(tally.GetComponent<AudioSource>().isPlaying);
		}

		[Fact]
		public void BonusStatusScreen()
		{
			BonusStatusScreen screen = Add<BonusStatusScreen>("status");
			Camera cam = screen.gameObject.AddComponent<Camera>();
			screen.buttonBase = Sprite("buttonBase");
			Animation baseAnim = Anim(screen.buttonBase.gameObject, Clip("down", 0.5f));
			screen.button = Button("go", screen.buttonBase.transform);
			Probe probe = Add<Probe>("probe");
			screen.button.AddListener(probe.gameObject);
			screen.pickText = Sprite("pickText");
			screen.skullTransition = Sprite("skull");
			Animation skullAnim = Anim(screen.skullTransition.gameObject, Clip("grow", 1f));
			screen.princessTransition = Sprite("princess");
			Anim(screen.princessTransition.gameObject, Clip("grow", 1f));
			screen.winMeter = Meter("winMeter", SpriteFont());
			Start();
			Assert.False(cam.enabled);

			screen.SetForPick();
			Assert.True(cam.enabled);
			Assert.True(screen.pickText.Visible);
			Assert.False(screen.buttonBase.Visible);
			// Set for pick, the click reaches no listener. After SetForWheel the same click
			// arrives with the button itself as payload.
			Click(screen.button);
			Assert.Empty(probe.got);

			screen.SetForWheel();
			Assert.False(screen.pickText.Visible);
			Assert.True(screen.buttonBase.Visible);
			Click(screen.button);
			Assert.Equal(new Object[] { screen.button }, probe.got);
			screen.MoveButtonDown();
			Assert.True(baseAnim.isPlaying);

			screen.DoSkull();
			Assert.True(screen.skullTransition.Visible);
			Assert.Equal(Vector3.zero, screen.skullTransition.transform.localScale);
			Assert.True(skullAnim.isPlaying);

			// 300 credits count at 150 a second.
			screen.CreditsWon = 300;
			Assert.Equal(150d, screen.winMeter.creditsPerSeconds);
			EngineHost.RunFrames(30);
			// 150 is half of the 300 target; the range leaves room for frame-step rounding.
			Assert.InRange(screen.winMeter.curCredits, 140, 160);
			// RunUntil's result must be true, so DoneBanging has to turn true within 40 frames and
			// leave the meter on exactly 300.
			Assert.True(EngineHost.RunUntil(screen.winMeter.DoneBanging, 40));
			Assert.Equal(300, screen.winMeter.curCredits);
			Assert.Equal(3, Digits(screen.winMeter));

			screen.HideAll();
			Assert.False(cam.enabled);
			Assert.False(screen.skullTransition.Visible);
		}

		[Fact]
		public void ScreenTransition()
		{
			SoundMgr sound = Add<SoundMgr>("soundMgr");
			sound.clips = new AudioClip[0];
			TransitionMgr trans = Add<TransitionMgr>("transition");
			Camera cam = trans.gameObject.AddComponent<Camera>();
			trans.transitionObject = new GameObject("curtain");
			trans.transitionAnimClip = Clip("wipe", 2f);
			Animation anim = Anim(trans.transitionObject, trans.transitionAnimClip);
			trans.transitionClip = new AudioClip { name = "whoosh", length = 1f };
			var obscuredAt = new List<float>();
			// Records the time of each callback so the test can check that it fires once, near the
			// middle of the two-second wipe clip.
			trans.screenObscuredCB = () => obscuredAt.Add(Time.time);
			Start();
			Assert.False(cam.enabled);
			Assert.False(trans.transitionObject.activeSelf);

			trans.DoTransition();
			Assert.True(cam.enabled);
			Assert.True(trans.transitionObject.activeSelf);
			Assert.True(anim.isPlaying);
			Assert.Equal("whoosh", sound.GetComponent<AudioSource>().clip.name);
			Assert.True(sound.GetComponent<AudioSource>().isPlaying);

			// Within 90 frames the clip ends near two seconds, and the camera and curtain are off
			// again.
			Assert.True(EngineHost.RunUntil(() => !trans.Playing, 90));
			Assert.Single(obscuredAt);
			Assert.InRange(obscuredAt[0], 1f, 1.2f);
			Assert.InRange(Time.time, 2f, 2.2f);
			Assert.False(cam.enabled);
			Assert.False(trans.transitionObject.activeSelf);
		}

		[Fact]
		public void MeterCountsUpAndEndsOnAPress()
		{
			Bangup meter = Meter("meter", SpriteFont());
			Probe probe = Add<Probe>("probe");
			meter.AddListener(probe.gameObject);
			Start();
			Assert.Equal(1, Digits(meter));

			// Climbing from 100 to 400 at 300 a second, 15 frames should leave the meter near the
			// middle, about 250, and not yet done.
			meter.SetCurrentCredits(100);
			meter.creditsPerSeconds = 300;
			meter.SetDesiredCredits(400);
			EngineHost.RunFrames(15);
			Assert.InRange(meter.curCredits, 240, 260);
			Assert.False(meter.DoneBanging());

			// A press on the meter reaches listeners with the meter as payload. EndBangup then
			// jumps straight to the target and marks the count done.
			EngineHost.MouseDown(meter.gameObject);
			Assert.Equal(new Object[] { meter }, probe.got);
			meter.EndBangup();
			Assert.Equal(400, meter.curCredits);
			Assert.True(meter.bangUpDone);

			// A lower target is shown at once; a hidden meter keeps its new numbers hidden.
			meter.Visible = false;
			meter.SetDesiredCredits(50);
			Assert.Equal(50, meter.curCredits);
			Assert.Equal(2, Digits(meter));
			// Every renderer under the meter stays off, including the glyphs made for the new
			// number.
			Assert.All(meter.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		}
	}
}
