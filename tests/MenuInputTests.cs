/*
 * Covers menu and input components: help pages switched by camera, the rate prompt's nag count,
 * denomination buttons that cycle values, and toggle buttons with sound and enable rules. Presses
 * come either from the host's direct mouse-down and mouse-up calls or from touches, which the
 * touch manager raycasts through a camera. A probe added by the constructor records what each
 * listener message carried.
 */
using UnityEngine;
using Xunit;
using static SceneKit;

namespace ClassesTests
{
	public class MenuInputTests
	{
		private readonly Probe probe;

		public MenuInputTests()
		{
			EngineHost.Reset();
			probe = Add<Probe>("probe");
		}

		// A camera looking at the origin and the touch manager that raycasts through it.
		private static void TouchRig()
		{
			// At z -10 the camera faces +z toward the origin, so Tap's screen-centre touch lands
			// on objects left there.
			Add<Camera>("camera").transform.position = new Vector3(0, 0, -10);
			Add<IosTouches>("touches");
		}

		// One frame with a finger down on the screen centre, then one with it lifted.
		private static void Tap()
		{
			EngineHost.SetTouches(new Touch { position = new Vector2(512, 384), phase = TouchPhase.Began });
			EngineHost.Step();
			// The empty touch set on the second Step gives the release a frame of its own.
			EngineHost.SetTouches();
			EngineHost.Step();
		}

		[Fact]
		public void HelpPages()
		{
			MenuScreen menu = Add<MenuScreen>("menu");
			Camera menuCam = menu.gameObject.AddComponent<Camera>();
			menu.returnToGame = Button("returnToGame");
			menu.helpPaysButton = Button("helpPays");
			HelpPaysMenu help = Add<HelpPaysMenu>("help");
			HelpPaysMenu pays = Add<HelpPaysMenu>("pays");
			Camera helpCam = help.gameObject.AddComponent<Camera>();
			Camera paysCam = pays.gameObject.AddComponent<Camera>();
			help.mainMenu = pays.mainMenu = menu;
			help.returnToMainMenu = Button("helpBack");
			help.nextHelpButton = Button("helpNext");
			help.nextHelpMenu = pays;
			help.deviceID = Add<TextMesh>("deviceID");
			pays.returnToMainMenu = Button("paysBack");
			// Both help cameras start off, so each step can check that exactly one camera is
			// switched on.
			helpCam.enabled = paysCam.enabled = false;
			Start();

			help.DoMenu();
			Assert.True(helpCam.enabled);
			Assert.False(menuCam.enabled);
			// The 21st tap shows the device id.
			EngineHost.SetTouches(new Touch { phase = TouchPhase.Ended });
			EngineHost.RunFrames(20);
			Assert.Equal("", help.deviceID.text);
			EngineHost.Step();
			Assert.Equal("0123456789abcdef", help.deviceID.text);
			EngineHost.SetTouches();

			Click(help.nextHelpButton);
			Assert.False(helpCam.enabled);
			Assert.True(paysCam.enabled);
			Click(pays.returnToMainMenu);
			Assert.False(paysCam.enabled);
			Assert.True(menuCam.enabled);
		}

		[Fact]
		public void RateMe()
		{
			// The buttons are children of the panel sprite, so the renderer list taken before
			// Start covers the panel and both buttons.
			CALRERARateMe rate = Sprite("ratePanel").gameObject.AddComponent<CALRERARateMe>();
			rate.gameCenter = Add<CALRERAGameCenter>("gameCenter");
			rate.gameCenter.nagInterval = 2;
			rate.yesButton = Button("yes", rate.transform);
			rate.noThanksButton = Button("noThanks", rate.transform);
			Renderer[] renderers = rate.GetComponentsInChildren<Renderer>();
			Start();

			// With a nag interval of 2 the first Show stays hidden, and a yes click on the hidden
			// prompt opens no URL.
			rate.Show();
			Assert.All(renderers, r => Assert.False(r.enabled));
			Click(rate.yesButton);
			Assert.Empty(EngineHost.OpenedUrls);

			// The second Show nags; no thanks takes the prompt down and starts the count again.
			rate.Show();
			Assert.All(renderers, r => Assert.True(r.enabled));
			Click(rate.noThanksButton);
			Assert.All(renderers, r => Assert.False(r.enabled));
			rate.Show();
			Assert.All(renderers, r => Assert.True(r.enabled));

			// Yes on the shown prompt opens one URL. After that, two more Shows keep the prompt
			// hidden.
			Click(rate.yesButton);
			Assert.Single(EngineHost.OpenedUrls);
			rate.Show();
			rate.Show();
			Assert.All(renderers, r => Assert.False(r.enabled));
		}

