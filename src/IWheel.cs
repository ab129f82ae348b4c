/*
 * Takes wheel value tables and weighted lists for values and multipliers.
 */
using UnityEngine;

public interface IWheel {
    void SetMath( int[][] wheelValues, RandomMgr.SWeightedList[] wheelValWLists, RandomMgr.SWeightedList[] wheelMultWLists );
}
