using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;
using EPR = JunglePickBonusFSM.EPickResult;
using EWS = JungleWheelSpin.EWheelSlice;

// Jobs 5-8: the jungle pick bonus with its golden mask, the wheel bonus and the prize wheel.
public class BonusGameTests
{
	const int Bet = 2;
	// The frame time of the long pick-bonus runs (the wheel's rest angle is checked at the default 1/30 s).
	const float Frame = 0.1f;
	static readonly int[] PickAwards = { 5, 15, 20, 50, 100, 150 };
	static readonly int[] MaskAwards = { 200, 500, 1000, 2000 };
	static readonly int[] WheelSegments = { 10, 25, 10, 500, 10, 50, 5, 100, 10, 250 };
	// The bonus wheel's 16 slices; ConfigMath's wheel tables draw a slice index 0-15.
	static readonly EWS[] Slices = { EWS.EWS_Fail, EWS.EWS_Credit, EWS.EWS_CreditA, EWS.EWS_CreditB, EWS.EWS_Dorothy, EWS.EWS_Lion,
		EWS.EWS_Credit, EWS.EWS_Tinman, EWS.EWS_Tarzan, EWS.EWS_Scarecrow, EWS.EWS_Oz, EWS.EWS_Witch, EWS.EWS_CreditC, EWS.EWS_Credit,
		EWS.EWS_CreditA, EWS.EWS_Credit };
	static readonly Dictionary<EWS, int> SliceAwards = new Dictionary<EWS, int> { { EWS.EWS_Fail, 0 }, { EWS.EWS_Tarzan, 0 },
		{ EWS.EWS_Credit, 50 }, { EWS.EWS_CreditA, 50 }, { EWS.EWS_CreditB, 2000 }, { EWS.EWS_CreditC, 500 }, { EWS.EWS_Dorothy, 400 },
		{ EWS.EWS_Lion, 200 }, { EWS.EWS_Tinman, 200 }, { EWS.EWS_Scarecrow, 200 }, { EWS.EWS_Oz, 1000 }, { EWS.EWS_Witch, 5 } };

	SoundMgr sounds;
	CustomFont font;
	ConfigMath math;
	JunglePickBonusFSM pick;
	JungleWheelSpin wheelBonus;

	public BonusGameTests()
	{
		EngineHost.Reset();
	}

	// ---- The scene: what the Unity scene file holds ----

	// An inactive object serves as a prefab.
	static T Prefab<T>(T c) where T : Component
	{
		c.gameObject.SetActive(false);
		return c;
	}

	static AnimationClip[] Clips(string name, int n, float length) => Enumerable.Range(0, n).Select(i => Clip(name + i, length)).ToArray();

	static Transform[] Nodes(string name) => Enumerable.Range(0, 3).Select(i => Go(name + i, null, i * 10 - 10, 5).transform).ToArray();

	// Sets the named inspector fields of c to the objects make builds.
	static void Link(Component c, Func<string, object> make, params string[] fields)
	{
		foreach (string f in fields)
			c.GetType().GetField(f).SetValue(c, make(f));
	}

	static ButtonScript Button(string name, float x, float y) => Sprite(name, 32, 32, null, x, y).gameObject.AddComponent<ButtonScript>();

	// RandomMgr (seeded from the device id, as the game seeds it), sounds, a digitless font and ConfigMath.
	void Common(string deviceId)
	{
		EngineHost.DeviceUniqueIdentifier = deviceId;
		math = GameMath("configMath", "randomMgr");
		sounds = Sounds("sounds", 1, "Bird_extra", "Jungle_Amb", "base_A", "badguy_end", "win_credits", "mask_split", "win_mask", "WheelSpinMusic_1",
			"wheel_sfx_beep", "KT_SFX_ONESHOT", "gemGlowvC");
		font = SpriteFont("font", "");
	}

