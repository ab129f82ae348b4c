/*
 * Callback contract that is handed the CardMove for a picked card.
 */
using UnityEngine;

public interface ICardCallBack {
    void CardPicked( CardMove cm );
}
