/*
 * Takes a dictionary of named RandomMgr weighted lists.
 */
using UnityEngine;
using System.Collections.Generic;

public interface IMathClient {
    void SetWeightedListDict( Dictionary<string, RandomMgr.SWeightedList> d );
}