	WheelSimpleFSM Wheel(int segments)
	{
		WheelSimpleFSM wheel = Go("wheel").AddComponent<WheelSimpleFSM>();
		wheel.wheelAwardCenter = Go("awardCenter", wheel.transform).transform;
		wheel.wheelTopObject = wheel.gameObject;
		wheel.wheelSpinSigns = new Renderer[] { Sprite("spinSign", 32, 32, wheel.transform).GetComponent<Renderer>() };
		wheel.awardFont = font;
		wheel.soundMgr = sounds;
		wheel.wheelSyms = Enumerable.Range(0, segments).Select(i => (WheelSimpleFSM.EWheelPosition)i).ToArray();
		return wheel;
	}

	void WheelBonus()
	{
		wheelBonus = Go("wheelBonus").AddComponent<JungleWheelSpin>();
		wheelBonus.wheel = Wheel(Slices.Length);
		wheelBonus.creditAwardFont = wheelBonus.tzSaveJaneFont = font;
		wheelBonus.wheelSpinSign = Anim(Go("spinSignPulse"), Clip("pulse", 1));
		wheelBonus.soundMgr = sounds;
		wheelBonus.sliceBlinkMaterial = new Material((Shader)null);
		wheelBonus.backDropGO = Go("backDrop");
		Anim(wheelBonus.backDropGO, Clip("backDropIn", 0.5f));
		Link(wheelBonus, f => Prefab(Sprite(f, 32, 32)).gameObject, "creditSlice", "creditSliceA", "creditSliceB", "creditSliceC", "dorothySlice",
			"tinmanSlice", "scarecrowSlice", "lionSlice", "ozSlice", "witchSlice", "beerGirlSlice");
		Link(wheelBonus, f => Go(f), "creditsWonGO", "multiplierWonGO", "numCreditsWonGO", "creditsString", "wonString", "creditTallyTxt");
		wheelBonus.wheelConfiguration_normal = wheelBonus.wheelConfiguration_free_spin = Slices;
	}

	// The free-spin game: five reels under it and its intro, multiplier and retrigger pieces.
	JungleFreeSpinFSM FreeSpins()
	{
		JungleFreeSpinFSM fs = Go("freeSpins").AddComponent<JungleFreeSpinFSM>();
		for (int r = 0; r < 5; r++)
			Reel(fs.transform, r);
		fs.soundMgr = sounds;
		fs.bank = Go("fsBank").AddComponent<Banking>();
		fs.freeSpinDisplay = font;
		fs.touchToContinueText = Go("touchToContinue");
		fs.baseCam = Go("fsCamera").AddComponent<Camera>();
		fs.bonus2DGuiCamera = Go("fsGuiCamera").AddComponent<Camera>();
		fs.retriggerFiveSpinsGO = Sprite("fiveSpins", 32, 32).gameObject;
		Anim(fs.retriggerFiveSpinsGO, Clip("five", 1));
		fs.arrowMagic = Go("arrowMagic").AddComponent<ParticleSystem>();
		fs.mainAnimClips = new[] { Clip("fsIntro", 1.5f), Clip("fsIdle", 1) };
		fs.mainAnimation = Anim(Go("fsIntro"), fs.mainAnimClips);
		fs.ozAnimationKeys = new[] { 2, 3, 5, 7, 8, 10 };
		fs.ozAnimationClips = fs.ozAnimationKeys.Select(m => Clip("oz" + m, 0.5f)).ToArray();
		fs.ozNextSpinAt = Clip("ozNext", 0.5f);
		fs.ozAnimationBase = Anim(Go("oz"), fs.ozAnimationClips.Append(fs.ozNextSpinAt).ToArray());
		fs.specialMultiplierFontTransform = Go("fsMultiplier").transform;
		return fs;
	}

