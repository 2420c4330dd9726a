/*
 * Shows a TextMeshPro label on Activate and hides it on Start and Deactivate.
 */
using TMPro;
using UnityEngine;

public class TextActivatable : MonoBehaviour, IActivatable
{
    [SerializeField]
    private TextMeshProUGUI _textMeshPro;
    [SerializeField]
    private string _text;

    private void Start()
    {
        Deactivate();
    }

    public void Activate()
    {
        // An empty _text leaves whatever text the label already holds.
        if (_text.Length > 0)
        {
            _textMeshPro.text = _text;
        }
        _textMeshPro.enabled = true;
    }

    public void Deactivate()
    {
        _textMeshPro.enabled = false;
    }
}
