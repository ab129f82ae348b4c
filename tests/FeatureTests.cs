/*
 * Scene tests for four base-game features: a tornado sweep, an elephant stomp, a swinging wild and
 * a bucket splash. Each test class builds its scene in the constructor, resets EngineHost first,
 * wires the controller's fields and runs Start. Tests then trigger the feature, advance frames
 * with RunUntil or RunFrames, and check reported callbacks, playing sounds, animation state,
 * shader globals and timings. Timing asserts allow up to two frames of Dt past the expected
 * moment.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;

// Jobs 11-14: the base-game features, each in a scene built in code as a Unity scene would hold it.
namespace FeatureTests
{
	static class Feature
	{
		/// <summary>
		/// The frame time that timing tolerances are measured in; the tests allow two of these per
		/// timed event.
		/// </summary>
		public const float Dt = 1f / 30f;

		/// <summary>
		/// Counts the SoundMgr's AudioSources now playing a clip of this name, so 1 means exactly
		/// one copy is sounding.
		/// </summary>
		public static int Playing(SoundMgr mgr, string name)
		{
			return mgr.GetComponents<AudioSource>().Count(s => s.isPlaying && s.clip.name == name);
		}
	}

	public class TornadoTests
	{
		readonly SoundMgr sound;
		readonly TornadoController tornado;
		readonly Renderer funnel, sign;
		readonly Material kansas, glow;
		readonly Camera bgCam, kansasCam;
		readonly Transform[] stops = new Transform[5];
		readonly Transform houseBase;
		readonly Animation houseAnim;
		readonly List<int> got = new List<int>();

		public TornadoTests()
		{
			EngineHost.Reset();
			sound = Sounds("sound mgr", 1f, "base_feature_tornado_intro", "base_feature_tornado_loop", "Whip 01");
			kansas = new Material(Shader.Find("Kansas"));
			glow = new Material(Shader.Find("Unlit/Transparent"));
			bgCam = new GameObject("bg cam").AddComponent<Camera>();
			kansasCam = new GameObject("kansas cam").AddComponent<Camera>();
			kansasCam.enabled = false;
			// The sign is tagged RAINBOW; the tests expect its shader to swap between
			// Unlit/Texture and Rainbow.
			GameObject signGo = new GameObject("sign") { tag = "RAINBOW" };
			sign = signGo.AddComponent<MeshRenderer>();
			sign.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
			for (int i = 0; i < 5; i++)
			{
				stops[i] = new GameObject("stop " + i).transform;
				// The five stops sit at x -200, -100, 0, 100 and 200, with y rising 40 per stop.
				stops[i].position = new Vector3(-200 + 100 * i, 40 * i, 0);
			}
			houseBase = new GameObject("house base").transform;
			houseAnim = Anim(Go("house", houseBase), Clip("carry", 4f), Clip("drop", 1f));

			tornado = new GameObject("tornado").AddComponent<TornadoController>();
			GameObject funnelGo = Go("funnel", tornado.transform);
			funnel = funnelGo.AddComponent<MeshRenderer>();
			Anim(funnelGo, Clip("swirl", 1f, WrapMode.Loop));
			TornadoShaderUpdate shaders = funnelGo.AddComponent<TornadoShaderUpdate>();
			shaders.rainbowShader = Shader.Find("Rainbow");
			shaders.rainbowTransShader = Shader.Find("Rainbow Trans");
			shaders.rainbowTransMaterials = new[] { glow };
			tornado.tornadoUpdate = shaders;
			tornado.reelStops = stops;
			tornado.leftSide = new GameObject("left").transform;
			tornado.leftSide.position = new Vector3(-600, 0, 0);
			tornado.rightSide = new GameObject("right").transform;
			tornado.rightSide.position = new Vector3(600, 0, 0);
			tornado.houseAnimation = houseAnim;
			tornado.houseAnimationClips = new[] { houseAnim["carry"].clip, houseAnim["drop"].clip };
			tornado.houseTornadoBase = houseBase;
			tornado.kansasMaterial = kansas;
			tornado.baseBGCam = bgCam;
			tornado.kansasCam = kansasCam;
			Start();
		}

		[Fact]
		public void SweepSwitchesTheShadersFadesTheBackgroundAndEndsWithMinusOne()
		{
			// Before any sweep the funnel is hidden and _minSat is at 1.
			Assert.False(funnel.enabled);
			Assert.Equal(1f, Shader.GetGlobalFloat("_minSat"));
			// The caller fades the rainbow off once told the sweep is over.
			tornado.reachedStopCB = i => { got.Add(i); tornado.FadeOffEffect(); };
			tornado.Perform(new List<int> { 1, 3 });
			EngineHost.Step();
			Assert.True(funnel.enabled);
			// One frame after Perform the rainbow effect is on: _minSat at 0.1 and both shaders
			// swapped.
			Assert.Equal(0.1f, Shader.GetGlobalFloat("_minSat"));
			Assert.Equal("Rainbow", sign.sharedMaterial.shader.name);
			Assert.Equal("Rainbow Trans", glow.shader.name);
			Assert.Equal(1, Feature.Playing(sound, "base_feature_tornado_loop"));

			// While at the left side, _worldX1 follows the tornado, the kansas material is fully
			// on and the kansas camera replaces the background camera.
			Assert.True(EngineHost.RunUntil(() => tornado.transform.position.x == -600f));
			Assert.Equal(-600f, Shader.GetGlobalFloat("_worldX1"));
			Assert.Equal(1f, kansas.GetFloat("_MultColor"));
			Assert.True(kansasCam.enabled && !bgCam.enabled);

			Assert.True(EngineHost.RunUntil(() => got.Count > 0));
			// With the stops {1, 3}, the first report is -1, made when the tornado reaches the
			// right side at 600.
			Assert.Equal(new[] { -1 }, got);
			Assert.Equal(600f, tornado.transform.position.x);
			Assert.Equal(0f, kansas.GetFloat("_MultColor"));
			Assert.True(bgCam.enabled && !kansasCam.enabled);
			Assert.False(funnel.enabled);
			// A few frames into the fade, _minSat has moved from 0.1 toward 1; within 40 frames
			// the shaders are restored and _minSat is back at 1.
			Assert.Equal(0.125f, Shader.GetGlobalFloat("_minSat"), 4);
			Assert.True(EngineHost.RunUntil(() => sign.sharedMaterial.shader.name == "Unlit/Texture", 40));
			Assert.Equal(1f, Shader.GetGlobalFloat("_minSat"));
			Assert.Equal("Unlit/Transparent", glow.shader.name);
			// The loop sound can take up to 70 frames to stop after the sweep.
			Assert.True(EngineHost.RunUntil(() => Feature.Playing(sound, "base_feature_tornado_loop") == 0, 70));
		}

		[Fact]
		public void HouseDropsOnItsStopThenEachListedStopIsReportedByListPosition()
		{
			var atX = new List<float>();
			var trackX = new List<float>();
			tornado.reachedStopCB = i =>
			{
				got.Add(i);
				atX.Add(tornado.transform.position.x);
				trackX.Add(Shader.GetGlobalFloat("_worldX1"));
			};
			// The second argument picks stop 2 as where the house is dropped.
			tornado.Perform(new List<int> { 4, 0, 3, 1 }, 2);
			Assert.True(EngineHost.RunUntil(() => houseBase.gameObject.activeSelf));
			Assert.Equal(tornado.transform, houseBase.parent);

			Assert.True(EngineHost.RunUntil(() => tornado.houseDropping));
			Assert.Null(houseBase.parent);
			// Once dropping, the house is unparented and placed on stop 2, its drop clip runs and
			// the whip sounds, and still no stop has been reported.
			Assert.Equal(stops[2].position, houseBase.position);
			Assert.True(houseAnim["drop"].time > 0f);
			Assert.Equal(1, Feature.Playing(sound, "Whip 01"));
			Assert.Empty(got);

			Assert.True(EngineHost.RunUntil(() => got.Contains(-1)));
			// Reports are positions in the list (0 to 3), not stop numbers; the tornado's x at
			// each report, 200, -200, 100, -100, is that of stops 4, 0, 3, 1.
			Assert.Equal(new[] { 0, 1, 2, 3, -1 }, got);
			Assert.Equal(new[] { 200f, -200f, 100f, -100f, -600f }, atX);
			// A quarter of the way in (after one of four stops) the tornado passes the left side and
			// the shaders stop following it.
			Assert.Equal(new[] { 200f, -600f, -600f, -600f, -600f }, trackX);
			// At the end the house is hidden, the funnel is off and the kansas material is faded
			// out.
			Assert.False(houseBase.gameObject.activeSelf);
			Assert.False(funnel.enabled);
			Assert.Equal(0f, kansas.GetFloat("_MultColor"));
		}

		[Fact]
		public void RainbowFadeRunsOnlyWhileTheEffectIsOnAndEndsWhenItIsTurnedOff()
		{
			tornado.FadeOffEffect();
			EngineHost.RunFrames(3);
			// With the effect off, FadeOffEffect changes nothing and _minSat stays at 1.
			Assert.Equal(1f, Shader.GetGlobalFloat("_minSat"));

			tornado.EffectEnable(true);
			tornado.FadeOffEffect();
			EngineHost.RunFrames(3);
			// With the effect on, three frames of fade bring _minSat to 0.2.
			Assert.Equal(0.2f, Shader.GetGlobalFloat("_minSat"), 4);
			tornado.EffectEnable(false);
			// Turning the effect off restores the texture shader at once.
			Assert.Equal("Unlit/Texture", sign.sharedMaterial.shader.name);
			tornado.EffectEnable(true);
			EngineHost.RunFrames(40);
			// After being re-enabled and given 40 frames, the effect is still at full rainbow, so
			// the earlier fade did not resume.
			Assert.Equal(0.1f, Shader.GetGlobalFloat("_minSat"));
			Assert.Equal("Rainbow", sign.sharedMaterial.shader.name);
		}
	}

	public class ElephantTests
	{
		readonly SoundMgr sound;
		readonly ElephantController elephant;
		readonly Animation shake, stomp, path;
		readonly ParticleSystem leaves;
		readonly List<int> got = new List<int>();

		public ElephantTests()
		{
			EngineHost.Reset();
			sound = Sounds("sound mgr", 2f, "elephant_base");
			// The camera rig has a 0.5 s bounce clip and a 1.5 s hit clip; the elephant's stomp
			// clip is 6 s and the jungle path loops.
			shake = Anim(new GameObject("camera rig"), Clip("BounceScreen", 0.5f), Clip("ElephantHitCamera", 1.5f));
			stomp = Anim(new GameObject("elephant"), Clip("stomp", 6f));
			path = Anim(new GameObject("jungle path"), Clip("path", 2f, WrapMode.Loop));
			path.Play();
			leaves = new GameObject("leaves").AddComponent<ParticleSystem>();
			elephant = new GameObject("elephant ctl").AddComponent<ElephantController>();
			elephant.shakeAnimation = shake;
			elephant.elephantGO = stomp.gameObject;
			elephant.elephantAnimation = stomp;
			elephant.junglePathAnimation = path;
			elephant.leafParticles = leaves;
			elephant.doEventCB = i => got.Add(i);
			Start();
		}

		[Fact]
		public void PerformFourShakesStompsAndReportsFourThenMinusOne()
		{
			elephant.Perform(4);
			Assert.Equal(1, Feature.Playing(sound, "elephant_base"));
			EngineHost.Step();
			Assert.True(shake.isPlaying && stomp.isPlaying && stomp.gameObject.activeSelf);

			Assert.True(EngineHost.RunUntil(() => got.Count > 0));
			// The first report carries the count passed to Perform, and it arrives with the
			// hit-camera clip running and the leaves emitting.
			Assert.Equal(new[] { 4 }, got);
			Assert.True(shake["ElephantHitCamera"].time > 0f && leaves.isPlaying);
			Assert.True(EngineHost.RunUntil(() => got.Count > 1));
			Assert.Equal(new[] { 4, -1 }, got);
			// The final -1 comes with the elephant hidden again.
			Assert.False(stomp.gameObject.activeSelf);
		}

		[Fact]
		public void StompLandsBeforeTheClipEndsAndDoneWaitsForBothAnimationsWhilePathSlows()
		{
			// Lengthening the hit clip to 5 s makes it outlast the stomp clip, so the done report
			// must wait for it.
			shake["ElephantHitCamera"].clip.length = 5f;
			elephant.Perform();
			EngineHost.Step();
			float start = Time.time;
			EngineHost.RunFrames(45);
			// By 45 frames (1.5 s) the path animation has slowed to about half speed.
			Assert.Equal(0.5f, path["path"].speed, 1);

			// The stomp comes 3.25 s before the 6 s elephant clip ends, not after three screen bounces.
			Assert.True(EngineHost.RunUntil(() => got.Count > 0));
			Assert.InRange(Time.time - start, 2.749f, 2.75f + 2 * Feature.Dt);
			// Perform with no argument reports 5.
			Assert.Equal(new[] { 5 }, got);

			Assert.True(EngineHost.RunUntil(() => !stomp.isPlaying));
			EngineHost.RunFrames(3);
			Assert.Single(got);
			// Three frames after the stomp clip ends there is still one report, since the hit clip
			// is still running, and the path has stopped.
			Assert.Equal(0f, path["path"].speed);
			Assert.True(EngineHost.RunUntil(() => got.Count > 1));
			// Done comes at 2.75 + 5 = 7.75 s: the 5 s hit clip starts at the stomp.
			Assert.InRange(Time.time - start, 7.749f, 7.75f + 2 * Feature.Dt);
			EngineHost.RunFrames(31);
			// About a second (31 frames) after done, the path is back at full speed.
			Assert.Equal(1f, path["path"].speed);
		}
	}

	public class SwingingWildTests
	{
		readonly SoundMgr sound;
		readonly WildPlacementController wild;
		readonly Animation swing;
		readonly Renderer tarzan;
		readonly List<int> got = new List<int>();

		public SwingingWildTests()
		{
			EngineHost.Reset();
			sound = Sounds("sound mgr", 1f, "tarzan_voice_vb", "whip 01");
			wild = new GameObject("swinging wild").AddComponent<WildPlacementController>();
			// The two 0.25 s swing clips alternate; reelWaitTimes gives a wait for each of the
			// five reels.
			swing = Anim(wild.gameObject, Clip("swingA", 0.25f), Clip("swingB", 0.25f));
			tarzan = wild.gameObject.AddComponent<MeshRenderer>();
			wild.tarzanAnimation = swing;
			wild.tarzanRenderer = tarzan;
			wild.reelWaitTimes = new[] { 0.4f, 0.8f, 1.2f, 1.6f, 2.0f };
			wild.leftSide = new GameObject("left side").transform;
			wild.leftSide.position = new Vector3(-100, 0, 0);
			wild.rightSide = new GameObject("right side").transform;
			wild.rightSide.position = new Vector3(100, 0, 0);
			wild.reachedStopCB = i => got.Add(i);
			Start();
		}

		[Fact]
		public void PerformSwingsToEachStopAndReportsThemThenMinusOne()
		{
			Assert.False(tarzan.enabled);
			// The last stop, reel 3 of reels 0 to 4, maps to x = -100 + 3/4 × 200 = 50.
			wild.Perform(new List<int> { 2, 0, 3 });
			EngineHost.Step();
			Assert.True(tarzan.enabled && swing.isPlaying);
			Assert.Equal(1, Feature.Playing(sound, "tarzan_voice_vb"));
			Assert.Equal(1, Feature.Playing(sound, "whip 01"));
			Assert.True(EngineHost.RunUntil(() => got.Contains(-1)));
			// Reports are list positions 0, 1, 2 followed by -1.
			Assert.Equal(new[] { 0, 1, 2, -1 }, got);
			Assert.False(tarzan.enabled);
			// It has slid to the last stop's reel, three quarters of the way from left to right.
			Assert.Equal(50, wild.transform.position.x);
		}

		[Fact]
		public void EachSwingWaitsForItsReelMirroredBeforeTheFirstClipAndAnEmptyListIsDoneAtOnce()
		{
			var stopsList = new List<int> { 0, 1, 4, 3 };
			var clips = new List<string>();
			var times = new List<float>();
			wild.reachedStopCB = i => { got.Add(i); clips.Add(swing.clip.name); times.Add(Time.time); };
			wild.Perform(stopsList);
			// Each wait is measured from one frame after the previous report (or after Perform).
			float last = Time.time + Feature.Dt;
			Assert.True(EngineHost.RunUntil(() => got.Contains(-1)));
			Assert.Equal(new[] { 0, 1, 2, 3, -1 }, got);
			for (int k = 0; k < 4; k++)
			{
				// Consecutive reports come under different clips, so the swings alternate.
				Assert.NotEqual(clips[k], clips[k + 1]);
				// The wait is looked up for the clip now playing; with the first clip the reel
				// order is mirrored.
				int reel = clips[k] == "swingA" ? 4 - stopsList[k] : stopsList[k];
				// For example, if the first stop 0 is reached under swingA, its reel is mirrored
				// to 4 - 0 = 4, so the wait is 2.0 s.
				Assert.InRange(times[k] - last, wild.reelWaitTimes[reel] - 0.001f, wild.reelWaitTimes[reel] + 2 * Feature.Dt);
				last = times[k] + Feature.Dt;
			}

			got.Clear();
			// Sixty frames, two seconds, pass before the next Perform.
			EngineHost.RunFrames(60);
			wild.Perform(new List<int>());
			EngineHost.Step();
			Assert.True(tarzan.enabled && swing.isPlaying);
			EngineHost.Step();
			// An empty list still shows Tarzan and starts a swing, then reports -1 on the next
			// frame with neither sound playing.
			Assert.Equal(new[] { -1 }, got);
			Assert.Equal(0, Feature.Playing(sound, "tarzan_voice_vb") + Feature.Playing(sound, "whip 01"));
		}
	}

	public class BucketTests
	{
		readonly SoundMgr sound;
		readonly BucketController bucket;
		readonly Animation tip;
		readonly Renderer pail;
		readonly ParticleSystem water;
		readonly List<float> done = new List<float>();

		public BucketTests()
		{
			EngineHost.Reset();
			sound = Sounds("sound mgr", 3f, "splashfx");
			GameObject bucketGo = new GameObject("bucket");
			// The tip clip runs 3 s.
			tip = Anim(bucketGo, Clip("tip", 3f));
			pail = Go("pail", bucketGo.transform).AddComponent<MeshRenderer>();
			water = new GameObject("water").AddComponent<ParticleSystem>();
			bucket = bucketGo.AddComponent<BucketController>();
			bucket.bucketGo = bucketGo;
			bucket.waterSystem = water;
			bucket.bucketDoneCB = () => done.Add(Time.time);
			Start();
		}

		[Fact]
		public void DoBucketSplashesAfterTwoSecondsAndIsDoneHalfASecondLater()
		{
			Assert.False(pail.enabled);
			float start = Time.time;
			bucket.DoBucket();
			// The tip starts at once on DoBucket.
			Assert.True(tip.isPlaying);
			Assert.True(EngineHost.RunUntil(() => water.isPlaying));
			// The water starts 2 s after DoBucket, with one splash sound, and done has not yet
			// been reported.
			Assert.InRange(Time.time - start, 1.999f, 2f + 2 * Feature.Dt);
			Assert.Equal(1, Feature.Playing(sound, "splashfx"));
			Assert.Empty(done);
			Assert.True(EngineHost.RunUntil(() => done.Count > 0));
			// Done follows half a second after the splash, at 2.5 s.
			Assert.InRange(done[0] - start, 2.499f, 2.5f + 2 * Feature.Dt);
		}

		[Fact]
		public void AnotherBucketRestartsTheTipButNotASplashStillPlaying()
		{
			float start = Time.time;
			bucket.DoBucket();
			// After 66 frames (2.2 s) the tip is past 2 s, so the first splash has begun.
			EngineHost.RunFrames(66);
			Assert.True(tip["tip"].time > 2f);
			// The bucket animation's event at its end starts the next bucket.
			bucket.gameObject.SendMessage("bucketDone");
			// bucketDone rewinds the tip clip to 0.
			Assert.Equal(0f, tip["tip"].time);
			Assert.True(EngineHost.RunUntil(() => done.Count > 1));
			// The second done comes at 2.2 + 2.5 = 4.7 s from the first DoBucket.
			Assert.InRange(done[1] - start, 4.699f, 4.7f + 2 * Feature.Dt);
			// Only one splashfx source is playing even after the second splash, so the sound still
			// playing from the first was not started again.
			Assert.Equal(1, Feature.Playing(sound, "splashfx"));
		}
	}
}
