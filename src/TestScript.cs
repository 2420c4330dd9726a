/*
 * Logs a message when the dialog skip or the player jump action fires, using its own input actions
 * instance.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class TestScript : MonoBehaviour
{
    private InputSystem_Actions action;

    private void Awake()
    {
        // The actions are created in Awake, which runs before the first OnEnable that needs them.
        this.action = new();
    }

    private void OnEnable()
    {
        this.action.Enable();
        this.action.Dialog.SkipReplic.performed += Skip;
        this.action.Player.Jump.performed += Jump;
    }

    private void Jump(InputAction.CallbackContext context)
    {
        Debug.Log("Jump");
    }

    private void Skip(InputAction.CallbackContext context)
    {
        Debug.Log( "skip" );
    }

    private void OnDisable()
    {
        // Handlers are removed before the map is disabled, which mirrors OnEnable, so repeated
        // enable cycles never add duplicate subscriptions.
        this.action.Dialog.SkipReplic.performed -= Skip;
        this.action.Player.Jump.performed -= Jump;
        this.action.Disable();
    }

    void Update()
    {
        
    }
}
