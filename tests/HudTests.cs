using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace ClassesTests
{
	public class HudTests
	{
		public HudTests()
		{
			EngineHost.Reset();
		}

		private static Bangup Meter(string name, CustomFont font)
		{
			Bangup meter = Kit.Add<Bangup>(name);
			meter.font = font;
			return meter;
		}

		private static int Digits(Component c) => c.GetComponentsInChildren<SpriteGameObject>().Length;

		[Fact]
		public void BonusTally()
		{
			BonusTally tally = Kit.Add<BonusTally>("tally");
			tally.gameObject.AddComponent<MeshRenderer>();
			Animation anim = Kit.Anim(tally.gameObject, Kit.Clip("pop", 1f));
			tally.bonusTallyFont = Kit.SpriteFont();
			tally.song = new AudioClip { name = "song", length = 5f };
			Kit.Start();
			Assert.False(tally.GetComponent<Renderer>().enabled);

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
			BonusStatusScreen screen = Kit.Add<BonusStatusScreen>("status");
			Camera cam = screen.gameObject.AddComponent<Camera>();
			screen.buttonBase = Kit.Sprite("buttonBase");
			Animation baseAnim = Kit.Anim(screen.buttonBase.gameObject, Kit.Clip("down", 0.5f));
			screen.button = Kit.Button("go", screen.buttonBase.transform);
			Probe probe = Kit.Add<Probe>("probe");
			screen.button.AddListener(probe.gameObject);
			screen.pickText = Kit.Sprite("pickText");
			screen.skullTransition = Kit.Sprite("skull");
			Animation skullAnim = Kit.Anim(screen.skullTransition.gameObject, Kit.Clip("grow", 1f));
			screen.princessTransition = Kit.Sprite("princess");
			Kit.Anim(screen.princessTransition.gameObject, Kit.Clip("grow", 1f));
			screen.winMeter = Meter("winMeter", Kit.SpriteFont());
			Kit.Start();
			Assert.False(cam.enabled);

			screen.SetForPick();
			Assert.True(cam.enabled);
			Assert.True(screen.pickText.Visible);
			Assert.False(screen.buttonBase.Visible);
			Kit.Click(screen.button);
			Assert.Empty(probe.got);

			screen.SetForWheel();
			Assert.False(screen.pickText.Visible);
			Assert.True(screen.buttonBase.Visible);
			Kit.Click(screen.button);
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
			Assert.InRange(screen.winMeter.curCredits, 140, 160);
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
			SoundMgr sound = Kit.Add<SoundMgr>("soundMgr");
			sound.clips = new AudioClip[0];
			TransitionMgr trans = Kit.Add<TransitionMgr>("transition");
			Camera cam = trans.gameObject.AddComponent<Camera>();
			trans.transitionObject = new GameObject("curtain");
			trans.transitionAnimClip = Kit.Clip("wipe", 2f);
			Animation anim = Kit.Anim(trans.transitionObject, trans.transitionAnimClip);
			trans.transitionClip = new AudioClip { name = "whoosh", length = 1f };
			var obscuredAt = new List<float>();
			trans.screenObscuredCB = () => obscuredAt.Add(Time.time);
			Kit.Start();
			Assert.False(cam.enabled);
			Assert.False(trans.transitionObject.activeSelf);

			trans.DoTransition();
			Assert.True(cam.enabled);
			Assert.True(trans.transitionObject.activeSelf);
			Assert.True(anim.isPlaying);
			Assert.Equal("whoosh", sound.GetComponent<AudioSource>().clip.name);
			Assert.True(sound.GetComponent<AudioSource>().isPlaying);

			Assert.True(EngineHost.RunUntil(() => !trans.Playing, 90));
			Assert.Single(obscuredAt);
			Assert.InRange(obscuredAt[0], 1f, 1.2f);
			Assert.InRange(Time.time, 2f, 2.2f);
		}

		[Fact]
		public void MeterCountsUpAndEndsOnAPress()
		{
			Bangup meter = Meter("meter", Kit.SpriteFont());
			Probe probe = Kit.Add<Probe>("probe");
			meter.AddListener(probe.gameObject);
			Kit.Start();
			Assert.Equal(1, Digits(meter));

			meter.SetCurrentCredits(100);
			meter.creditsPerSeconds = 300;
			meter.SetDesiredCredits(400);
			EngineHost.RunFrames(15);
			Assert.InRange(meter.curCredits, 240, 260);
			Assert.False(meter.DoneBanging());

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
			Assert.All(meter.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		}
	}
}
