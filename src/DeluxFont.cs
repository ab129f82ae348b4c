/*
 * Draws text with a black drop shadow. Awake adds a second TextMesh as a child of textMesh, offset
 * by shadowOffset, and copies the font, alignment, anchor, size and style across; the text
 * property then writes each new string to both meshes.
 */
using UnityEngine;

public class DeluxFont : MonoBehaviour
{
	public TextMesh textMesh;
	private GameObject shadowMeshGO;
	private TextMesh shadowMesh;
	public Vector3 shadowOffset = Vector3.one;
	private string textString = string.Empty;

	public string text {
		get {
			return textString;
		}
		// Setting text needs Awake to have run first, because shadowMesh is created there.
		set {
			textString = value;
			textMesh.text = textString;
			shadowMesh.text = textString;
		}
	}

	void Awake ()
	{
		var meshRenderer = textMesh.GetComponent <MeshRenderer> ();
		shadowMeshGO = new GameObject ("shadow:" + gameObject.name);
		shadowMesh = shadowMeshGO.AddComponent <TextMesh> ();
		var shadowMeshRenderer = shadowMeshGO.GetComponent <MeshRenderer> ();
		shadowMeshGO.transform.parent = textMesh.transform;
		shadowMeshGO.transform.localPosition = shadowOffset;
		shadowMeshRenderer.material = meshRenderer.material;
		shadowMeshRenderer.material.SetColor ("_Color", Color.black);
		shadowMesh.font = textMesh.font;
		shadowMesh.alignment = textMesh.alignment;
		shadowMesh.anchor = textMesh.anchor;
		shadowMesh.characterSize = textMesh.characterSize;
		shadowMesh.fontSize = textMesh.fontSize;
		shadowMesh.fontStyle = textMesh.fontStyle;

		textMesh.text = textString;
		shadowMesh.text = textString;
	}
}
