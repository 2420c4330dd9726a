/*
 * ISounder that only makes sound for attacking and dying, each as an FMOD one-shot; dashing,
 * stepping and jumping are silent.
 */
using UnityEngine;

public class RangeSounder : MonoBehaviour, ISounder
{
    public void Dash()
    {
    }

    public void Dead()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/shadow_burst");
    }

    public void ExecuteAttack()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/shadow_shot");
    }

    public void FootStep()
    {
    }

    public void JumpDown()
    {
    }

    public void JumpUp()
    {
    }
}
