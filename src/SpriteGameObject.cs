/*
 * Builds a textured quad for a named image and serves it through SpriteImageI as a one-frame
 * sprite. CreateSpriteGameObject takes the texture from SpriteImageMgr, copies its pixel size into
 * width and height, then sets Flags, whose setter rebuilds the quad's four vertices from that size
 * and origin.
 */
using UnityEngine;

/// <summary>
/// A 2-D sprite: a quad of the image's pixel size (1 unit a pixel) drawn with the image from
/// SpriteImageMgr; Flags puts the origin at the centre or the upper-left corner.
/// </summary>
public class SpriteGameObject : MonoBehaviour, SpriteImageI
{
	public enum ESpriteImageOriginFlags
	{
		ESIOF_Center,
		ESIOF_UpperLeft
	}

	public int			width;
	public int			height;
	public string		imageName;
	private ESpriteImageOriginFlags flags;

	public static SpriteGameObject CreateSpriteGameObject( string imageName, bool unknownFlag )
	{
		return CreateSpriteGameObject( imageName, Vector3.zero, unknownFlag );
	}

	public static SpriteGameObject CreateSpriteGameObject( string imageName, Vector3 position, bool unknownFlag )
	{
		Texture2D image = SpriteImageMgr.GetImage( imageName );
		GameObject go = new GameObject( imageName );
		go.transform.position = position;
		go.AddComponent<MeshFilter>();
		// A material per sprite, so setting mainTexture below changes only this sprite.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material( Shader.Find( "Unlit/Transparent" ) );
		go.GetComponent<Renderer>().sharedMaterial.mainTexture = image;
		SpriteGameObject sgo = go.AddComponent<SpriteGameObject>();
		sgo.imageName = imageName;
		sgo.width = image.width;
		sgo.height = image.height;
		// After width and height, because the setter builds the vertices from them.
		sgo.Flags = ESpriteImageOriginFlags.ESIOF_Center;
		return sgo;
	}

	public static void DestroyGameObject( SpriteGameObject sgo )
	{
		Destroy( sgo.gameObject );
	}

	/// <summary>
	/// Only the renderer is switched; the object and its scripts keep running.
	/// </summary>
	public bool Visible
	{
		get { return GetComponent<Renderer>().enabled; }
		set { GetComponent<Renderer>().enabled = value; }
	}

	public ESpriteImageOriginFlags Flags
	{
		get { return flags; }
		set
		{
			flags = value;
			// Centre puts the origin mid-quad with y growing upward: a 64 by 32 image spans (-32,
			// 16) to (32, -16), while UpperLeft spans (0, 0) to (64, -32), below and to the right
			// of the position.
			float left = ( flags == ESpriteImageOriginFlags.ESIOF_Center ) ? -width / 2.0f : 0;
			float top = ( flags == ESpriteImageOriginFlags.ESIOF_Center ) ? height / 2.0f : 0;
			GetComponent<MeshFilter>().mesh.vertices = new Vector3[]
			{
				new Vector3( left, top, 0 ),
				new Vector3( left + width, top, 0 ),
				new Vector3( left, top - height, 0 ),
				new Vector3( left + width, top - height, 0 )
			};
		}
	}

	GameObject SpriteImageI.GameObject
	{
		get { return gameObject; }
	}

	GameObject SpriteImageI.theGameObject
	{
		get { return gameObject; }
	}

	Vector3 SpriteImageI.Position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	int SpriteImageI.Height
	{
		get { return height; }
	}

	int SpriteImageI.Width
	{
		get { return width; }
	}

	// A blank image has a single frame.
	int SpriteImageI.Frame
	{
		get { return 0; }
	}

	int SpriteImageI.FrameCount
	{
		get { return 1; }
	}

	void SpriteImageI.Update( float delta )
	{
	}
}
