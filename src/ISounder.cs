/*
 * Declares sound hooks for attack, dash, death, jump up and down, and footsteps.
 */
using UnityEngine;

public interface ISounder
{
    void ExecuteAttack();

    void Dash();

    void Dead();

    void JumpUp();

    void JumpDown();

    void FootStep();
}
