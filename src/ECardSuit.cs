/*
 * The four standard suits numbered from zero, plus a special suit.
 */
using UnityEngine;

public enum ECardSuit : int
{
	eSuit_Clubs = 0,
	eSuit_Diamonds,
	eSuit_Hearts,
	eSuit_Spades,
	eSuit_Special
}
