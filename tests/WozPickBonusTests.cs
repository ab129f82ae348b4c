using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;

namespace WozPickBonusTests
{
	// Woz2PickBonus (JOBS 9) in a scene built as its Unity scene holds it: the pick prototype with three
	// stages of 15 pick positions, gem paths, transition manager, meters and the free-spin game, loaded
	// with ConfigMath. Picks are pressed through their buttons; what the player sees is read back.
	public class WozPickBonusTests
	{
		// The camera move of each stage, long enough for its gem path (frames 0-417, 417-776, 776-1124+ at 30 fps).
		static readonly float[] CamSeconds = { 13.9f, 12f, 12f };

		Woz2PickBonus woz;
		PickPrototype proto;
		JungleFreeSpinFSM fs;
		Transform pathBase;
		GameObject lastGem, lastMult;
		// What the screen showed: each gem number, each picked credit number, each free-spin multiplier.
		List<long> gems = new List<long>();
		List<long> picked = new List<long>();
		List<string> mults = new List<string>();

		public WozPickBonusTests()
		{
			EngineHost.Reset();
		}

		static AudioClip Sound(string name)
		{
			return new AudioClip { name = name, length = 0.5f };
		}

		// An Animation holding its clips, as the inspector lists them (unlike SceneKit.Anim, no default clip).
		static Animation Anim(string name, params AnimationClip[] clips)
		{
			Animation a = Add<Animation>(name);
			a.playAutomatically = false;
			foreach (AnimationClip c in clips)
			{
				a.AddClip(c, c.name);
			}
			return a;
		}

		static string Shown(GameObject num)
		{
			string s = "";
			foreach (SpriteGameObject g in num.GetComponentsInChildren<SpriteGameObject>(true))
			{
				s += g.imageName.Substring(1);
			}
			return s;
		}

		static Transform[] Nodes(string name, int n)
		{
			return Enumerable.Range(0, n).Select(i => new GameObject(name + i).transform).ToArray();
		}

		static JungleFreeSpinFSM FreeSpinGame(SoundMgr sound)
		{
			JungleFreeSpinFSM f = Add<JungleFreeSpinFSM>("free spins");
			for (int r = 0; r < 5; r++)
			{
				Reel(f.transform, r);
			}
			f.retriggerFiveSpinsGO = Anim("five spins", Clip("five", 1f)).gameObject;
			f.retriggerFiveSpinsGO.AddComponent<MeshRenderer>();
			f.mainAnimClips = new[] { Clip("intro0", 1.5f), Clip("intro1", 1f) };
			f.mainAnimation = Anim("fs intro", f.mainAnimClips);
			f.ozAnimationKeys = new int[] { 2, 3, 5, 7, 8, 10 };
			f.ozAnimationClips = Array.ConvertAll(f.ozAnimationKeys, m => Clip("oz" + m, 0.5f));
			f.ozNextSpinAt = Clip("ozNext", 0.5f);
			List<AnimationClip> oz = new List<AnimationClip>(f.ozAnimationClips) { f.ozNextSpinAt };
			f.ozAnimationBase = Anim("oz", oz.ToArray());
			f.specialMultiplierFontTransform = new GameObject("multiplier").transform;
			f.bonus2DGuiCamera = Add<Camera>("fs gui cam");
			f.baseCam = Add<Camera>("fs cam");
			f.arrowMagic = Add<ParticleSystem>("arrow magic");
			f.freeSpinDisplay = SpriteFont("fs font", "0123456789X", "g", 20, 20);
			f.touchToContinueText = new GameObject("touch to continue");
			f.bank = Add<Banking>("fs bank");
			f.soundMgr = sound;
			return f;
		}

