/*
 * Callback contract handed the SgoMove whose movement has started.
 */
using UnityEngine;

public interface IMoveStartedCallBack {
    void MoveStarted( SgoMove cm );
}
