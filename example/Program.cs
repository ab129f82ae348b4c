using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Unity's part and no more: builds the free-spin scene that a Unity scene file would hold, loads
/// it, starts 8 free spins with autoplay, runs frames until the bonus is done and reports each spin.
/// </summary>
public static class Program
{
	private static readonly string[] symbolNames = { "9", "10", "JACK", "QUEEN", "KING", "ACE", "PRETZEL", "BRAT", "KEG", "GIRL", "WILD", "BONUS" };

	private static T Add<T>(string name, Transform parent = null) where T : Component
	{
		T c = new GameObject(name).AddComponent<T>();
		c.transform.parent = parent;
		return c;
	}

	private static AnimationClip Clip(string name, float length)
	{
		return new AnimationClip { name = name, length = length };
	}

	private static AudioClip Sound(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	// A font of sprite glyphs 0-9 and X (the art is missing: blank 20x30 images).
	private static CustomFont Font(string name)
	{
		CustomFont font = Add<CustomFont>(name);
		string glyphs = "0123456789X";
		font.numGlyphs = new SpriteGameObject[glyphs.Length];
		font.glyphMap = new string[glyphs.Length];
		font.numGlyphGOs = new GameObject[0];
		for (int i = 0; i < glyphs.Length; i++)
		{
			SpriteImageMgr.AddImage("glyph" + glyphs[i], 20, 30);
			font.numGlyphs[i] = SpriteGameObject.CreateSpriteGameObject("glyph" + glyphs[i], false);
			font.glyphMap[i] = glyphs[i].ToString();
		}
		return font;
	}

	public static void Main()
	{
		// The engine's log (Unity's console) is not part of this report.
		TextWriter report = Console.Out;
		Console.SetOut(TextWriter.Null);
		// The device id seeds the game's random generator (CALRERARandom); this one retriggers.
		EngineHost.DeviceUniqueIdentifier = "17";

		// The managers first: ConfigMath's Awake hands the strips over before the game's Awake.
		ConfigMath math = Add<ConfigMath>("ConfigMath");
		Add<RandomMgr>("RandomMgr");
		SoundMgr sound = Add<SoundMgr>("SoundMgr");
		sound.clips = new AudioClip[] { Sound("gemGlowvC", 1), Sound("win_mask", 1), Sound("wish_granted", 1) };

		JungleFreeSpinFSM fs = Add<JungleFreeSpinFSM>("FreeSpinGame");
		math.bonusGame = fs;
		fs.soundMgr = sound;
		fs.spinSounds = new AudioClip[] { Sound("free_spin_music", 60) };
		fs.baseCam = fs.gameObject.AddComponent<Camera>();
		fs.bonus2DGuiCamera = Add<Camera>("FreeSpinGui");

		// Five reels under the game, each a cylinder of 12 nodes with 3 symbols showing.
		foreach (string s in symbolNames)
		{
			SpriteImageMgr.AddImage(s, 100, 100);
		}
		SpriteGameObject reference = SpriteGameObject.CreateSpriteGameObject("KING", false);
		Material symbolMaterial = new Material(Shader.Find("Unlit/Transparent"));
		for (int r = 0; r < 5; r++)
		{
			Transform holder = new GameObject("Reel " + (r + 1)).transform;
			holder.parent = fs.transform;
			holder.position = new Vector3((r - 2) * 110, 0, 0);
			Add<ReelGameObjectFSM>("reel", holder).Init(null, 12, 3, reference, symbolMaterial);
		}
		reference.gameObject.SetActive(false);

		// The bank with its meter, the free-spin and multiplier displays, the prompts and effects.
		fs.bank = Add<Banking>("FreeSpinBank");
		fs.bank.creditMeter = Add<Bangup>("WinMeter");
		fs.bank.creditMeter.font = Font("WinMeterFont");
		fs.freeSpinDisplay = Font("FreeSpinFont");
		fs.specialMultiplierFontTransform = new GameObject("Multiplier").transform;
		fs.touchToContinueText = new GameObject("TouchToContinue");
		fs.retriggerFiveSpinsGO = new GameObject("FiveMoreSpins");
		fs.retriggerFiveSpinsGO.AddComponent<MeshRenderer>();
		fs.retriggerFiveSpinsGO.AddComponent<Animation>().clip = Clip("five_spins", 2);
		fs.arrowMagic = Add<ParticleSystem>("ArrowMagic");
		fs.mainAnimClips = new AnimationClip[] { Clip("intro", 1.5f), Clip("intro_idle", 1) };
		fs.mainAnimation = new GameObject("Intro").AddComponent<Animation>();
		fs.ozAnimationKeys = new int[] { 2, 3, 5, 7, 8, 10 };
		fs.ozAnimationClips = new AnimationClip[fs.ozAnimationKeys.Length];
		fs.ozAnimationBase = new GameObject("Oz").AddComponent<Animation>();
		for (int i = 0; i < fs.ozAnimationKeys.Length; i++)
		{
			fs.ozAnimationClips[i] = Clip("oz_" + fs.ozAnimationKeys[i] + "x", 1);
			fs.ozAnimationBase.AddClip(fs.ozAnimationClips[i], fs.ozAnimationClips[i].name);
		}
		fs.ozNextSpinAt = Clip("oz_next_spin", 0.5f);
		fs.ozAnimationBase.AddClip(fs.ozNextSpinAt, fs.ozNextSpinAt.name);

		EngineHost.LoadScene();
		EngineHost.Step();

		// What the pick bonus does: 8 free spins with autoplay through IBonus.
		IBonus bonus = fs;
		fs.automaticPlay = true;
		bonus.InitBonus(4, 1, 3);
		bonus.StartBonus(8);

		report.WriteLine("8 free spins, 4 lines at 1 credit a line");
		int spin = 0;
		long banked = 0;
		int spinsLeft = 8;
		ReelEvaluator evaluated = null;
		bool win;
		EngineHost.RunUntil(() =>
		{
			if (fs.numFreeSpins > spinsLeft)
			{
				report.WriteLine("         retrigger: {0} more spins", fs.numFreeSpins - spinsLeft);
			}
			spinsLeft = fs.numFreeSpins;
			if (fs.evr != evaluated)
			{
				evaluated = fs.evr;
				spin++;
				string stops = "";
				foreach (IReelGameObject reel in fs.rgoList)
				{
					stops += reel.Stop.ToString().PadLeft(4);
				}
				report.WriteLine("spin {0,2}: stops{1}   win {2}", spin, stops, fs.bank.CurrentCredits - banked);
				banked = fs.bank.CurrentCredits;
			}
			return bonus.BonusDone(out win);
		});
		report.WriteLine("bonus done after {0} spins: {1} credits won", spin, bonus.GetCreditsWon());
	}
}