		// Builds and loads the scene with the generator seeded from this device id (as the game seeds
		// itself), then starts the bonus as the base game does.
		void Build(string deviceId)
		{
			EngineHost.Reset();
			EngineHost.DeviceUniqueIdentifier = deviceId;
			gems.Clear();
			picked.Clear();
			mults.Clear();
			ConfigMath math = GameMath();
			fs = FreeSpinGame(Sounds("sound", 1, "bonus_pick_music_A"));
			math.bonusGame = fs;

			proto = Add<PickPrototype>("pick prototype");
			proto.stage = new PickPrototype.EPickStage[] { PickPrototype.EPickStage.EPS_A, PickPrototype.EPickStage.EPS_B, PickPrototype.EPickStage.EPS_C };
			proto.positions = new PickPrototype.TransformArray[3];
			proto.pick = new SpriteGameObject[3];
			proto.revealGood = new SpriteGameObject[3];
			proto.revealBad = new SpriteGameObject[3];
			proto.particle = new GameObject[3];
			proto.pickAnimClips = new AnimationClip[3];
			for (int s = 0; s < 3; s++)
			{
				proto.positions[s] = new PickPrototype.TransformArray { transforms = Nodes("stage" + s + " pick", 15) };
				proto.pick[s] = Sprite("pick" + s, 100, 100);
				proto.revealGood[s] = Sprite("good" + s, 100, 100);
				proto.revealBad[s] = Sprite("bad" + s, 100, 100);
				proto.particle[s] = Add<ParticleSystem>("sparkle" + s).gameObject;
				proto.particle[s].SetActive(false);
				proto.pickAnimClips[s] = Clip("cam" + s, CamSeconds[s]);
			}
			CustomFont font = SpriteFont("font", "0123456789X", "g", 20, 20);
			proto.fontEngine = new CustomFont[] { font, font, font };
			proto.goodGuysPos = Nodes("good guy", 3);
			proto.badGuysPos = Nodes("bad guy", 3);
			proto.pickCamAnim = Anim("pick cam", proto.pickAnimClips);
			proto.badGuyAnimEnums = (PickPrototype.EBadGuyAnims[])Enum.GetValues(typeof(PickPrototype.EBadGuyAnims));
			proto.badGuyAnimClips = Array.ConvertAll(proto.badGuyAnimEnums, e => Clip(e.ToString(), 1f, e.ToString().EndsWith("Loop") ? WrapMode.Loop : WrapMode.Once));
			proto.badGuyAnim = Anim("monkey", proto.badGuyAnimClips);

			TransitionMgr trans = Add<TransitionMgr>("transition");
			trans.gameObject.AddComponent<Camera>();
			AnimationClip[] transClips = { Clip("transA", 1f), Clip("transB", 1f), Clip("transC", 1f) };
			trans.transitionObject = Anim("transition object", transClips).gameObject;
			trans.transitionObject.transform.parent = trans.transform;

			woz = Add<Woz2PickBonus>("woz");
			woz.pickPrototype = proto;
			woz.freeSpin = fs;
			woz.transitionMgr = trans;
			woz.transitionAnimKeys = proto.stage;
			woz.transitionAnimClips = transClips;
			woz.transitionAudioClips = new AudioClip[] { Sound("tA"), Sound("tB"), Sound("tC") };
			woz.twoDGUI = Add<Camera>("woz gui cam");
			woz.pickBGCamera = Add<Camera>("woz bg cam");
			woz.freeSpinSignGO = new GameObject("fs sign");
			woz.freeSpinCountAndMultiplierGO = new GameObject("fs count");
			woz.freeSpinMultiplierGO = new GameObject("fs mult");
			woz.pickMetersGO = new GameObject("pick meters");
			woz.pressObjectClip = Sound("press");
			woz.winPickClips = new AudioClip[] { Sound("w0"), Sound("w1"), Sound("w2") };
			woz.losePickClips = new AudioClip[] { Sound("l0"), Sound("l1"), Sound("l2") };
			woz.colorShader = Shader.Find("Unlit/Transparent");
			woz.blackAndWhiteShader = Shader.Find("Custom/BlackAndWhite");
			woz.witchAnimClips = new[] { Clip("witch0", 2f, WrapMode.Loop), Clip("witch1", 2f) };
			woz.witchAnimBase = Anim("witch", woz.witchAnimClips);
			woz.witchFirePS = Add<ParticleSystem>("fire");
			woz.witchSteamPS = Add<ParticleSystem>("steam");
			woz.emerald_pf = new GameObject("emerald");
			woz.emerald_pf.SetActive(false);
			woz.emerald_nodes_path_1 = Nodes("gem1 ", 18);
			woz.emerald_nodes_path_2 = Nodes("gem2 ", 14);
			woz.emerald_nodes_path_3 = Nodes("gem3 ", 11);
			woz.pathFontEngine = font;
			woz.pathCreditBase = pathBase = new GameObject("path credit").transform;
			woz.winMeter = Meter("win meter", font);
			woz.creditsMeter = Meter("credits meter", font);

			EngineHost.LoadScene();
			Step();
			woz.InitBonus(5, 2, 3);
			((IPick)woz).SetAutoplay(true);
			woz.StartBonus(1);
		}

