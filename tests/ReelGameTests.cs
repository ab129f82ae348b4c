/*
 * Tests the reel slot game. Covered are the strips and lists the config math hands to the base
 * game and the free spins, single reels spinning to set stops, free-spin pays with and without the
 * multiplier feature, the retrigger, the menu's cameras and credit meter, and the line and scatter
 * evaluators. ReelScene builds what a scene would hold, and Strips fixes each reel's draw by
 * weighting a single position in that reel's own column. RunBonus steps frames until BonusDone and
 * treats each new evaluator as one finished spin, recording credits won at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static SceneKit;

namespace ReelGameTests
{
	// The host's part of the reel scenes: what a Unity scene file would hold.
	static class ReelScene
	{
		// Unlike SceneKit.Anim: no default clip, as these Animations are laid out.
		public static Animation Anim(GameObject go, params AnimationClip[] clips)
		{
			Animation a = go.AddComponent<Animation>();
			foreach (AnimationClip c in clips)
			{
				a.AddClip(c, c.name);
			}
			return a;
		}

		// What a CustomFont number under t shows, read back from its glyph sprites.
		public static string Shown(Transform t)
		{
			// Drops the five-letter glyph prefix from each sprite name, leaving the character, so
			// the glyphs concatenate back into the shown text.
			string s = "";
			foreach (SpriteGameObject g in t.GetComponentsInChildren<SpriteGameObject>())
			{
				s += g.imageName.Substring(5);
			}
			return s;
		}

		public static Banking Bank(string name)
		{
			Banking bank = Add<Banking>(name);
			bank.creditMeter = Add<Bangup>(name + " meter");
			// Digits plus X cover what Shown reads back, such as counts and multipliers like 5X.
			bank.creditMeter.font = SpriteFont(name + " font", "0123456789X", "glyph");
			return bank;
		}

		// The game's links shared by the base game and the free spins.
		private static void Link(ReelControlFSM game, SoundMgr sound)
		{
			// Five reels made as children of the game, later found in child order by
			// GetComponentsInChildren.
			for (int r = 0; r < 5; r++)
			{
				Reel(game.transform, r);
			}
			game.soundMgr = sound;
			game.spinSounds = new AudioClip[] { new AudioClip { name = "spin", length = 20 } };
			game.baseCam = game.gameObject.AddComponent<Camera>();
			game.bank = Bank(game.name + " bank");
			game.freeSpinDisplay = SpriteFont(game.name + " spins", "0123456789X", "glyph");
			game.touchToContinueText = new GameObject("touch to continue");
		}

		public static ReelControlFSM BaseGame()
		{
			ReelControlFSM game = Add<ReelControlFSM>("base game");
			Link(game, Sounds("sound", 1));
			return game;
		}

		public static JungleFreeSpinFSM FreeSpins()
		{
			SoundMgr sound = Sounds("fs sound", 1, "gemGlowvC", "win_mask");
			JungleFreeSpinFSM fs = Add<JungleFreeSpinFSM>("free spins");
			Link(fs, sound);
			fs.bonus2DGuiCamera = Add<Camera>("fs gui");
			fs.retriggerFiveSpinsGO = new GameObject("five spins");
			fs.retriggerFiveSpinsGO.AddComponent<MeshRenderer>();
			// The retrigger animation's default clip; the retrigger test checks that it is
			// playing.
			fs.retriggerFiveSpinsGO.AddComponent<Animation>().clip = Clip("five", 5f);
			fs.arrowMagic = Add<ParticleSystem>("arrow magic");
			fs.mainAnimClips = new AnimationClip[] { Clip("intro", 1.5f), Clip("idle", 1f) };
			fs.mainAnimation = Anim(new GameObject("intro"), fs.mainAnimClips);
			// Six multiplier keys, each paired by index with a clip named after it; the multiplier
			// test expects every shown multiplier to be one of these.
			fs.ozAnimationKeys = new int[] { 2, 3, 5, 7, 8, 10 };
			fs.ozAnimationClips = new AnimationClip[6];
			for (int i = 0; i < 6; i++)
			{
				fs.ozAnimationClips[i] = Clip("oz" + fs.ozAnimationKeys[i]);
			}
			fs.ozNextSpinAt = Clip("ozNext", 0.2f);
			fs.ozAnimationBase = Anim(new GameObject("oz"), fs.ozAnimationClips);
			// The next-spin clip sits on the same Animation as the multiplier clips.
			fs.ozAnimationBase.AddClip(fs.ozNextSpinAt, fs.ozNextSpinAt.name);
			fs.specialMultiplierFontTransform = new GameObject("multiplier").transform;
			return fs;
		}

		// Five strips of the given names; reel r's own column weighs only position stops[r], the
		// other columns weigh every position.
		public static ConfigMath.SSymbolNameWeights[][] Strips(string[][] names, int[] stops)
		{
			// Every entry starts with weight 1 in all five columns. For reel r, column r is then
			// cut to 1 at its stop and 0 elsewhere; with stop 1, for example, reel 0's column
			// reads 0,1,0,0,0,0.
			ConfigMath.SSymbolNameWeights[][] strips = new ConfigMath.SSymbolNameWeights[5][];
			for (int r = 0; r < 5; r++)
			{
				strips[r] = new ConfigMath.SSymbolNameWeights[names[r].Length];
				for (int p = 0; p < names[r].Length; p++)
				{
					strips[r][p] = new ConfigMath.SSymbolNameWeights(names[r][p], 1, 1, 1, 1, 1);
					strips[r][p].weights[r] = p == stops[r] ? 1 : 0;
				}
			}
			return strips;
		}

		// Every reel shows KING, KING, KING (positions 0-2 of the strip KING KING KING QUEEN JACK BONUS).
		public static ConfigMath.SSymbolNameWeights[][] KingStrips()
		{
			string[] strip = { "KING", "KING", "KING", "QUEEN", "JACK", "BONUS" };
			// Stop 1 centres each reel on the second KING, so strip positions 0, 1 and 2 fill rows
			// -1, 0 and 1.
			return Strips(new string[][] { strip, strip, strip, strip, strip }, new int[] { 1, 1, 1, 1, 1 });
		}
	}

	public class ReelGameTests
	{
		public ReelGameTests()
		{
			EngineHost.Reset();
		}

		private static List<ReelGameObjectFSM> Reels(ReelControlFSM game)
		{
			return new List<ReelGameObjectFSM>(game.GetComponentsInChildren<ReelGameObjectFSM>());
		}

		// Runs frames until BonusDone, calling atEval as each spin is evaluated; returns the credits
		// won so far after each spin.
		private static List<long> RunBonus(ReelControlFSM game, System.Action<ReelControlFSM> atEval)
		{
			List<long> banks = new List<long>();
			// Taking the current evaluator as the starting point means only evaluators made after
			// this call are counted as spins.
			ReelEvaluator last = game.evr;
			bool win;
			Assert.True(EngineHost.RunUntil(() =>
			{
				// A different evaluator object marks a newly evaluated spin, so credits won and
				// the atEval checks are read right then.
				if (game.evr != last)
				{
					last = game.evr;
					banks.Add(game.GetCreditsWon());
					atEval(game);
				}
				// RunUntil stops as soon as this is true; the whole bonus must finish within 5000
				// frames.
				return game.BonusDone(out win);
			}, 5000));
			return banks;
		}

		[Fact]
		public void ConfigMathHandsStripsAndListsToTheGames()
		{
			ConfigMath math = GameMath();
			ReelControlFSM baseGame = ReelScene.BaseGame();
			JungleFreeSpinFSM fs = ReelScene.FreeSpins();
			math.baseGame = baseGame;
			math.bonusGame = fs;
			EngineHost.LoadScene();

			// Both games share one dictionary object, so a weighted list fetched by either game is
			// the same instance.
			Assert.Equal(26, baseGame.weightedListDict.Count);
			Assert.Same(baseGame.weightedListDict, fs.weightedListDict);
			Assert.Same(fs.weightedListDict["WIZARD_MULTIPLIERS"], fs.WizardMultiplierWList);
			foreach (ReelControlFSM game in new ReelControlFSM[] { baseGame, fs })
			{
				Assert.Equal(5, game.rgoList.Count);
				for (int r = 0; r < 5; r++)
				{
					Assert.Same(Reels(game)[r], game.rgoList[r]);
					// Each reel's sprite names are its strip definitions' symbol names, in order.
					Assert.Equal(System.Array.ConvertAll(game.reelDefsArr[r], d => d.symName), game.rgoList[r].SpriteArray);
				}
			}
			Assert.Equal(93, baseGame.rgoList[0].SpriteArray.Length);
			Assert.Equal(101, fs.rgoList[4].SpriteArray.Length);
		}

		[Fact]
		public void ReelSpinsToStopTwice()
		{
			ReelGameObjectFSM reel = Reel(null, 0);
			string[] strip = new string[20];
			for (int i = 0; i < strip.Length; i++)
			{
				strip[i] = SymbolNames[i % SymbolNames.Length];
			}
			reel.SpriteArray = strip;
			EngineHost.LoadScene();
			EngineHost.Step();

			foreach (int stop in new int[] { 7, 13 })
			{
				// The first argument is the stop; one frame after the call the reel must still be
				// spinning.
				reel.Spin(stop, 0f, 1f, false);
				EngineHost.Step();
				Assert.False(reel.DoneSpinning());
				Assert.True(EngineHost.RunUntil(reel.DoneSpinning, 600));
				for (int i = -1; i <= 1; i++)
				{
					// Row i shows strip position stop + i, wrapped. Adding the length keeps row -1
					// non-negative, so with stop 7 the rows show positions 6, 7 and 8.
					Assert.Equal(strip[(stop + i + strip.Length) % strip.Length], reel.GetGameObjectAtIndex(i).imageName);
				}
				Assert.Same(reel.GetGameObjectAtIndex(1).transform, reel.GetTransformAtIndex(1));
				// The reel leaves its results for its ready state on the next frame.
				EngineHost.Step();
				Assert.True(reel.ReadyToSpin());
			}
		}

		[Fact]
		public void FreeSpinsPayTheirWindowsIntoTheBank()
		{
			GameMath();
			JungleFreeSpinFSM fs = ReelScene.FreeSpins();
			fs.reelDefsArr = ReelScene.KingStrips();
			EngineHost.LoadScene();
			EngineHost.Step();
			IBonus bonus = fs;

			// Four lines of five KINGs at 2 a line: 4 x 100 x 2 a spin.
			fs.automaticPlay = true;
			bonus.InitBonus(4, 2, 3);
			bonus.StartBonus(8);
			bool win;
			Assert.False(bonus.BonusDone(out win));
			List<long> banks = RunBonus(fs, g =>
			{
				foreach (ReelGameObjectFSM reel in Reels(g))
				{
					Assert.Equal("KING", reel.GetGameObjectAtIndex(-1).imageName);
					Assert.Equal("KING", reel.GetGameObjectAtIndex(1).imageName);
				}
			});
			// Eight spins at 800 each: the running total rises 800 a spin to 6400, and the same
			// 6400 lands in the bank.
			Assert.Equal(new long[] { 800, 1600, 2400, 3200, 4000, 4800, 5600, 6400 }, banks);
			Assert.Equal(6400, bonus.GetCreditsWon());
			Assert.Equal(6400, fs.bank.CurrentCredits);
			// All spins are used, so the display reads 0, and under automatic play the
			// touch-to-continue prompt stays off.
			Assert.Equal(0, fs.numFreeSpins);
			Assert.Equal("0", ReelScene.Shown(fs.freeSpinDisplay.transform));
			Assert.False(fs.touchToContinueText.activeSelf);

			// With the multiplier feature each spin's win is multiplied by the multiplier shown.
			List<long> mults = new List<long>();
			// Restarting with the feature clears the bank to 0. Each spin's multiplier is read off
			// the multiplier font as that spin is evaluated, with its trailing X trimmed.
			fs.StartBonus(8, true);
			Assert.Equal(0, fs.bank.CurrentCredits);
			banks = RunBonus(fs, g => mults.Add(long.Parse(ReelScene.Shown(fs.specialMultiplierFontTransform).TrimEnd('X'))));
			long total = 0;
			for (int i = 0; i < 8; i++)
			{
				Assert.Contains(mults[i], new long[] { 2, 3, 5, 7, 8, 10 });
				// Example: a spin showing 5 adds 800 x 5 = 4000 to the running total.
				total += 800 * mults[i];
				Assert.Equal(total, banks[i]);
			}
			// At least two different multipliers over eight spins shows they are drawn each spin
			// rather than fixed.
			Assert.True(mults.Exists(m => m != mults[0]));
			Assert.Equal(total, bonus.GetCreditsWon());

			// A plain start after the multiplier run pays the windows unmultiplied.
			bonus.StartBonus(2);
			Assert.Equal(new long[] { 800, 1600 }, RunBonus(fs, g => { }));
		}

		[Fact]
		public void RetriggerAddsFiveSpins()
		{
			GameMath();
			JungleFreeSpinFSM fs = ReelScene.FreeSpins();
			// BONUS at reel index -1 on the first reel, 0 on the third, 1 on the last.
			string[] strip = { "KING", "BONUS", "QUEEN", "JACK", "ACE", "10" };
			// Reels two and four stop at 3 and show QUEEN, JACK and ACE, so exactly three BONUS
			// symbols land, one of them on the last reel.
			fs.reelDefsArr = ReelScene.Strips(new string[][] { strip, strip, strip, strip, strip }, new int[] { 2, 3, 1, 3, 0 });
			EngineHost.LoadScene();
			EngineHost.Step();
			fs.automaticPlay = true;
			fs.StartBonus(8);

			Assert.True(EngineHost.RunUntil(() => fs.evr != null, 2000));
			EngineHost.Step();
			// Of 8 spins the first one is used, and the retrigger adds five: 7 + 5 = 12, also
			// shown on the free-spin display.
			Assert.Equal(7 + 5, fs.numFreeSpins);
			Assert.Equal("12", ReelScene.Shown(fs.freeSpinDisplay.transform));
			Assert.True(fs.arrowMagic.isPlaying);
			Transform bonusSymbol = fs.rgoList[0].GetTransformAtIndex(-1);
			Assert.Equal("BONUS", bonusSymbol.name);
			// The arrow effect is placed on the first reel's BONUS symbol, 1.25 units further
			// along z.
			Assert.Equal(bonusSymbol.position + new Vector3(0, 0, 1.25f), fs.arrowMagic.transform.position);
			// Scatter pay: twice the total bet of 5 lines at 1.
			Assert.Equal(10, fs.bank.CurrentCredits);
			// 90 frames later the arrow effect has stopped and the five-spins animation is
			// playing.
			EngineHost.RunFrames(90);
			Assert.True(fs.retriggerFiveSpinsGO.GetComponent<Animation>().isPlaying);
			Assert.False(fs.arrowMagic.isPlaying);
		}

		[Fact]
		public void MenuSwitchesCamerasAndRefreshesTheCreditMeter()
		{
			ConfigMath math = GameMath();
			ReelControlFSM game = ReelScene.BaseGame();
			math.baseGame = game;
			MenuScreen menu = Add<MenuScreen>("menu");
			Camera menuCam = menu.gameObject.AddComponent<Camera>();
			menu.baseGameControlFSM = game;
			menu.returnToGame = Add<ButtonScript>("back");
			menu.helpPaysButton = Add<ButtonScript>("help");
			menu.fantasyModeButton = Add<ButtonScript>("fantasy");
			menu.calreraWebsiteButton = Add<ButtonScript>("website");
			EngineHost.LoadScene();
			EngineHost.Step();

			// DoMenu swaps the menu camera in for the game's and hides the credit meter.
			menu.DoMenu();
			Assert.True(menuCam.enabled);
			Assert.False(game.baseCam.enabled);
			Assert.False(game.bank.creditMeter.Visible);

			game.bank.AddCredits(250);
			EngineHost.MouseDown(menu.fantasyModeButton.gameObject);
			EngineHost.MouseUp(menu.fantasyModeButton.gameObject);
			Assert.True(game.bank.FantasyMode);
			// The 250 added while the menu was up shows on the meter straight after fantasy mode
			// is switched on.
			Assert.Equal(250, game.bank.creditMeter.curCredits);
			EngineHost.MouseDown(menu.calreraWebsiteButton.gameObject);
			EngineHost.MouseUp(menu.calreraWebsiteButton.gameObject);
			Assert.Equal(new string[] { "http://www.slotstudio.example" }, EngineHost.OpenedUrls);

			// Return swaps the cameras back and shows the credit meter again.
			EngineHost.MouseDown(menu.returnToGame.gameObject);
			EngineHost.MouseUp(menu.returnToGame.gameObject);
			Assert.False(menuCam.enabled);
			Assert.True(game.baseCam.enabled);
			Assert.True(game.bank.creditMeter.Visible);
		}

		[Fact]
		public void LinesPayTheirBestMatchWithWildsSubstituting()
		{
			// K and Q are two plain symbols, W is the wild, and A fills a pay-pattern slot that
			// matches any symbol.
			ESymbols K = ESymbols.eSymM2, Q = ESymbols.eSymM1, W = ESymbols.eSymWild, A = ESymbols.eMatchAny;
			List<Pays> pays = new List<Pays>
			{
				new Pays(5, new ESymbols[] { K, K, K, A, A }),
				new Pays(20, new ESymbols[] { K, K, K, K, A }),
				new Pays(25, new ESymbols[] { W, W, W, A, A })
			};
			// Columns are reels; rows are reel indices -1, 0, 1.
			ReelEvaluator evr = new ReelEvaluator(new ESymbols[][]
			{
				new ESymbols[] { W, K, K },
				new ESymbols[] { W, W, Q },
				new ESymbols[] { W, K, K },
				new ESymbols[] { K, K, K },
				new ESymbols[] { Q, Q, K }
			});
			int[][] lines = { new int[] { 0, 0, 0, 0, 0 }, new int[] { -1, -1, -1, -1, -1 }, new int[] { 1, 1, 1, 1, 1 } };

			// Row 0 reads K,W,K,K,Q: the wild makes four Ks, and 20 beats the three-K 5. Row -1
			// reads W,W,W,K,Q: three wilds pay 25, more than the 20 it would make as four Ks. Row
			// 1 reads K,Q,K,K,K and breaks at the second reel.
			LinePayWin[] wins = evr.EvaluateLines(lines, 3, pays, 2);
			Assert.Equal(2, wins.Length);
			Assert.Equal(0, wins[0].LineIndex);
			Assert.Equal(20, wins[0].Pay.Pay);
			Assert.Equal(1, wins[1].LineIndex);
			Assert.Equal(25, wins[1].Pay.Pay);
			Assert.Equal(2, wins[1].LineBet);
			// A line count of 1 evaluates only the first line, which leaves its single win.
			Assert.Single(evr.EvaluateLines(lines, 1, pays, 2));
		}

		[Fact]
		public void ScattersCountAnywhereWithOneOnTheLastReel()
		{
			ESymbols B = ESymbols.eSymBonus3, K = ESymbols.eSymM2;
			List<ScatterPay> scatters = new List<ScatterPay> { new ScatterPay(B, B, 3, 5, 2, "RetriggerBonus") };
			ReelEvaluator evr = new ReelEvaluator(new ESymbols[][]
			{
				new ESymbols[] { B, K, K }, new ESymbols[] { K, K, K }, new ESymbols[] { K, K, B },
				new ESymbols[] { K, B, K }, new ESymbols[] { K, B, K }
			});
			// B shows on reels 0, 2, 3 and 4, four in all with one on the last reel, giving one
			// win that lists those reels and their row offsets.
			ScatterPayWin[] wins = evr.EvaluateScatters(scatters, 10);
			Assert.Single(wins);
			Assert.Equal(4, wins[0].NumSymbolsMatched);
			Assert.True(wins[0].RequiredLastSymbolMatched);
			Assert.Equal(new int[] { 0, 2, 3, 4 }, wins[0].StripIndices);
			Assert.Equal(new int[] { -1, 1, 0, 0 }, wins[0].StripOffsets);
			Assert.Equal(new KeyValuePair<int, int>(0, 1), evr.GetSymbols(B)[0]);

			ReelEvaluator noLast = new ReelEvaluator(new ESymbols[][]
			{
				new ESymbols[] { B, K, K }, new ESymbols[] { K, B, K }, new ESymbols[] { K, K, B },
				new ESymbols[] { K, K, K }, new ESymbols[] { K, K, K }
			});
			// Three Bs with none on the last reel pay nothing, and so do two Bs even though one of
			// them is on the last reel.
			Assert.Empty(noLast.EvaluateScatters(scatters, 10));
			Assert.Empty(new ReelEvaluator(new ESymbols[][]
			{
				new ESymbols[] { K, K, K }, new ESymbols[] { K, K, K }, new ESymbols[] { K, K, B },
				new ESymbols[] { K, K, K }, new ESymbols[] { K, B, K }
			}).EvaluateScatters(scatters, 10));
		}

		[Fact]
		public void EachReelDrawsItsStopByItsOwnColumn()
		{
			GameMath();
			ReelControlFSM game = ReelScene.BaseGame();
			string[] strip = { "9", "10", "JACK", "QUEEN", "KING", "ACE", "PRETZEL", "BRAT" };
			int[] stops = { 4, 0, 7, 2, 5 };
			game.reelDefsArr = ReelScene.Strips(new string[][] { strip, strip, strip, strip, strip }, stops);
			EngineHost.LoadScene();
			EngineHost.Step();
			game.automaticPlay = true;
			game.StartBonus(2);

			List<long> banks = RunBonus(game, g =>
			{
				for (int r = 0; r < 5; r++)
				{
					// The only weighted position in each reel's own column is its stop, so every
					// draw lands there, and row 0 shows that strip entry.
					Assert.Equal(stops[r], g.rgoList[r].Stop);
					Assert.Equal(strip[stops[r]], Reels(g)[r].GetGameObjectAtIndex(0).imageName);
				}
			});
			// StartBonus(2) yields exactly two evaluated spins.
			Assert.Equal(2, banks.Count);
		}
	}
}
