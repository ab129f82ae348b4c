/*
 * Keeps the global shader value _worldX1 following this object's x and switches a rainbow effect
 * on and off. Start collects the renderers of objects tagged RAINBOW and RAINBOW_TRANS, writes the
 * starting x and turns the effect off. Enabling sets _minSat to 0.1, moves the listed materials
 * and the collected renderers' shared materials to the rainbow shaders and plays the Animation;
 * disabling does the reverse with unlit shaders. FadeOffEffect raises _minSat step by step before
 * swapping back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TornadoShaderUpdate : MonoBehaviour {

	public Shader rainbowShader;
	public Shader rainbowTransShader;
	public Shader unlitShader;
	public Shader unlitTransShader;
	public Material[]  rainbowTransMaterials;

	private Renderer[] rainbowRenderers;
	private Renderer[] rainbowTransRenderers;

	private Vector3 oldPos;

	private bool    effect;
	private bool    track = true;

	/// <summary>
	/// A tagged object without a Renderer adds a null entry here.
	/// </summary>
	private void FindRainbowObjects()
	{
		GameObject[]        rainObjects = GameObject.FindGameObjectsWithTag("RAINBOW");
		GameObject[]        rainTransObjects = GameObject.FindGameObjectsWithTag("RAINBOW_TRANS");
		List<Renderer>      rainList = new List<Renderer>();
		foreach (GameObject go in rainObjects)
		{
			rainList.Add(go.GetComponent<Renderer>());
		}
		rainbowRenderers = rainList.ToArray();
		rainList.Clear();

		foreach (GameObject go in rainTransObjects)
		{
			rainList.Add(go.GetComponent<Renderer>());
		}
		rainbowTransRenderers = rainList.ToArray();
		rainList.Clear();
	}

	/// <summary>
	/// Falls back to the built-in unlit shaders by name when none are assigned in the inspector.
	/// </summary>
	private void Awake()
	{
		if (unlitShader == null)
		{
			unlitShader = Shader.Find("Unlit/Texture");
		}
		if (unlitTransShader == null)
		{
			unlitTransShader = Shader.Find("Unlit/Transparent");
		}
	}

	void Start () {
		FindRainbowObjects();
		oldPos = transform.position;
		Shader.SetGlobalFloat("_worldX1", oldPos.x);
		EffectEnable(false);
	}
	
	// Update is called once per frame
	void Update () {
		// After Start, the global is written only when the position changes and tracking is on.
		if ((oldPos != transform.position) && track)
		{
			Shader.SetGlobalFloat("_worldX1", transform.position.x);
			oldPos = transform.position;
		}
	}

	public void Track(bool trk)
	{
		track = trk;
	}

	public void EffectEnable(bool en)
	{
		effect = en;

		// Stops any running fade-off, so a later enable or disable wins over it.
		StopAllCoroutines();
		Shader.SetGlobalFloat ("_minSat", (en)?0.1f:1.0f);
		if (!en)
		{
			FlipShaders(false);
			GetComponent<Animation>().Stop();
		}
		else
		{
			FlipShaders(true);
			GetComponent<Animation>().Play();
		}
	}

	public void FadeOffEffect()
	{
		if (effect)
		{
			StartCoroutine(FadeOffRoutine());
		}
	}

	/// <summary>
	/// Steps by 0.025 per frame from 0.1, so about 36 frames regardless of frame time, then sets
	/// exactly 1.0.
	/// </summary>
	private IEnumerator   FadeOffRoutine()
	{
		float val = 0.1f;
		while (val < 1.0f)
		{
			val+=0.025f;
			Shader.SetGlobalFloat ("_minSat", val);
        	yield return true;
		}
		Shader.SetGlobalFloat ("_minSat", 1.0f);
		FlipShaders(false);
		effect = false;
	}


	/// <summary>
	/// Changing sharedMaterial changes that material for every renderer that shares it, not only
	/// the tagged ones.
	/// </summary>
	private void FlipShaders(bool rainbow)
	{
		foreach (Material tm in rainbowTransMaterials)
		{
			tm.shader = (rainbow)?rainbowTransShader:unlitTransShader;
		}

		foreach (Renderer r in rainbowRenderers)
		{
			Shader  s = (rainbow)?rainbowShader:unlitShader;
			r.sharedMaterial.shader = s;
		}

		foreach (Renderer r in rainbowTransRenderers)
		{
			Shader  s = (rainbow)?rainbowTransShader:unlitTransShader;
			r.sharedMaterial.shader = s;
		}
	}
}
