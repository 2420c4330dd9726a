/*
 * Declares moving by direction, teleporting, pausing, and querying speed and readiness.
 */
using UnityEngine;

public interface IMover
{
    void Move(Vector2 direction);
    float GetSpeed();
    void Teleport(Vector2 position);
    void SetPause(bool isMovePause);
    bool isMoverReady();
}
