/*
 * Starts a dialogue when a collider on one of playerLayer's layers enters this 2D trigger, only
 * once unless _oneTimeDialog is turned off.
 */
using Solrodex;
using UnityEngine;
using VContainer;

public class ZoneDialogTrigger : MonoBehaviour
{
    [SerializeField] bool _oneTimeDialog = true;
    public DialogueAsset dialogueAsset;
    [Inject]
    DialogController dialogController;

    public LayerMask playerLayer;

    bool is_activated = false;

    bool IsInLayerMask(GameObject obj, LayerMask layerMask)
    {
        // Tests the bit for the object's layer index: layer 8 is bit value 256, which must be set
        // in the mask.
        return (layerMask.value & (1 << obj.layer)) != 0;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("enter");
        if (_oneTimeDialog && is_activated)
        {
            return;
        }

        if (IsInLayerMask(collision.gameObject, playerLayer))
        {
            Debug.Log("start dialog");
            dialogController.EnterDialogMode(dialogueAsset);
            is_activated = true;
        }
    }
}