	// The pick bonus with its wheel bonus and free-spin game, loaded and started.
	void PickScene(string deviceId = "20240613")
	{
		Common(deviceId);
		WheelBonus();
		pick = Go("pickBonus").AddComponent<JunglePickBonusFSM>();
		pick.soundMgr = sounds;
		pick.jungleWheelSpin = wheelBonus;
		pick.pickButtons = Enumerable.Range(0, 3).Select(i => Button("pick" + i, i * 200 - 200, -100)).ToArray();
		pick.maskPickButtons = Enumerable.Range(0, 3).Select(i => Button("mask" + i, i * 100 - 100, 50)).ToArray();
		pick.hudBaseGO = Go("hud");
		pick.hudBGSprites = new[] { Sprite("hudBG", 32, 32, pick.hudBaseGO.transform) };
		pick.hudPickText = Sprite("pickText", 32, 32, pick.hudBaseGO.transform);
		pick.hudFSRemainingBG = Sprite("fsRemaining", 32, 32, pick.hudBaseGO.transform);
		Link(pick, f => Sprite(f, 32, 32), "poopHunter", "goldenMask", "badGuyEndSGO");
		Anim(pick.badGuyEndSGO.gameObject, Clip("badGuyLaugh", 1));
		pick.summaryScreen = Go("summary").AddComponent<SummaryScreen>();
		pick.summaryScreen.gameObject.AddComponent<Camera>();
		pick.summaryScreen.font = font;
		pick.transitionMgr = Go("transition").AddComponent<TransitionMgr>();
		pick.transitionMgr.gameObject.AddComponent<Camera>();
		pick.transitionMgr.transitionObject = Go("wipe");
		pick.transitionMgr.transitionAnimClip = Clip("wipe", 1);
		Anim(pick.transitionMgr.transitionObject, pick.transitionMgr.transitionAnimClip);
		pick.awardParticlePref = Prefab(Sprite("awardFx", 32, 32).gameObject.AddComponent<ParticleSystem>());
		pick.animationPopUpAndOffClip = Clip("pop", 0.5f);
		pick.blackAndWhiteShader = Shader.Find("BlackAndWhite");
		pick.colorShader = Shader.Find("Color");
		pick.maskAwardFont = pick.awardFont = font;
		Link(pick, f => Prefab(Sprite(f, 32, 32)), "maskWheelSGO", "maskFsSGO", "maskSGO", "hunterSGO", "lockedWildSGO", "fourByFiveSGO", "fiveByFiveSGO",
			"allJaneSGO", "allProgSGO", "allCreditsSGO");
		pick.debugText = Go("debugText").AddComponent<TextMesh>();
		Link(pick, f => Meter(f, font), "winMeter", "creditsMeter", "totalBetMeter");
		GameObject multPanel = Go("multPanel");
		Sprite("multLabel", 32, 32, multPanel.transform);
		pick.multMeter = Meter("multMeter", font, multPanel.transform);
		pick.multMeter.gameObject.AddComponent<MeshRenderer>();
		pick.tarzanSwingGo = Go("tarzan");
		pick.tarzanAnims = Clips("swing", 6, 1);
		pick.tarzanAnimation = Anim(pick.tarzanSwingGo, pick.tarzanAnims);
		pick.tarzanSwingClips = Enumerable.Range(0, 6).Select(i => new AudioClip { name = "swing" + i, length = 1 }).ToArray();
		pick.hudCamera = Go("hudCamera").AddComponent<Camera>();
		pick.camera3DScene = Go("camera3D").AddComponent<Camera>();
		pick.camera3DScene.gameObject.AddComponent<CameraFogControl>();
		pick.baseAnimation = Clip("pathBase", 2);
		pick.pathNormalPicks = Clips("pathNormal", 3, 1.5f);
		pick.pathBonusPicks = Clips("pathBonus", 3, 1.5f);
		pick.junglePathAnimation = Anim(Go("jungle"), new[] { pick.baseAnimation }.Concat(pick.pathNormalPicks).Concat(pick.pathBonusPicks).ToArray());
		Link(pick, Nodes, "awardNodes", "bonusFSNodes", "bonusWheelNodes");
		pick.wheelBonusGO = Go("wheelBonusSign");
		pick.freeSpinBonusGO = Go("freeSpinSign");
		pick.jungleFreeSpin = FreeSpins();
		math.bonusGame = pick.jungleFreeSpin;
		Start();
	}

	// ---- Playing the pick bonus as the player does ----

