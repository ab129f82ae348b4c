/*
 * Holds the settings for one symbol animation: a main and a blend animation name, two speeds, two
 * wrap modes and a keep-cycling flag. Everything is fixed in the constructor and read back through
 * get-only properties, so changing a setting means building a new instance.
 */
using UnityEngine;

public class SymbolAnimationSetting
{
    // Animation and blend animation names
    private string animName;
    private string blendAnimName;

    // Animation speed
    private float animSpeed;
    private float animSpeed2;

    // Animation wrap modes
    private WrapMode animWrapMode1;
    private WrapMode animWrapMode2;

    private bool animKeepCycling;

    /// <summary>
    /// Arguments are stored exactly as given. No name, speed or wrap mode is checked, so null names
    /// and zero or negative speeds pass through unchanged.
    /// </summary>
    public SymbolAnimationSetting(string animName, string blendAnimName,
                                  float speed, float speed2,
                                  WrapMode wrapMode1, WrapMode wrapMode2,
                                  bool keepCycling)
    {
        this.animName = animName;
        this.blendAnimName = blendAnimName;
        this.animSpeed = speed;
        this.animSpeed2 = speed2;
        this.animWrapMode1 = wrapMode1;
        this.animWrapMode2 = wrapMode2;
        this.animKeepCycling = keepCycling;
    }

    public string AnimName { get { return animName; } }
    public string BlendAnimName { get { return blendAnimName; } }
    public float AnimSpeed { get { return animSpeed; } }
    public float AnimSpeed2 { get { return animSpeed2; } }
    public WrapMode AnimWrapMode1 { get { return animWrapMode1; } }
    public WrapMode AnimWrapMode2 { get { return animWrapMode2; } }
    public bool AnimKeepCycling { get { return animKeepCycling; } }
}
