/*
 * Tests for a set of engine-facing components: a shadowed text font, popup dialogs, touch input,
 * camera animation messages, fog control, a GUI info panel, big-endian stream parsing, a prefix
 * tree over int lists and a stats struct. Each test builds objects in code and sets their fields
 * before EngineHost.LoadScene. It then drives frames, touches, keys or GUI presses through
 * EngineHost and asserts on the state that results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 16, 19 and 25-31: text, popups, input, cameras, GUI and the library pieces.
public class EngineJobsTests
{
	public EngineJobsTests()
	{
		// xUnit makes a fresh instance per test, so the engine state is reset before each one.
		EngineHost.Reset();
	}

	// Records the messages an object receives.
	public class MessageProbe : MonoBehaviour
	{
		public List<string> received = new List<string>();
		public bool fogWhileRendering;

		void OnMouseDown() { received.Add("down"); }
		void OnMouseUp() { received.Add("up"); }
		/// <summary>
		/// Records the fog setting while this camera renders, so it can be compared with the global
		/// value after the frame.
		/// </summary>
		void OnPreRender() { fogWhileRendering = RenderSettings.fog; }
	}

	static GameObject Box(string name, Vector3 pos)
	{
		var go = new GameObject(name);
		go.transform.position = pos;
		// The 50 by 50 collider lets a touch at the object's screen point find it.
		go.AddComponent<BoxCollider>().size = new Vector3(50, 50, 1);
		return go;
	}

	[Fact]
	public void DeluxFontDrawsABlackShadowUnderTheText()
	{
		var go = new GameObject("title");
		var tm = go.AddComponent<TextMesh>();
		tm.fontSize = 32;
		// A white text material makes the shadow's black stand out and shows the original colour
		// is left as it was.
		go.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { color = Color.white };
		var font = go.AddComponent<DeluxFont>();
		font.textMesh = tm;
		font.shadowOffset = new Vector3(2, -2, 1);
		EngineHost.LoadScene();

		font.text = "WIN";
		// The shadow is expected as the first child of the text's transform.
		Transform shadow = tm.transform.GetChild(0);
		var shadowMesh = shadow.GetComponent<TextMesh>();
		Assert.Equal("WIN", tm.text);
		Assert.Equal("WIN", shadowMesh.text);
		Assert.Equal(32, shadowMesh.fontSize);
		Assert.Equal(new Vector3(2, -2, 1), shadow.localPosition);
		Assert.Equal(Color.black, shadow.GetComponent<MeshRenderer>().material.GetColor("_Color"));
		Assert.Equal(Color.white, go.GetComponent<MeshRenderer>().material.GetColor("_Color"));
	}

	[Fact]
	public void DialogPopupsStackAndEachGoesAfterItsTimeout()
	{
		var bg = new GameObject("bg");
		bg.AddComponent<MeshRenderer>();
		// The prefabs are inactive, so only the copies placed by DoDialog are live popups.
		bg.SetActive(false);
		var text = new GameObject("text").AddComponent<TextMesh>();
		var shadow = new GameObject("shadow").AddComponent<TextMesh>();
		text.gameObject.SetActive(false);
		shadow.gameObject.SetActive(false);
		var mgr = new GameObject("popups").AddComponent<DialogPopupMgr>();
		mgr.bgPrefab = bg;
		mgr.tmPrefab = text;
		mgr.tmShadowPrefab = shadow;
		mgr.dialogOffset = new Vector3(0, 10, 0);
		EngineHost.LoadScene();

		mgr.DoDialog("first", Vector3.zero, 3f);
		mgr.DoDialog("second", Vector3.zero, 1f);
		var popups = new List<TextMesh>(UnityEngine.Object.FindObjectsOfType<TextMesh>());
		// Keeps only TextMeshes that have a parent and sit at local z -2, which drops the
		// unparented prefabs and any text at another depth.
		popups.RemoveAll(t => t.transform.parent == null || t.transform.localPosition.z != -2);
		Assert.Equal(new[] { "first", "second" }, popups.ConvertAll(t => t.text));
		// Each new popup stacks one dialogOffset above the last, at 10 and then 20.
		Assert.Equal(new Vector3(0, 10, 0), popups[0].transform.parent.position);
		Assert.Equal(new Vector3(0, 20, 0), popups[1].transform.parent.position);

		// The second popup's 1 s timeout has passed by 1.5 s, while the first (3 s) stays until
		// after 3.5 s; a destroyed parent reads as false.
		EngineHost.RunUntil(() => Time.time > 1.5f);
		Assert.False(popups[1].transform.parent);
		Assert.True(popups[0].transform.parent);
		EngineHost.RunUntil(() => Time.time > 3.5f);
		Assert.False(popups[0].transform.parent);
	}

	[Fact]
	public void TouchesCallRegisteredDelegatesOrMouseMessagesAndEscapeQuits()
	{
		var cam = new GameObject("camera");
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		var touches = cam.AddComponent<IosTouches>();
		var registered = Box("registered", new Vector3(100, 0, 0));
		var plain = Box("plain", new Vector3(-100, 0, 0));
		var probe = plain.AddComponent<MessageProbe>();
		EngineHost.LoadScene();
		var calls = new List<string>();
		touches.RegisterGameObjectForTouchEvents(registered, () => calls.Add("down"), () => calls.Add("up"));
		// A second registration for the same object is ignored, since the calls list below holds
		// only the first delegates' down and up.
		touches.RegisterGameObjectForTouchEvents(registered, () => calls.Add("again"), () => calls.Add("again"));

		// The touch at x 612 is expected to reach the registered box at world x 100, and the one
		// at 412 the plain box at -100.
		foreach (float x in new[] { 612f, 412f })
		{
			EngineHost.SetTouches(new Touch { position = new Vector2(x, 384), phase = TouchPhase.Began });
			EngineHost.Step();
			// Calling SetTouches with no touches, then stepping, lets the lifted touch produce the
			// up event.
			EngineHost.SetTouches();
			EngineHost.Step();
		}
		Assert.Equal(new[] { "down", "up" }, calls);
		// The unregistered object instead receives OnMouseDown and OnMouseUp messages.
		Assert.Equal(new[] { "down", "up" }, probe.received);

		EngineHost.KeyDown("escape");
		EngineHost.Step();
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void CameraOrbitMessagesSetDoneAndPlaceTheCamera()
	{
		var pyramid = new GameObject("pyramid");
		pyramid.transform.position = new Vector3(5, 0, 5);
		var camGo = new GameObject("camera");
		camGo.AddComponent<Camera>();
		var anim = camGo.AddComponent<CameraAnimController>();
		anim.pyramidBase = pyramid;
		EngineHost.LoadScene();

		// The iTweenDone and iTweenStart messages set and clear Done.
		camGo.SendMessage("iTweenDone");
		Assert.True(anim.Done);
		camGo.SendMessage("iTweenStart");
		Assert.False(anim.Done);
		camGo.SendMessage("InitCameraPos");
		camGo.SendMessage("UpdateCameraAnim");
		// After InitCameraPos and one UpdateCameraAnim, the camera sits at the pyramid's position
		// plus (0, 20, 100) and faces it to within 0.1 degrees.
		Assert.Equal(new Vector3(5, 20, 105), camGo.transform.position);
		Vector3 toPyramid = pyramid.transform.position - camGo.transform.position;
		Assert.True(Vector3.Angle(camGo.transform.forward, toPyramid) < 0.1f);
	}

	[Fact]
	public void FogFollowsTheCameraWhileItRendersAndIsRestoredAfter()
	{
		var camGo = new GameObject("camera");
		camGo.AddComponent<Camera>();
		camGo.AddComponent<CameraFogControl>().fogState = true;
		var probe = camGo.AddComponent<MessageProbe>();
		EngineHost.LoadScene();

		EngineHost.Step();
		Assert.True(probe.fogWhileRendering);
		// Fog is on only while this camera renders and is turned back off after the frame.
		Assert.False(RenderSettings.fog);
	}

	[Fact]
	public void SampleInfoShowsTwoLabelsAndItsButtonOpensTheUrl()
	{
		new GameObject("info").AddComponent<SampleInfo>();
		EngineHost.LoadScene();

		EngineHost.Step();
		Assert.Equal(2, EngineHost.GuiLabels.Count);
		// The single button's identifier is the URL that pressing it opens.
		string url = Assert.Single(EngineHost.GuiButtons);
		Assert.Empty(EngineHost.OpenedUrls);
		EngineHost.PressGuiButton(url);
		// The press is handled on the next GUI pass, so a further Step is needed before the URL
		// shows as opened.
		EngineHost.Step();
		Assert.Equal(new[] { url }, EngineHost.OpenedUrls);
	}

	// A stream that hands out at most two bytes a Read, as a network stream may.
	class TrickleStream : MemoryStream
	{
		public TrickleStream(byte[] bytes) : base(bytes) { }
		/// <summary>
		/// Capping each read at two bytes forces ReadStream to loop until the requested count is
		/// filled.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 2)); }
	}

	[Fact]
	public void StreamBytesParseBigEndianAndTheOffsetAdvances()
	{
		byte[] buffer = CStreamHelper.ReadStream(new MemoryStream(new byte[] { 1, 2, 0, 0, 1, 0 }), 6);
		int offset = 0;
		// The bytes 1,2 read big-endian as 1*256+2 = 258; then 0,0,1,0 reads as 256, and the
		// offset has moved 2+4 = 6.
		Assert.Equal(258u, CStreamHelper.ParseUint(buffer, 2, ref offset));
		Assert.Equal(256u, CStreamHelper.ParseUint(buffer, 4, ref offset));
		Assert.Equal(6, offset);
		// A one-byte stream read for two bytes still returns a two-byte buffer, with the missing
		// byte left zero.
		Assert.Equal(new byte[] { 7, 0 }, CStreamHelper.ReadStream(new MemoryStream(new byte[] { 7 }), 2));
		// The five bytes arrive in reads of 2, 2 and 1.
		Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, CStreamHelper.ReadStream(new TrickleStream(new byte[] { 1, 2, 3, 4, 5 }), 5));
	}

	[Fact]
	public void ParseUintRejectsMoreThanFourBytesAndAShortBuffer()
	{
		// Five bytes cannot fit a uint, so the call throws.
		Assert.Throws<ArgumentException>(() => CStreamHelper.ParseUint(new byte[8], 5));
		int offset = 2;
		// Offset 2 plus 3 bytes runs past a 4-byte buffer; the throw leaves the offset at 2.
		Assert.Throws<ArgumentException>(() => CStreamHelper.ParseUint(new byte[4], 3, ref offset));
		Assert.Equal(2, offset);
	}

	[Fact]
	public void LineTreeGroupsLinesByTheirPrefix()
	{
		var lines = new List<List<int>> { new List<int> { 0, 1, 2 }, new List<int> { 0, 1, 0 }, new List<int> { 1, 1, 1 } };
		var root = new CTreeClass2();
		CTreeClass2 zero = root.AddChild(0, new List<int> { 0 });
		// Adding an existing key returns null rather than replacing the child.
		Assert.Null(root.AddChild(0, new List<int> { 0 }));
		Assert.Same(zero, root.FindChild(0));
		Assert.Null(root.FindChild(1));
		zero.BuildLineDefIndexList(lines);
		Assert.Equal(new[] { 0, 1 }, zero.LineDefIndexList);
		CTreeClass2 zeroOneTwo = zero.AddChild(1, new List<int> { 0, 1, 2 });
		zeroOneTwo.BuildLineDefIndexList(lines);
		Assert.Equal(new[] { 0 }, zeroOneTwo.LineDefIndexList);
		zeroOneTwo.AddLines(new List<int> { 2 });
		// AddLines replaces the index list rather than appending to it, leaving {2}.
		Assert.Equal(new[] { 2 }, zeroOneTwo.LineDefIndexList);

		var tree = new CTreeClass(0);
		tree.AddLines(lines);
		Assert.Empty(tree.IntTCDict);
		// An empty line makes AddLines throw.
		Assert.Throws<ArgumentOutOfRangeException>(() => tree.AddLines(new List<List<int>> { new List<int>() }));
	}

	[Fact]
	public void SpinStatClearZeroesEveryCounter()
	{
		var stat = new Webplayer.SSpinStat { curCredits = 1, creditsPlayed = 2, creditsWon = 3, gamePlayed = 4, amountWon = 5, amountWonCash = 6 };
		stat.Clear();
		// Comparing with default checks that Clear zeroed all six counters at once.
		Assert.Equal(default(Webplayer.SSpinStat), stat);
	}
}