	static readonly Dictionary<string, EPR> Modifiers = new Dictionary<string, EPR> { { "lockedWildSGO", EPR.EPR_WildLocked },
		{ "fourByFiveSGO", EPR.EPR_4by5 }, { "fiveByFiveSGO", EPR.EPR_5by5 }, { "allJaneSGO", EPR.EPR_AllJane }, { "allProgSGO", EPR.EPR_AllProg },
		{ "allCreditsSGO", EPR.EPR_AllCredits } };

	bool Done() => ((IBonus)pick).BonusDone(out bool _);

	void StartPickBonus()
	{
		((IPick)pick).SetAutoplay(true);
		((IBonus)pick).InitBonus(4, Bet, 3);
		((IBonus)pick).StartBonus(20);
		Assert.True(NextPick());
	}

	// The results under the three picks (or masks) in button order, as the bonus's debug text lists them.
	EPR[] Shown() => pick.debugText.text.Split(" : ", StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<EPR>).ToArray();

	// Waits for the "pick" prompt or the end of the bonus; true when a pick is asked for.
	bool NextPick()
	{
		EngineHost.Step();
		Assert.True(EngineHost.RunUntil(() => pick.hudPickText.Visible || Done(), 100000, Frame));
		return !Done();
	}

	// Once the mask game lays out its three masks (award, free spins, wheel), picks the one showing result.
	void PickMask(EPR result)
	{
		Assert.True(EngineHost.RunUntil(() => !Shown().Contains(EPR.EPR_Mask)));
		Assert.Equal(new[] { EPR.EPR_Award, EPR.EPR_FreeSpin, EPR.EPR_Wheel }, Shown().OrderBy(r => r));
		Click(pick.maskPickButtons[Array.IndexOf(Shown(), result)]);
	}

	// The second mask pick: taps the first mask until it is taken, then reads the three modifiers revealed
	// over the masks; the picked one is in colour. Returns the picked modifier.
	EPR PickModifier(EPR bonus)
	{
		SpriteGameObject[] revealed = null;
		Assert.True(EngineHost.RunUntil(() =>
		{
			Click(pick.maskPickButtons[0]);
			revealed = UnityEngine.Object.FindObjectsOfType<SpriteGameObject>().Where(s => Modifiers.ContainsKey(s.name) && s.Visible).ToArray();
			return revealed.Length == 3;
		}));
		int first = bonus == EPR.EPR_Wheel ? (int)EPR.EPR_AllJane : (int)EPR.EPR_WildLocked;
		Assert.Equal(new[] { first, first + 1, first + 2 }, revealed.Select(s => (int)Modifiers[s.name]).OrderBy(m => m));
		SpriteGameObject picked = Assert.Single(revealed, s => s.GetComponent<Renderer>().material.shader == pick.colorShader);
		return Modifiers[picked.name];
	}

	// Plays one round on the button showing result (and on the mask showing maskResult); checks what the
	// round added to GetCreditsWon.
	void PlayRound(EPR result, EPR maskResult = EPR.EPR_Award)
	{
		long before = pick.GetCreditsWon();
		Click(pick.pickButtons[Array.IndexOf(Shown(), result)]);
		EPR bonus = result, modifier = EPR.EPR_Invalid;
		if (result == EPR.EPR_Mask)
		{
			PickMask(bonus = maskResult);
			if (maskResult != EPR.EPR_Award)
				modifier = PickModifier(maskResult);
		}
		Assert.Equal(result != EPR.EPR_Fail, NextPick());
		long won = pick.GetCreditsWon() - before;
		switch (bonus)
		{
			case EPR.EPR_Award:
				Assert.Contains((int)won / Bet, result == EPR.EPR_Mask ? MaskAwards : PickAwards);
				Assert.Equal(pick.awardAmount, won);
				break;
			case EPR.EPR_Wheel:
				// A mask modifier gives the wheel one spin (All Jane also 500 credits a line to start); a plain
				// wheel spins until a Fail or Tarzan slice.
				long start = modifier == EPR.EPR_AllJane ? 500 * Bet : 0;
				if (modifier == EPR.EPR_Invalid)
					Assert.Contains(wheelBonus.GetSliceEnum(), new[] { EWS.EWS_Fail, EWS.EWS_Tarzan });
				else
					Assert.Equal(start + Math.Max(0, wheelBonus.GetSliceValue()), wheelBonus.creditsAwarded);
				Assert.Equal(wheelBonus.creditsAwarded, won);
				break;
			case EPR.EPR_FreeSpin:
				Assert.Equal(0, pick.jungleFreeSpin.numFreeSpins);
				Assert.Equal(pick.jungleFreeSpin.GetCreditsWon(), won);
				break;
			case EPR.EPR_Fail:
				Assert.Equal(0, won);
				break;
		}
	}

