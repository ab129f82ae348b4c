/*
 * Poker hand categories numbered from strongest at zero down to no match.
 */
using UnityEngine;

public enum ECardHand : int
{
	eHand_FiveOfKind = 0,
	eHand_RoyalFlush,
	eHand_StraightFlush,
	eHand_FourOfKind,
	eHand_FullHouse,
	eHand_Flush,
	eHand_Straight,
	eHand_ThreeOfKind,
	eHand_TwoPair,
	eHand_Pair,
	eHand_NoMatch
}
