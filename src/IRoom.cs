/*
 * Declares restarting and activating a room and getting its two player placement transforms.
 */
using UnityEngine;

public interface IRoom
{
    void Restart();

    void Activate();

    Transform GetRestartDarkPlayerTransform();

    Transform GetSpawnPlayerTransform();
}
