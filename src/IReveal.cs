using UnityEngine;

public interface IReveal
{
    void Show();
    void Hide();
    void Perform(); // transition from 0 to 1
    void Reset();
}
