/*
 * Contract for an animated sprite: origin flags, GameObject, position, size, frame and frame
 * count, visibility and a delta-time update.
 */
using UnityEngine;

public interface SpriteImageI
{
    SpriteGameObject.ESpriteImageOriginFlags Flags { get; set;  }
    GameObject GameObject
    {
        get;
    }
    GameObject theGameObject
    {
        get;
    }
    Vector3 Position { get; set; }
    int Height { get; }
    int Width { get; }
    int Frame { get; }
    int FrameCount { get; }
    bool Visible { get; set; }
    void Update(float delta);
}
