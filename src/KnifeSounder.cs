/*
 * Plays a knife sound as an FMOD one-shot when Return is called.
 */
using UnityEngine;

public class KnifeSounder : MonoBehaviour
{
    public void Return()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/sounds/knife_otskok");
    }
}