	// Plays rounds (awards first, never a fail) until a pick shows what cond asks for.
	void PlayUntil(Func<EPR[], bool> cond)
	{
		EPR[] filler = { EPR.EPR_Award, EPR.EPR_Wheel, EPR.EPR_Mask, EPR.EPR_FreeSpin };
		for (int round = 0; !cond(Shown()); round++)
		{
			Assert.True(round < 20);
			PlayRound(filler.First(Shown().Contains));
		}
	}

	// Job 5: an award, a mask, a wheel, a free-spin and a fail round, each paying its result into
	// GetCreditsWon, which the credit meter shows at the end.
	[Fact]
	public void JunglePickBonusPlaysEveryKindOfRound()
	{
		PickScene();
		StartPickBonus();
		// The first pick is drawn from PICK_BONUS_RESULT_EVENT_1, whose layouts all hold two awards.
		Assert.True(Shown().Count(r => r == EPR.EPR_Award) >= 2);
		foreach (EPR result in new[] { EPR.EPR_Award, EPR.EPR_Mask, EPR.EPR_Wheel, EPR.EPR_FreeSpin, EPR.EPR_Fail })
		{
			PlayUntil(shown => shown.Contains(result));
			PlayRound(result);
		}
		Assert.True(Done());
		Assert.True(EngineHost.RunUntil(() => pick.creditsMeter.bangUpDone));
		Assert.Equal(pick.GetCreditsWon(), pick.creditsMeter.curCredits);
	}

	// Job 6: a mask round picking the award mask, and one picking the wheel mask, then a wheel modifier.
	[Fact]
	public void GoldenMaskPaysAnAwardOrOffersTheBonusModifiers()
	{
		PickScene("77");
		StartPickBonus();
		PlayUntil(shown => shown.Contains(EPR.EPR_Mask));
		PlayRound(EPR.EPR_Mask, EPR.EPR_Award);
		PlayUntil(shown => shown.Contains(EPR.EPR_Mask));
		PlayRound(EPR.EPR_Mask, EPR.EPR_Wheel);
	}

	// Only the first press of a round counts; a fail ends the bonus and later presses change nothing.
	[Fact]
	public void OnlyTheFirstPickOfARoundCountsAndAFailEndsTheBonus()
	{
		PickScene();
		StartPickBonus();
		PlayUntil(shown => shown.Contains(EPR.EPR_Award) && shown.Contains(EPR.EPR_Fail));
		long before = pick.GetCreditsWon();
		Click(pick.pickButtons[Array.IndexOf(Shown(), EPR.EPR_Award)]);
		Click(pick.pickButtons[Array.IndexOf(Shown(), EPR.EPR_Fail)]);
		Assert.True(NextPick());
		Assert.Equal(before + pick.awardAmount, pick.GetCreditsWon());

		PlayUntil(shown => shown.Contains(EPR.EPR_Fail));
		PlayRound(EPR.EPR_Fail);
		long total = pick.GetCreditsWon();
		foreach (ButtonScript b in pick.pickButtons)
			Click(b);
		EngineHost.RunFrames(90);
		Assert.True(Done());
		Assert.False(pick.hudPickText.Visible);
		Assert.Equal(total, pick.GetCreditsWon());
	}

	// ---- Wheels ----

	static int RestIndex(WheelSimpleFSM wheel)
	{
		float step = 360f / wheel.wheelSyms.Length;
		float z = wheel.wheelAwardCenter.localEulerAngles.z;
		Assert.InRange(Mathf.Abs(z - Mathf.Round(z / step) * step), 0, step / 4);
		return Mathf.RoundToInt(z / step) % wheel.wheelSyms.Length;
	}

