using System.Collections.Generic;
using UnityEngine;

namespace ClassesTests
{
	// Receives the game's listener messages and keeps what arrived.
	public class Probe : MonoBehaviour
	{
		public List<Object> got = new List<Object>();

		void ButtonPressed(ButtonScript bs) { got.Add(bs); }
		void FastBang(Bangup b) { got.Add(b); }
		void DenomPressed(DenomButton d) { got.Add(d); }
	}

	// The host's part of the scenes: what a Unity scene file would hold.
	static class Kit
	{
		public static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

		public static SpriteGameObject Sprite(string image, int w = 20, int h = 30, Transform parent = null)
		{
			SpriteImageMgr.AddImage(image, w, h);
			SpriteGameObject sgo = SpriteGameObject.CreateSpriteGameObject(image, false);
			sgo.transform.parent = parent;
			return sgo;
		}

		// Digits 0-9 as 20x30 sprite glyphs.
		public static CustomFont SpriteFont()
		{
			CustomFont font = Add<CustomFont>("font");
			font.numGlyphs = new SpriteGameObject[10];
			font.glyphMap = new string[10];
			font.numGlyphGOs = new GameObject[0];
			for (int i = 0; i < 10; i++)
			{
				font.numGlyphs[i] = Sprite("digit" + i);
				font.glyphMap[i] = i.ToString();
			}
			return font;
		}

		public static AnimationClip Clip(string name, float length) => new AnimationClip { name = name, length = length };

		public static Animation Anim(GameObject go, AnimationClip clip)
		{
			Animation a = go.AddComponent<Animation>();
			a.playAutomatically = false;
			a.clip = clip;
			a.AddClip(clip, clip.name);
			return a;
		}

		public static ButtonScript Button(string name, Transform parent = null)
		{
			ButtonScript bs = Sprite(name, 40, 40, parent).gameObject.AddComponent<ButtonScript>();
			bs.gameObject.AddComponent<BoxCollider>();
			return bs;
		}

		public static void Click(Component c)
		{
			EngineHost.MouseDown(c.gameObject);
			EngineHost.MouseUp(c.gameObject);
		}

		public static void Start()
		{
			EngineHost.LoadScene();
			EngineHost.Step();
		}
	}
}
