/*
 * Contract for one spinning reel. It can spin randomly or to a given stop with a delay and
 * duration, stop early by skill, and report or set stop positions. It can also swap, attach,
 * animate or pop the symbols shown at reel indices. Callers supply sprite names, weights and
 * animation settings.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IReelGameObject
{
    void Spin();
    // this spin method receives specific stop and delay parameters without randomizing
    void Spin( int stop, float delay, float duration, bool keepSpinning );
    /// <summary>
    /// Adds a second duration and a velocity to the stop, delay, duration and keep-spinning
    /// overload.
    /// </summary>
    void Spin( int stop, float delay, float duration, float secondDuration, float velocity, bool keepSpinning );
    bool KeepSpinning { get; set;  }
    void SpinToStop( int stop );
    void SkillStop();
    bool DoneSpinning();
    // in the DemoFramework we need to change out a symbol
    void ReplaceSymbolAtIndex( int idx, string spriteName );
    // attaches symbols to game objects at a reel index
    void AttachSymbolAtIndex( int idx, string spriteName );
    Transform GetTransformAtIndex( int idx );
    void RemoveSymbolAtIndex( int idx );
    void AddSymbolAtIndex( int idx, string spriteName );
    void DonePresentingResults();
    void SetStop( int stopIndex );
    void InitReel();
    int GetStop();
    int GetNumberOfStops();
    /// <summary>
    /// Read-only, unlike the stop set through SetStop or SpinToStop.
    /// </summary>
    int Stop { get; }
    int SymbolsVisible { get; set; }
    int GetNormalizedStop();
    SpriteGameObject GetGameObjectAtIndex( int idx, string tagName = "" );
    void SetSymbolAnimations( Dictionary<string, SymbolAnimationSetting> symbolAnimNameDict );
    void SetSymbolParticleTrails( Dictionary<string, ParticleSystem> symbolParticleDict, 
        Dictionary<string, ParticleSystem> symbolParticleStopDict );
    void PlaySymbolAnimation( int idx, string tagName = "" );
    void ResetSymbolAnimation( int idx, bool stopAllAnims, bool deleteSwappedSyms = false );
    void ReplaceSymbolPop( string name );
    int GetStopAtIndex( int idx );
    string[] SpriteArray { get; set; }
    List<int[]> SpriteWeightArray { get; set; }
    int ReelStripLengthCheat { get; set; }
    void SetSymbolPop( string symName );
    /// <summary>
    /// WillPop is read-only, so a pop is set through SetSymbolPop and cleared through
    /// ClearSymbolPop.
    /// </summary>
    bool WillPop { get; }
    void ClearSymbolPop();
    bool ReadyToSpin();
    bool ReadyToSkillStop();
    void GotoStop(int stop);
}