	// Runs the wheel bonus to its end; the slices the wheel came to rest on (still for ten frames after
	// turning), each the slice that paid.
	List<EWS> RunWheelBonus(long credits, long spins)
	{
		var stopped = new List<EWS>();
		wheelBonus.SetConfiguration(JungleWheelSpin.EWheelConfiguration.EWC_normal, Bet);
		wheelBonus.StartBonus(credits, spins, Bet);
		float lastZ = wheelBonus.wheel.wheelAwardCenter.localEulerAngles.z;
		int still = -1;
		Assert.True(EngineHost.RunUntil(() =>
		{
			float z = wheelBonus.wheel.wheelAwardCenter.localEulerAngles.z;
			still = z != lastZ ? 0 : still < 0 ? -1 : still + 1;
			lastZ = z;
			if (still == 10)
			{
				stopped.Add(Slices[RestIndex(wheelBonus.wheel)]);
				Assert.Equal(stopped.Last(), wheelBonus.GetSliceEnum());
				still = -1;
			}
			return wheelBonus.BonusDone();
		}, 100000));
		return stopped;
	}

	// Job 7: the wheel bonus spins until a Fail or Tarzan slice, or until its spin count runs out.
	[Fact]
	public void WheelBonusSpinsUntilAFailSliceOrItsSpinCount()
	{
		PickScene("11");
		wheelBonus.autoPlay = true;
		List<EWS> stopped = RunWheelBonus(100, -1);
		Assert.Contains(stopped.Last(), new[] { EWS.EWS_Fail, EWS.EWS_Tarzan });
		Assert.DoesNotContain(stopped.SkipLast(1), s => s == EWS.EWS_Fail || s == EWS.EWS_Tarzan);
		Assert.Equal(100 + stopped.Sum(s => SliceAwards[s]), wheelBonus.creditsAwarded);
		Assert.Equal(wheelBonus.creditsAwarded * Bet, wheelBonus.GetCreditsWon());

		stopped = RunWheelBonus(100, 1);
		Assert.Single(stopped);
		Assert.Equal(100 + SliceAwards[stopped[0]], wheelBonus.creditsAwarded);
	}

	// Sim draws the same slices without the wheel: one spin pays one slice award times the bet; an open
	// run pays on average half of all slice awards (14 of 16 slices pay, 2 end it: 7 paying spins).
	[Fact]
	public void WheelSimPaysSliceAwardsAtTheBetUntilAFailSlice()
	{
		PickScene();
		int[] one = Enumerable.Range(0, 400).Select(_ => wheelBonus.Sim(JungleWheelSpin.EWheelConfiguration.EWC_normal, 100, 1, Bet) - 100).ToArray();
		Assert.All(one, w => Assert.Contains(w, SliceAwards.Values.Select(a => a * Bet)));
		Assert.Contains(0, one);
		double mean = Enumerable.Range(0, 4000).Average(_ => wheelBonus.Sim(JungleWheelSpin.EWheelConfiguration.EWC_normal, 0, -1, Bet));
		double expected = Slices.Sum(s => SliceAwards[s]) / 2.0 * Bet;
		Assert.InRange(mean, 0.9 * expected, 1.1 * expected);
	}

	WheelSimpleFSM prize;

	// The prize wheel on its own: ten credit segments, a start button under it and the camera its
	// swipes are read through.
	void PrizeWheelScene()
	{
		Common("1234");
		prize = Wheel(WheelSegments.Length);
		prize.startSpinButton = Button("spinButton", 0, -200);
		prize.cameraForSpinTouches = Go("camera").AddComponent<Camera>();
		prize.cameraForSpinTouches.transform.position = new Vector3(0, 0, -10);
		Start();
	}

