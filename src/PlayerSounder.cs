/*
 * ISounder for the player that maps each action to its own FMOD one-shot event, including a death
 * sound.
 */
using UnityEngine;

public class PlayerSounder : MonoBehaviour, ISounder
{
    public void ExecuteAttack()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player/player_knife_throw");
    }

    public void Dash()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player/player_dash");
    }

    public void JumpUp()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player/player_jump_up");
    }

    public void JumpDown()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player/player_jump_down");
    }

    public void FootStep()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player/player_footstep_concrete");
    }

    public void Dead()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_dead");
    }
}
