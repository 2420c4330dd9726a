using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Speech lines for one trigger. The list itself is returned, not a copy.
/// </summary>
public class StringsList : MonoBehaviour
{
    [SerializeField] private List<string> _strings; //укажи нужные строки для тригерра

    public List<string> GetStrings()
    {
        return _strings;
    }
}