	// A swipe across the screen above the start button (screen (512, 184)), from x0 to x1 in the given frames.
	static void Swipe(float x0, float x1, int frames)
	{
		EngineHost.SetMousePosition(new Vector3(x0, 284, 0));
		EngineHost.MouseButtonDown(0);
		EngineHost.Step();
		for (int i = 1; i <= frames; i++)
		{
			EngineHost.SetMousePosition(new Vector3(x0 + (x1 - x0) * i / frames, 284, 0));
			EngineHost.Step();
		}
		EngineHost.MouseButtonUp(0);
		EngineHost.Step();
	}

	// Job 8: the prize wheel turns to its target, started by autoplay, by the button or by a swipe,
	// ticking non-final stops and reporting one final stop; SimGame adds a drawn credit segment.
	[Fact]
	public void PrizeWheelSpinsToItsTarget()
	{
		PrizeWheelScene();
		// Started as a bonus, with no target: the wheel still spins and rests on a slice.
		prize.InitBonus(20, Bet, 3);
		prize.StartBonus(100);
		EngineHost.RunFrames(3);
		Click(prize.startSpinButton);
		Assert.True(EngineHost.RunUntil(prize.BonusDone));
		Assert.InRange(RestIndex(prize), 0, WheelSegments.Length - 1);

		var stops = new List<bool>();
		prize.SetWheelStopCB(final => stops.Add(final));
		prize.SpinWheel(WheelSimpleFSM.EWheelPosition.EWP_3, true, true);
		Assert.False(prize.BonusDone());
		Assert.True(EngineHost.RunUntil(prize.BonusDone));
		Assert.Equal(3, RestIndex(prize));
		Assert.True(stops.Count > 30);
		Assert.True(stops.Last());
		Assert.Single(stops, true);

		prize.SpinWheel(WheelSimpleFSM.EWheelPosition.EWP_7);
		EngineHost.RunFrames(60);
		Assert.Equal(0, prize.wheelAwardCenter.localEulerAngles.z);
		Click(prize.startSpinButton);
		Assert.True(EngineHost.RunUntil(prize.BonusDone));
		Assert.Equal(7, RestIndex(prize));

		prize.SpinWheel(WheelSimpleFSM.EWheelPosition.EWP_1);
		EngineHost.RunFrames(3);
		Swipe(312, 712, 4);
		Assert.True(EngineHost.RunUntil(prize.BonusDone));
		Assert.Equal(1, RestIndex(prize));

		Assert.Contains(prize.SimGame(100, 20, Bet, 3) - 100, WheelSegments.Select(v => v * Bet));
	}

	// A slow or leftward swipe only turns the wheel by hand; a fast rightward one spins it.
	[Fact]
	public void OnlyAFastRightwardSwipeStartsThePrizeWheel()
	{
		PrizeWheelScene();
		var stops = new List<bool>();
		prize.SetWheelStopCB(final => stops.Add(final));
		prize.SpinWheel(WheelSimpleFSM.EWheelPosition.EWP_5);
		EngineHost.RunFrames(3);
		Swipe(712, 312, 4);
		Swipe(312, 712, 60);
		EngineHost.RunFrames(60);
		Assert.Empty(stops);
		Assert.NotEqual(0, prize.wheelAwardCenter.localEulerAngles.z);
		Swipe(312, 712, 4);
		Assert.True(EngineHost.RunUntil(prize.BonusDone));
		Assert.Equal(5, RestIndex(prize));
		Assert.Contains(true, stops);
	}

	// SimGame draws the award from the scatter count's table: with 5 scatters 100 a line is far likelier.
	[Fact]
	public void PrizeWheelSimGameDrawsFromTheScatterCountsTable()
	{
		PrizeWheelScene();
		foreach ((int scatters, double share100) in new[] { (3, 25 / 283.0), (5, 100 / 220.0) })
		{
			int[] won = Enumerable.Range(0, 3000).Select(_ => prize.SimGame(0, 20, Bet, scatters)).ToArray();
			Assert.All(won, w => Assert.Contains(w, WheelSegments.Select(v => v * Bet)));
			Assert.InRange(won.Count(w => w == 100 * Bet) / 3000.0, share100 * 0.8, share100 * 1.2);
		}
	}
}
