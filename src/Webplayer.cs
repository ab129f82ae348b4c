/*
 * Holds a reference to the base game, text meshes for a session ID and output text, base URL
 * constants and a stack of per-spin credit records. SSpinStat groups the credit counts of one
 * spin, and its Clear sets all six counts to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Webplayer : MonoBehaviour
{
	const         string        cBaseURL="http://www.gamehost.example";
	const         string        cLocalBaseURL="http://localhost:8888";

    public ReelControlFSM   baseGame;

	string  kVal;
    public TextMesh sessionID;
    public TextMesh wwwOutput;

    RandomMgr   rng;
	float		timeOut = 1.0f;
    string      sessID = string.Empty;
    string      baseURL = string.Empty;

    /// <summary>
    /// A stack, so records come back last pushed first.
    /// </summary>
    Stack<SSpinStat> creditStack = new Stack<SSpinStat>();
    public struct	SSpinStat
    {
        public int curCredits;
        public int creditsPlayed;
        public int creditsWon;
        public int gamePlayed;
        public int amountWon;
        public int amountWonCash;
        public void  Clear()
        {
            curCredits = 0;
            creditsPlayed = 0;
            gamePlayed = 0;
            amountWon = 0;
            amountWonCash = 0;
            creditsWon = 0;
        }

    }
}