		private DenomButton Denom(string name)
		{
			DenomButton denom = Add<DenomButton>(name);
			// Sprites and penny values pair up by index, and the button starts on the first value,
			// 1.
			denom.denomSprites = new[] { Sprite("d1"), Sprite("d5"), Sprite("d25") };
			denom.denomInPennies = new[] { 1, 5, 25 };
			denom.AddListener(probe.gameObject);
			return denom;
		}

		[Fact]
		public void DenominationButton()
		{
			DenomButton denom = Denom("denom");
			DenomButton onRelease = Denom("onRelease");
			onRelease.triggerOnButtonUp = true;
			onRelease.transform.position = new Vector3(100, 0, 0);
			TouchRig();
			Start();
			Assert.Equal(1, denom.GetDenom());

			// A press moves to the next value at once and tells the listener. The tap through the
			// touch manager moves on again, to 25, and only that sprite stays visible.
			EngineHost.MouseDown(denom.gameObject);
			Assert.Equal(5, denom.GetDenom());
			Assert.Equal(new Object[] { denom }, probe.got);
			EngineHost.MouseUp(denom.gameObject);
			Tap();
			Assert.Equal(25, denom.GetDenom());
			Assert.Equal(2, probe.got.Count);
			Assert.False(denom.denomSprites[1].Visible);
			Assert.True(denom.denomSprites[2].Visible);

			// Init takes 5, which is in the list. It leaves the value alone for 3, which is not.
			denom.Init(5);
			Assert.Equal(5, denom.GetDenom());
			denom.Init(3);
			Assert.Equal(5, denom.GetDenom());
			// Once disabled, a click neither changes the value nor reaches the listener.
			denom.Enable(false);
			Click(denom);
			Assert.Equal(5, denom.GetDenom());

			// With triggerOnButtonUp the value moves only on release. Placed at x 100, this button
			// is away from the origin that the centre taps aim at.
			EngineHost.MouseDown(onRelease.gameObject);
			Assert.Equal(1, onRelease.GetDenom());
			EngineHost.MouseUp(onRelease.gameObject);
			Assert.Equal(5, onRelease.GetDenom());
			Assert.Equal(new Object[] { denom, denom, onRelease }, probe.got);
		}

		[Fact]
		public void ButtonTellsListenersAndToggles()
		{
			ButtonScript button = Button("toggle");
			button.pressAudioClip = new AudioClip { name = "click", length = 0.2f };
			button.AddListener(probe.gameObject);
			TouchRig();
			Start();

			// The press plays the click sound, but listeners hear only on release, when the toggle
			// turns on. The tap turns it off again.
			EngineHost.MouseDown(button.gameObject);
			Assert.True(button.GetComponent<AudioSource>().isPlaying);
			Assert.Empty(probe.got);
			EngineHost.MouseUp(button.gameObject);
			Assert.Equal(new Object[] { button }, probe.got);
			Assert.True(button.ButtonState);
			Tap();
			Assert.Equal(2, probe.got.Count);
			Assert.False(button.ButtonState);

			// Disabling drops a press under way; a disabled button ignores presses.
			EngineHost.MouseDown(button.gameObject);
			// Disabling during the press drops it, so re-enabling and releasing sends nothing. The
			// disabled button then ignores the click as well.
			button.Enable(false, false);
			button.Enable(true, false);
			EngineHost.MouseUp(button.gameObject);
			button.Enable(false, true);
			Click(button);
			Assert.Equal(2, probe.got.Count);
			Assert.False(button.ButtonState);
		}
	}
}
