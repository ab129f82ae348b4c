/*
 * Tests for CustomFont. The font builds a number or string as a parent object with one child per
 * glyph, then shows, hides and destroys those children. The glyphs come either from sprite glyphs
 * or from mesh glyph objects. The tests check each glyph's local position under the different
 * alignments, working from glyph widths and heights.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;

namespace ClassesTests
{
	public class CustomFontTests
	{
		public CustomFontTests()
		{
			// xUnit creates a new instance for each test, so this reset runs before every test and
			// no scene objects carry over.
			EngineHost.Reset();
		}

		/// <summary>
		/// Returns the children's local positions in child order, so a layout can be compared as
		/// one array.
		/// </summary>
		private static Vector3[] Layout(GameObject num) => Enumerable.Range(0, num.transform.childCount).Select(i => num.transform.GetChild(i).localPosition).ToArray();

		[Fact]
		public void SpriteGlyphs()
		{
			CustomFont font = SpriteFont();
			Start();
			Assert.Equal(20, font.GetCharWidth('5'));
			Assert.Equal(30, font.GetCharHeight());

			GameObject num = font.CreateNum(123);
			// Three 20-wide glyphs span 60 units centred on the parent, so their positions at -30,
			// -10 and 10 are left edges; the y of 15 is half the 30 height.
			Assert.Equal(new[] { new Vector3(-30, 15, 0), new Vector3(-10, 15, 0), new Vector3(10, 15, 0) }, Layout(num));
			Assert.Equal(new[] { "digit1", "digit2", "digit3" }, num.GetComponentsInChildren<SpriteGameObject>().Select(s => s.imageName));
			Assert.All(num.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
			// Top-down stacks the glyphs at x -10, half a glyph width, and steps y down by the 30
			// height: 0, then -30.
			Assert.Equal(new[] { new Vector3(-10, 0, 0), new Vector3(-10, -30, 0) }, Layout(font.CreateString("12", 1f, CustomFont.EFontAlign.efa_top_down)));
			// Left alignment starts at x 0 and advances by the 20 width.
			Assert.Equal(new[] { new Vector3(0, 15, 0), new Vector3(20, 15, 0) }, Layout(font.CreateString("12", 1f, CustomFont.EFontAlign.efa_left)));

			font.SetVisibility(num, false);
			Assert.All(num.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
			SpriteGameObject glyph = num.GetComponentInChildren<SpriteGameObject>();
			// Unity's bool conversion is false for destroyed objects, so both asserts check that
			// the parent and its glyph children are gone.
			font.DeleteNum(num);
			Assert.False(num);
			Assert.False(glyph);
		}

		private static GameObject MeshGlyph(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(-5, -15, 0), new Vector3(5, 15, 0) };
			go.AddComponent<MeshRenderer>();
			return go;
		}

		[Fact]
		public void MeshGlyphs()
		{
			CustomFont font = Add<CustomFont>("meshFont");
			// No sprite glyphs are given, so widths and placement must come from the mesh glyph
			// objects.
			font.numGlyphs = new SpriteGameObject[0];
			font.numGlyphGOs = new[] { MeshGlyph("one"), MeshGlyph("two") };
			font.glyphMap = new[] { "1", "2" };
			font.glyphGoHeight = 30;
			font.spaceWidth = 8;
			Start();
			// After Start the template glyph is hidden, while the glyph placed in a string
			// (checked below) is enabled.
			Assert.False(font.numGlyphGOs[0].GetComponent<Renderer>().enabled);
			Assert.Equal(14, font.GetCharWidth('2'));
			Assert.Equal(30, font.GetCharHeight());

			// Glyphs are 10 wide plus 4 spacing, the space 8; mesh glyphs sit on their own centre.
			GameObject num = font.CreateString("1 2");
			// Widths 14 + 8 + 14 make 36, so the row starts at -18; the centres fall at -18+7 =
			// -11, -18+14+4 = 0 and -18+22+7 = 11.
			Assert.Equal(new[] { new Vector3(-11, 15, 0), new Vector3(0, 15, 0), new Vector3(11, 15, 0) }, Layout(num));
			Assert.True(num.transform.GetChild(2).GetComponent<Renderer>().enabled);
			// Left alignment puts the first centre at half a width, 7, and the next at 14+7 = 21.
			Assert.Equal(new[] { new Vector3(7, 15, 0), new Vector3(21, 15, 0) }, Layout(font.CreateString("12", 1f, CustomFont.EFontAlign.efa_left)));
			Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0, -30, 0) }, Layout(font.CreateNum(21, false, 1f, CustomFont.EFontAlign.efa_top_down)));
			// Two 14-wide glyphs make 28 in all, centred, so the centres sit at -7 and 7.
			Assert.Equal(new[] { new Vector3(-7, 15, 0), new Vector3(7, 15, 0) }, Layout(CustomFont.CreateStaticString(font, "21")));

			Transform child = num.transform.GetChild(0);
			font.DeleteNum(num);
			Assert.False(num);
			Assert.False(child.gameObject);
		}
	}
}
