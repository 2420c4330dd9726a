/*
 * Any hit plays the Animator's Dead state, ignoring the damage data.
 */
using UnityEngine;

public class FogDamageable : MonoBehaviour, IDamageable
{
    [SerializeField] private float _restartTime = 0.3f;

    private Animator _animator;

    private void Awake() =>
        _animator = GetComponent<Animator>();

    public void TakeHit(DamageData damageData)
    {
        // 0.3 gives speed about 3.33, so one clip second lasts 0.3 seconds.
        _animator.speed = 1 / _restartTime;
        _animator.Play("Base Layer.Dead");
    }
}
