using FMODUnity;
using UnityEngine;

public class MirrorActivatable : MonoBehaviour, IActivatable {
    
    private Animator _animator;
    
    private void Awake() {
        _animator = GetComponent<Animator>();
    }

    public void Activate() {
        // Layer 0 at normalized time 0 restarts Broke from its first frame even if it already
        // played.
        _animator.Play("Base Layer.Broke", 0, 0);

        // 객체가 사용될 때 sfx가 울려야 된다는 생각이 들어 추가
        RuntimeManager.PlayOneShot("event:/sounds/mirror");
    }

    public void Deactivate() {
    }
}