		// One frame (0.1 s through the picks; the reels of the free spins need 1/30 s); keeps each gem
		// number and free-spin multiplier as it appears.
		void Step(float dt = 0.1f)
		{
			EngineHost.Step(dt);
			if (pathBase.childCount > 0 && pathBase.GetChild(0).gameObject != lastGem)
			{
				lastGem = pathBase.GetChild(0).gameObject;
				gems.Add(long.Parse(Shown(lastGem)));
			}
			Transform hud = fs.specialMultiplierFontTransform;
			if (hud.childCount > 0 && hud.GetChild(0).gameObject != lastMult)
			{
				lastMult = hud.GetChild(0).gameObject;
				mults.Add(Shown(lastMult));
			}
		}

		bool RunUntil(Func<bool> cond, float dt = 0.1f)
		{
			for (int i = 0; i < 6000 && !cond(); i++)
			{
				Step(dt);
			}
			return cond();
		}

		bool Done()
		{
			return woz.BonusDone(out _);
		}

		// The sprite of this image under pick position p of the stage, or null.
		SpriteGameObject At(int stage, int p, string image)
		{
			foreach (SpriteGameObject s in proto.positions[stage].transforms[p].GetComponentsInChildren<SpriteGameObject>(true))
			{
				if (s.imageName == image + stage)
				{
					return s;
				}
			}
			return null;
		}

		// Presses pick p of the stage until the game takes it; returns what it revealed: 'C' a
		// character, 'F' a fail, '$' credits (the number shown is kept in picked).
		char Pick(int stage, int p)
		{
			for (int i = 0; i < 3000; i++)
			{
				SpriteGameObject b = At(stage, p, "pick");
				if (b != null)
				{
					Click(b);
				}
				Step();
				if (b != null && !b.Visible)
				{
					if (At(stage, p, "good").Visible)
					{
						return 'C';
					}
					if (At(stage, p, "bad").Visible)
					{
						return 'F';
					}
					picked.Add(long.Parse(Shown(b.transform.GetChild(0).gameObject)));
					return '$';
				}
			}
			throw new Exception("pick " + stage + "/" + p + " never taken");
		}

		// Picks the stage in order until three characters or three fails; 'C' cleared, 'F' failed.
		char PlayStage(int stage)
		{
			int chars = 0, fails = 0;
			for (int p = 0; p < 15 && chars < 3 && fails < 3; p++)
			{
				char got = Pick(stage, p);
				chars += got == 'C' ? 1 : 0;
				fails += got == 'F' ? 1 : 0;
			}
			return chars == 3 ? 'C' : 'F';
		}

