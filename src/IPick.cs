using UnityEngine;
using System.Collections.Generic;

public interface IPick {
    /// <summary>
    /// rowValues holds one array of weighted lists per row; rowPoops holds one weighted list each.
    /// </summary>
    void SetMath( RandomMgr.SWeightedList[][] rowValues, RandomMgr.SWeightedList[] rowPoops, Dictionary<string, RandomMgr.SWeightedList> weightedDictList );
    // whether this game determines when bonus is completed or data driven
    bool BonusCompleted();
    void SetAutoplay( bool auto );
}
