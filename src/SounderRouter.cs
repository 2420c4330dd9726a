/*
 * Forwards Step calls to the object's ISounder footstep sound, and does nothing when there is no
 * ISounder.
 */
using UnityEngine;

public class SounderRouter : MonoBehaviour
{
    private ISounder _sounder;

    private void Awake()
    {
        _sounder = GetComponent<ISounder>();
    }

    public void Step()
    {
        if (_sounder != null)
        {
            _sounder.FootStep();
        }
    }
}
