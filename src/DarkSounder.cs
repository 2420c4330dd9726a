/*
 * ISounder for the shadow character that plays a one-shot FMOD event from the shadow sound folder
 * for each action; Dead plays nothing.
 */
using UnityEngine;

public class DarkSounder : MonoBehaviour, ISounder
{
    public void ExecuteAttack()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/player_sh_knife_throw");
    }

    public void Dash()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/player_sh_dash");
    }

    public void JumpUp()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/player_sh_jump_up");
    }

    public void JumpDown()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/player_sh_jump_down");
    }

    public void FootStep()
    {
        // Footsteps always use the concrete event, whatever the surface.
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/player_sh_footstep_concrete");
    }

    public void Dead()
    {
        
    }
}
