using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;

namespace ClassesTests
{
	public class RandomTests
	{
		private readonly RandomMgr rng;

		public RandomTests()
		{
			EngineHost.Reset();
			Add<RandomMgr>("randomMgr");
			Start();
			rng = RandomMgr.FindMgr();
		}

		private static RandomMgr.SWeightedList List(params (int[] values, int weight)[] entries) => new RandomMgr.SWeightedList(entries.Select(e => new RandomMgr.SWeightValue(e.values, e.weight)).ToArray());

		[Fact]
		public void RandomDraws()
		{
			// The scene's manager draws the sequence of a CALRERARandom seeded from the device id.
			CALRERARandom same = new CALRERARandom();
			for (int i = 0; i < 20; i++)
				Assert.Equal(same.Range(0, 1000), rng.GetRange(0, 1000));

			var singles = List((new[] { 5 }, 1), (new[] { 6 }, 1), (new[] { 7 }, 1));
			var layouts = List((new[] { 0, 0, 4 }, 1), (new[] { 9, 9, 9 }, 0));
			bool[] fourAt = new bool[3];
			for (int i = 0; i < 50; i++)
			{
				Assert.Equal(new[] { 5, 6, 7 }, rng.ShuffledValuesFromWeighted(singles, 3).OrderBy(v => v));
				int[] layout = rng.ShuffledValuesFromWeightedArray(layouts, 3);
				Assert.Equal(new[] { 0, 0, 4 }, layout.OrderBy(v => v));
				fourAt[System.Array.IndexOf(layout, 4)] = true;
			}
			Assert.All(fourAt, Assert.True);

			var awards = new System.Collections.Generic.List<int> { 1, 2, 3, 4, 5, 6 };
			rng.ShuffleValues(ref awards);
			Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, awards.OrderBy(v => v));
			Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6 }, awards);
		}

		[Fact]
		public void WeightedDrawsFollowTheirWeights()
		{
			var list = List((new[] { 1 }, 10), (new[] { 2 }, 30), (new[] { 3 }, 60));
			int[] counts = new int[4];
			for (int i = 0; i < 10000; i++)
				counts[rng.ValueFromWeighted(list)]++;
			Assert.InRange(counts[1], 850, 1150);
			Assert.InRange(counts[2], 2700, 3300);
			Assert.InRange(counts[3], 5700, 6300);

			// Without replacement: the heavy entry is drawn first most of the time, the light one then follows.
			var skewed = List((new[] { 1 }, 1), (new[] { 2 }, 19));
			int heavyFirst = Enumerable.Range(0, 1000).Count(_ => rng.ShuffledValuesFromWeighted(skewed, 2)[0] == 2);
			Assert.InRange(heavyFirst, 900, 990);
		}

		[Fact]
		public void CalreraRandomSeedsAndRange()
		{
			uint[] defaults = { 0xDEAD0892, 0x00A4BC7D, 0x010623A4 };
			// A device id that is neither digits nor hex leaves the default seeds.
			EngineHost.DeviceUniqueIdentifier = "not hex!";
			CALRERARandom r = new CALRERARandom();
			Assert.Equal(defaults, r.Seeds);

			// Digits pack four bits each (0x120 for "12"), hex pairs eight bits (0xab00 for "ab").
			r.InitSeedsFromString("12");
			Assert.Equal(new uint[] { 0, 0x90, 0 }, r.Seeds);
			r.InitSeedsFromString("ab");
			Assert.Equal(new uint[] { 0, 0x5580, 0 }, r.Seeds);

			r.InitSeeds(7, 0, 9);
			Assert.Equal(new uint[] { 7, 0x5580, 9 }, r.Seeds);

			Assert.Equal(5, r.Range(5, 5));
			Assert.Equal(8, r.Range(8, 3));
			var seen = Enumerable.Range(0, 200).Select(_ => r.Range(0, 3)).Distinct().OrderBy(v => v);
			Assert.Equal(new[] { 0, 1, 2 }, seen);
		}
	}
}
