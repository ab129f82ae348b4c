/*
 * Reel symbol identifiers numbered from zero, grouped as low, medium, high, bonus, user and wild
 * kinds.
 */
using UnityEngine;

public enum ESymbols : int
{
	eSymL1 = 0,
	eSymL2,
	eSymL3,
	eSymM1,
	eSymM2,
	eSymM3,
	eSymM4,
	eSymH1,
	eSymH2,
	eSymH3,
	eSymH4,
	eSymH5,
	eSymBonusStart,
	/// <summary>
	/// Shares value 12 with eSymBonusStart, so eSymBonusEnd is 17.
	/// </summary>
	eSymBonus1 = eSymBonusStart,
	eSymBonus2,
	eSymBonus3,
	eSymBonus4,
	eSymBonus5,
	eSymBonusEnd,
	eSymUser1,
	eSymUser2,
	eSymUser3,
	eSymUser4,
	eSymUser5,
	eSymUser6,
	eSymUser7,
	eSymUser8,
	eSymUser9,
	eSymWild,
	eSymWild2,
	eSymWild3,
	eSymWildSpecial,
	eSymProgressive,
	eMatchAny,
	eInvalid
}
