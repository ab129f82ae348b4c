/*
 * Card ranks from two up to ace in ascending order, plus a joker.
 */
using UnityEngine;

public enum ECardRank : int
{
	eCard_2 = 0,
	eCard_3,
	eCard_4,
	eCard_5,
	eCard_6,
	eCard_7,
	eCard_8,
	eCard_9,
	eCard_10,
	eCard_J,
	eCard_Q,
	eCard_K,
	eCard_A,
	eCard_Joker
}
