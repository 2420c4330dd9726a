using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for plain classes, which cannot start them themselves.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
    public Coroutine Run(IEnumerator routine)
    {
        return StartCoroutine(routine);
    }

    public void Stop(Coroutine coroutine)
    {
        StopCoroutine(coroutine);
    }
}
