/*
 * ISounder whose only audible action is Dead, which plays a one-shot FMOD event; the movement and
 * attack hooks are silent.
 */
using UnityEngine;

public class MeleeSounder : MonoBehaviour, ISounder
{
    public void Dash()
    {
       
    }

    public void ExecuteAttack()
    {
        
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

    public void Dead()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/player_sh/monster_fall_in_earth");
    }    
}
