/*
 * Hands the strings from its list to the player text UI on Activate; Deactivate is empty, so the
 * call in Start changes nothing.
 */
using UnityEngine;

public class PlayerTextActivatable : MonoBehaviour, IActivatable
{
    [SerializeField]
    private PlayerTextUI _playerTextUi;
    [SerializeField]
    private StringsList _stringsList;

    private void Start()
    {
        Deactivate();
    }

    public void Activate()
    {
        Debug.Log("gg");
        _playerTextUi.Activate(_stringsList.GetStrings());
    }

    public void Deactivate()
    {
    }
}
