using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the game's sprite images by name. The art is missing, so an image is a blank texture of
/// the size it is registered with.
/// </summary>
public class SpriteImageMgr
{
	private static Dictionary<string, Texture2D> images = new Dictionary<string, Texture2D>();

	public static void AddImage( string imageName, int width, int height )
	{
		Texture2D tex = new Texture2D( width, height );
		tex.name = imageName;
		images[imageName] = tex;
	}

	public static Texture2D GetImage( string imageName )
	{
		return images[imageName];
	}
}