		// Builds with device ids from `from` on until a bonus, picked in order, ends its first stages
		// as listed; returns that id, its scene left at the end of its last listed stage. The ids
		// given are the first found with today's draws; a later one is found if the draws change.
		int BuildWhere(int from, string results)
		{
			for (int id = from; id < from + 100; id++)
			{
				Build(id.ToString());
				int s = 0;
				while (s < results.Length && PlayStage(s) == results[s])
				{
					s++;
				}
				if (s == results.Length)
				{
					return id;
				}
			}
			throw new Exception("no device id gives " + results);
		}

		// How many of the stage's 15 pick positions show this.
		static int CountPicks(Func<int, bool> shows)
		{
			return Enumerable.Range(0, 15).Count(shows);
		}

		[Fact]
		public void BonusFailedInFirstStageEndsWithPickedAndGemCredits()
		{
			BuildWhere(3, "F");
			Assert.True(RunUntil(Done));

			Assert.Equal(18, gems.Count);
			Assert.Equal(picked.Sum() + gems.Sum(), woz.GetCreditsWon());
			// The looping pick music fades out and the witch's fire goes out with the bonus.
			for (int i = 0; i < 10; i++)
			{
				Step();
			}
			Assert.Equal(0, FeatureTests.Feature.Playing(woz.soundMgr, "bonus_pick_music_A"));
			Assert.False(woz.witchFirePS.gameObject.activeSelf);
		}

		[Fact]
		public void BonusClearingEveryStagePlaysEightFreeSpinsWithMultiplierAndAddsTheirWin()
		{
			// Id 16 is the first that clears every stage and wins in its free spins; the free spins
			// start only after the last stage.
			long pickAndGem;
			int id = 16;
			do
			{
				id = BuildWhere(id, "CCC") + 1;
				pickAndGem = picked.Sum() + gems.Sum();
				Assert.Empty(mults);
				Assert.True(RunUntil(Done, 1 / 30f));
			}
			while (fs.GetCreditsWon() == 0);

			Assert.Equal(18 + 14 + 11, gems.Count);
			Assert.Equal(8, mults.Count);
			Assert.All(mults, m => Assert.Contains(m, new[] { "2X", "3X", "5X", "7X", "8X", "10X" }));
			Assert.Equal(0, fs.numFreeSpins);
			Assert.Equal(pickAndGem + fs.GetCreditsWon(), woz.GetCreditsWon());
		}

		// Stage rules along one bonus that clears stage 1 and fails stage 2: a stage shows 3
		// characters, 3 fails and 9 credits once decided; the third character lays out the next
		// stage and keeps the credits; three fails there end the bonus without free spins.
		[Fact]
		public void ThirdCharacterLaysOutNextStageAndThirdFailThereEndsWithoutFreeSpins()
		{
			Build(BuildWhere(1, "CF").ToString());
			Assert.Equal('C', PlayStage(0));
			Step();
			Assert.Equal(3, CountPicks(p => At(0, p, "good").Visible));
			Assert.Equal(3, CountPicks(p => At(0, p, "bad").Visible));
			Assert.Equal(9, CountPicks(p => At(0, p, "pick").transform.childCount == 1));
			Assert.Equal(0, CountPicks(p => At(0, p, "pick").Visible));
			Assert.All(proto.goodGuysPos, t => Assert.Equal(1, t.childCount));

			Assert.True(RunUntil(() => At(1, 14, "pick") != null && At(1, 14, "pick").Visible));
			Assert.False(Done());
			Assert.Equal(15, CountPicks(p => At(1, p, "pick").Visible));
			Assert.Equal(picked.Sum() + gems.Sum(), woz.GetCreditsWon());

			Assert.Equal('F', PlayStage(1));
			Assert.True(RunUntil(Done));
			Assert.Equal(18 + 14, gems.Count);
			Assert.Equal(picked.Sum() + gems.Sum(), woz.GetCreditsWon());
			Assert.Empty(mults);
			Assert.Equal(0, fs.numFreeSpins);
		}
	}
}
