/*
 * Tests drive the beer-glass bonus frame by frame through the engine host. Each test resets the
 * host and wires the controller, glass prefab, meter, fonts and clips by hand, then calls Start.
 * The tests then step frames with EngineHost.RunUntil and check state along the way. The first
 * test follows three glasses of values in detail: each credit added, each flying number copy
 * landing at the win meter, the meter sliding down after the glasses leave, and the final and
 * reset layout. The other tests cover the inspector switch, one glass's fill levels and the
 * meter's count-up rate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;

namespace ClassesTests
{
	public class BeerGlassBonusTests
	{
		private static readonly string[] sounds = { "DrumLoop", "HornStart", "Gungk3", "Gungk4", "Whip 01", "BeerPourLoop", "BeerGlassHitV1" };

		private BeerGlassBonusController bonus;
		private Animation meterAnim, glow;

		public BeerGlassBonusTests()
		{
			// Clears the static scene an earlier test left; xUnit makes a new instance for each
			// test, so each test starts from an empty scene.
			EngineHost.Reset();
		}

		private static GameObject Part(string name, Transform parent)
		{
			GameObject go = Go(name, parent);
			// The material's shader is BeerReveal so that Beer can later read the part's
			// _RevealAmt float.
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("BeerReveal"));
			return go;
		}

		// The glass prefab: an inactive object holding the glass with its beer, pour, bubbles and number places.
		private static BeerGlassFSM GlassPrefab()
		{
			GameObject root = new GameObject("beerGlass");
			root.SetActive(false);
			BeerGlassFSM g = root.AddComponent<BeerGlassFSM>();
			g.startXfm = Go("start", root.transform, -600, 0).transform;
			g.targetXfm = Go("target", root.transform).transform;
			g.beerGlassGO = Go("glass", root.transform);
			Transform glass = g.beerGlassGO.transform;
			g.glassPF = Part("glassMesh", glass);
			g.beerPF = Part("beer", glass);
			g.pourPF = Part("pour", glass);
			g.bubblesPF = Go("bubbles", glass);
			g.bubblesPF.AddComponent<ParticleSystem>();
			g.pourStartXfm = Go("pourStart", glass, 0, 40).transform;
			g.pourStopXfm = Go("pourStop", glass, 0, 120).transform;
			g.foamStart = Go("foamStart", glass, 0, -100).transform;
			g.foamStop = Go("foamStop", glass, 0, 100).transform;
			// Four fill-level places, 50 units apart: i = 0..3 puts them at y = -75, -25, 25 and
			// 75 inside the glass.
			g.fontPositions = new Transform[4];
			for (int i = 0; i < 4; i++)
				g.fontPositions[i] = Go("level" + i, glass, 0, -75 + 50 * i).transform;
			return g;
		}

		private void BuildScene()
		{
			Sounds("sound", 1f, sounds);
			CustomFont font = SpriteFont();
			bonus = Add<BeerGlassBonusController>("beerBonus");
			bonus.bonusCamera = bonus.gameObject.AddComponent<Camera>();
			bonus.glassPrefab = GlassPrefab().gameObject;
			bonus.glassStartingXFM = Go("glassStart", null, -700, 0).transform;
			// Five end places at x = -400, -200, 0, 200 and 400; the first test finds five glasses
			// even though it passes only three value lists.
			bonus.glassEndingXFMS = Enumerable.Range(0, 5).Select(i => Go("glassEnd" + i, null, -400 + 200 * i, 0).transform).ToArray();
			bonus.bonusMeterBG = new GameObject("meterBG");
			bonus.bonusMeterUpClip = Clip("meterUp", 0.5f);
			bonus.bonusMeterDownClip = Clip("meterDown", 0.5f);
			meterAnim = Anim(bonus.bonusMeterBG, bonus.bonusMeterUpClip);
			// The down clip is added by name so the test can watch meterAnim["meterDown"].time to
			// see when the meter slides down.
			meterAnim.AddClip(bonus.bonusMeterDownClip, "meterDown");
			bonus.winMeter = Go("winMeter", bonus.bonusMeterBG.transform, 0, 350).AddComponent<Bangup>();
			bonus.winMeter.font = font;
			bonus.numbersFont = font;
			bonus.numberScaleUpAnimClip = Clip("numberScaleUp", 0.3f);
			bonus.numberDestination = bonus.winMeter.transform;
			glow = Anim(new GameObject("creditGlow"), Clip("glow", 0.5f));
			bonus.creditGlowAnimation = glow;
			Start();
		}

		private static float Beer(BeerGlassFSM glass)
		{
			// The fill reads as a quarter per value: a glass with 2 values is expected at 0.5, one
			// with 4 at 1.0.
			return glass.beerPF.GetComponent<Renderer>().sharedMaterial.GetFloat("_RevealAmt");
		}

		// The digits of the number shown at a fill level's place.
		private static string Shown(Transform place)
		{
			// The place holds exactly one number object, whose children are digit sprites; the
			// last character of each image name is the digit, so 40 reads as "4" then "0".
			Assert.Equal(1, place.childCount);
			Transform number = place.GetChild(0);
			return string.Concat(Enumerable.Range(0, number.childCount)
				.Select(i => number.GetChild(i).GetComponent<SpriteGameObject>().imageName.Last()));
		}

		[Fact]
		public void GlassesPourTheirLevelsIntoTheWinMeter()
		{
			BuildScene();
			Assert.False(bonus.bonusCamera.enabled);
			// The lists hold 1, 4 and 2 values, so the total is 5 + 100 + 300 = 405.
			var values = new List<List<int>> { new List<int> { 5 }, new List<int> { 10, 20, 30, 40 }, new List<int> { 100, 200 } };
			bonus.PerformBonus(values, true, 2);
			BeerGlassFSM[] glasses = Object.FindObjectsOfType<BeerGlassFSM>();
			Assert.Equal(5, glasses.Length);
			Assert.True(bonus.bonusCamera.enabled);

			var won = new List<long>();
			// Keys compare by reference, so an entry stays findable after its object is destroyed
			// and tests false.
			var flying = new Dictionary<MoveGo, Vector3>(ReferenceEqualityComparer.Instance);
			Vector3 meter = bonus.numberDestination.position;
			int landed = 0;
			bool down = false;
			Assert.True(EngineHost.RunUntil(() =>
			{
				// Each rise of creditsWon is logged as its own entry: going from 5 to 15 in a
				// frame appends 10.
				if (bonus.creditsWon != won.Sum())
					won.Add(bonus.creditsWon - won.Sum());
				// A copy of the number is gone only from within one frame's flight of the meter, ringing the glow.
				foreach (MoveGo gone in flying.Keys.Where(m => !m).ToList())
				{
					// The last recorded position must be within 2400 / 30 = 80 units of the meter.
					Assert.InRange((flying[gone] - meter).magnitude, 0f, 2400f / 30f);
					Assert.True(glow.isPlaying);
					flying.Remove(gone);
					landed++;
				}
				// Positions are taken after the removal check, so the next frame compares a
				// vanished copy against where it was last seen.
				foreach (MoveGo m in Object.FindObjectsOfType<MoveGo>())
					flying[m] = m.transform.position;
				// The meter slides down only once the glasses have left.
				if (!down && meterAnim["meterDown"].time > 0)
				{
					down = true;
					Assert.True(bonus.winMeter.DoneBanging());
					// Only the three glasses that received values are checked for having returned
					// to the start place.
					Assert.All(glasses.Take(3), g => Assert.Equal(bonus.glassStartingXFM.position, g.transform.position));
					Assert.False(bonus.BonusDone);
				}
				return bonus.BonusDone;
			}, 2000));

			Assert.True(down);
			// The credits arrive value by value in list order: all of glass 0, then glass 1, then
			// glass 2.
			Assert.Equal(new long[] { 5, 10, 20, 30, 40, 100, 200 }, won);
			// One landing for each of the seven values.
			Assert.Equal(7, landed);
			Assert.Empty(flying);
			Assert.Equal(405, bonus.creditsWon);
			Assert.Equal(405, bonus.winMeter.curCredits);
			for (int g = 0; g < 3; g++)
			{
				Assert.Equal(bonus.glassEndingXFMS[g].position, glasses[g].beerGlassGO.transform.localPosition);
				Assert.Equal(values[g].Count / 4f, Beer(glasses[g]));
				for (int l = 0; l < 4; l++)
					if (l < values[g].Count)
						Assert.Equal(values[g][l].ToString(), Shown(glasses[g].fontPositions[l]));
					else
						Assert.Equal(0, glasses[g].fontPositions[l].childCount);
			}
			Assert.False(bonus.bonusCamera.enabled);
			Assert.False(bonus.bonusMeterBG.activeSelf);
			Assert.All(glasses, g => Assert.False(g.gameObject.activeSelf));

			// ResetBonus must empty every number place and bring the beer fill back to 0.
			bonus.ResetBonus();
			Assert.All(glasses.SelectMany(g => g.fontPositions), p => Assert.Equal(0, p.childCount));
			Assert.Equal(0f, Beer(glasses[1]));
		}

		[Fact]
		public void InspectorSwitchRunsFiveGlasses()
		{
			BuildScene();
			bonus.doIt = true;
			// Up to 1000 frames at a 0.1 s step.
			Assert.True(EngineHost.RunUntil(() => bonus.BonusDone, 1000, 0.1f));
			// The switch is expected to clear itself once the run has begun.
			Assert.False(bonus.doIt);
			// Glass i gets 5, 10, 15, 20, 25 doubled i times: five quarters, of which only the four fill levels pay.
			Assert.Equal((5 + 10 + 15 + 20) * (1 + 2 + 4 + 8 + 16), bonus.creditsWon);
			// The expected total works out to 50 × 31 = 1550 credits, and the win meter must count
			// up to the same figure.
			Assert.Equal(bonus.creditsWon, bonus.winMeter.curCredits);
		}

		[Theory]
		[InlineData(1, 1)]
		[InlineData(2, 2)]
		[InlineData(3, 3)]
		[InlineData(4, 4)]
		[InlineData(5, 4)]
		public void GlassReachesOneFillLevelPerQuarterUpToFour(int quarters, int levels)
		{
			Sounds("sound", 1f, sounds);
			// The template is inactive, so the copy is switched on by hand.
			BeerGlassFSM glass = Object.Instantiate(GlassPrefab());
			glass.gameObject.SetActive(true);
			Start();
			var reached = new List<(int, int)>();
			int done = -1;
			glass.levelReachedCB = (i, l) => reached.Add((i, l));
			glass.doEventCB = i => done = i;
			Transform from = Go("from", null, -300, 0).transform, to = Go("to", null, 100, 0).transform;

			glass.Perform(from, to, 3, quarters);
			Assert.True(EngineHost.RunUntil(() => done == 3, 1000));
			// Every level from 0 up is reported, tagged with glass index 3; five quarters still
			// stop at levels 0 to 3.
			Assert.Equal(Enumerable.Range(0, levels).Select(l => (3, l)), reached);
			// The fill is not capped at the levels: five quarters give 1.25.
			Assert.Equal(quarters / 4f, Beer(glass));
			Assert.Equal(to.position, glass.beerGlassGO.transform.position);
		}

		[Theory]
		[InlineData(4, 1, 10)]
		[InlineData(100, 1, 50)]
		[InlineData(1000, 1, 200)]
		[InlineData(4, 3, 30)]
		[InlineData(2000, 3, 600)]
		public void MeterRateIsHalfTheDifferenceClampedByTheBetMultiplier(int award, long multiplier, double rate)
		{
			BuildScene();
			bonus.PerformBonus(new List<List<int>> { new List<int> { award } }, true, multiplier);
			Assert.True(EngineHost.RunUntil(() => bonus.creditsWon > 0, 300));
			Assert.Equal(award, bonus.creditsWon);
			Assert.Equal(rate, bonus.winMeter.creditsPerSeconds);
		}
	}
}
