/*
 * Contract for a bonus round: setup from line, bet and scatter counts, start, a done check with a
 * win flag, simulation, and queries for results.
 */
using UnityEngine;
using GameDataEditor;

public interface IBonus
{
    Camera GetCamera();
    void StartMusic();
    void StartFade(float time);
    void InitBonus(int numLines, int betPerLine, int numScatters);
    void StartBonus( long numHands );
    bool BonusDone(out bool win);
    long SimGame(long initialCredits, long numLines, long betPerLine, int numScatters, bool multFeature = false);
    long GetCreditsWon();
    int GetMultiplierWon();
}
