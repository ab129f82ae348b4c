/*
 * Builds in code the objects a test scene needs (objects, sprites, animations, sprite fonts,
 * sounds, meters, the math with its random generator, reels and buttons), then drives it through
 * EngineHost. Sprite and Reel register each image with SpriteImageMgr before creating sprites from
 * it by name. Click sends mouse down, then mouse up, to one object. Start loads the scene and
 * advances a single step. Probe keeps each listener argument it receives.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ClassesTests
{
	// Receives the game's listener messages and keeps what arrived.
	public class Probe : MonoBehaviour
	{
		/// <summary>
		/// Arguments of the three handlers below, in the order they arrived.
		/// </summary>
		public List<Object> got = new List<Object>();

		void ButtonPressed(ButtonScript bs) { got.Add(bs); }
		void FastBang(Bangup b) { got.Add(b); }
		void DenomPressed(DenomButton d) { got.Add(d); }
	}
}

// The host's part of the scenes: what a Unity scene file would hold.
static class SceneKit
{
	/// <summary>
	/// Reel registers every one of these as a 100x100 image on each call.
	/// </summary>
	public static readonly string[] SymbolNames = { "9", "10", "JACK", "QUEEN", "KING", "ACE", "PRETZEL", "BRAT", "KEG", "GIRL", "WILD", "BONUS" };

	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set first, so the localPosition below places the object at x, y relative
		// to that parent.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		T c = new GameObject(name).AddComponent<T>();
		c.transform.parent = parent;
		return c;
	}

	public static AnimationClip Clip(string name, float length = 0.5f, WrapMode mode = WrapMode.Default)
	{
		return new AnimationClip { name = name, length = length, wrapMode = mode };
	}

	// An Animation holding the clips, the first as its default clip.
	public static Animation Anim(GameObject go, params AnimationClip[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		a.playAutomatically = false;
		// With no clips given, clips[0] throws before any clip is added.
		a.clip = clips[0];
		foreach (AnimationClip c in clips)
		{
			a.AddClip(c, c.name);
		}
		return a;
	}

	public static SpriteGameObject Sprite(string image, int w = 20, int h = 30, Transform parent = null, float x = 0, float y = 0)
	{
		// Registers the image at w x h, so the sprite created next can take it by name.
		SpriteImageMgr.AddImage(image, w, h);
		SpriteGameObject sgo = SpriteGameObject.CreateSpriteGameObject(image, false);
		sgo.transform.parent = parent;
		sgo.transform.localPosition = new Vector3(x, y, 0);
		return sgo;
	}

	// The glyphs as w x h sprites named prefix + glyph (by default digits 0-9 as 20x30 "digit0".."digit9").
	public static CustomFont SpriteFont(string name = "font", string glyphs = "0123456789", string prefix = "digit", int w = 20, int h = 30)
	{
		CustomFont font = Add<CustomFont>(name);
		font.numGlyphs = new SpriteGameObject[glyphs.Length];
		font.glyphMap = new string[glyphs.Length];
		// Stays empty; only the sprite array and the glyph map are filled.
		font.numGlyphGOs = new GameObject[0];
		for (int i = 0; i < glyphs.Length; i++)
		{
			// For example, glyphs "0123456789X" with prefix "g" gives sprites "g0".."g9" and "gX",
			// with glyphMap entries "0".."9" and "X".
			font.numGlyphs[i] = Sprite(prefix + glyphs[i], w, h);
			font.glyphMap[i] = glyphs[i].ToString();
		}
		return font;
	}

	public static SoundMgr Sounds(string name, float length, params string[] clips)
	{
		SoundMgr mgr = Add<SoundMgr>(name);
		// Every clip gets the same length.
		mgr.clips = clips.Select(n => new AudioClip { name = n, length = length }).ToArray();
		return mgr;
	}

	public static Bangup Meter(string name, CustomFont font, Transform parent = null)
	{
		Bangup meter = Add<Bangup>(name, parent);
		meter.font = font;
		return meter;
	}

	// ConfigMath and the RandomMgr it draws from.
	public static ConfigMath GameMath(string name = "math", string rng = "rng")
	{
		ConfigMath math = Add<ConfigMath>(name);
		// The generator is its own object; nothing here links it to the math.
		Add<RandomMgr>(rng);
		return math;
	}

	// A reel under its holder, built with Init around a 100x100 reference symbol.
	public static ReelGameObjectFSM Reel(Transform parent, int n)
	{
		foreach (string s in SymbolNames)
		{
			SpriteImageMgr.AddImage(s, 100, 100);
		}
		Transform holder = new GameObject("Reel " + n).transform;
		holder.parent = parent;
		ReelGameObjectFSM reel = Add<ReelGameObjectFSM>("reel", holder);
		SpriteGameObject reference = SpriteGameObject.CreateSpriteGameObject("KING", false);
		reel.Init(null, 12, 3, reference, new Material(Shader.Find("Unlit/Transparent")));
		// The reference sprite is hidden only after Init has used it.
		reference.gameObject.SetActive(false);
		return reel;
	}

	public static ButtonScript Button(string name, Transform parent = null)
	{
		ButtonScript bs = Sprite(name, 40, 40, parent).gameObject.AddComponent<ButtonScript>();
		bs.gameObject.AddComponent<BoxCollider>();
		return bs;
	}

	public static void Click(Component c)
	{
		// Both events reach the same object, with no engine step between them.
		EngineHost.MouseDown(c.gameObject);
		EngineHost.MouseUp(c.gameObject);
	}

	public static void Start()
	{
		EngineHost.LoadScene();
		// One step after loading runs the first frame of the loaded scene.
		EngineHost.Step();
	}
}
