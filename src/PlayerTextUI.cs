/*
 * Shows a short line of text above the player. Activate picks one random string from the given
 * list, shows this object and starts a coroutine that hides it after the display duration.
 * Meanwhile Update keeps the object at the player's position plus an offset. The player is found
 * by searching the scene, once in Start and again in Activate if it was not found yet and the
 * retry is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerTextUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _textMeshPro;
    [SerializeField] private float _displayDuration = 2f;
    [SerializeField] private Vector3 _offset = new Vector3(0, 2, 0);
    [SerializeField] private bool _findPlayerOnActivate = true;

    private Transform _playerTransform;
    private Canvas _canvas;
    private Coroutine _displayCoroutine;
    private bool _isPlayerFound = false;

    private void Start()
    {
        TryFindPlayer();

        _canvas = GetComponentInParent<Canvas>();
        if (_canvas != null && _canvas.renderMode != RenderMode.WorldSpace)
        {
            Debug.LogWarning("Canvas is not in World Space mode. The panel might not follow the player correctly.");
        }

        // Start hides the object right after setup, so it stays hidden until Activate is called.
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (_isPlayerFound && _playerTransform != null)
        {
            transform.position = _playerTransform.position + _offset;
        }
    }

    public void Activate(List<string> texts)
    {
        Debug.Log("hhhh");
        if (!_isPlayerFound && _findPlayerOnActivate)
        {
            TryFindPlayer();
        }

        if (!_isPlayerFound || _playerTransform == null)
        {
            Debug.LogWarning("Player not found! Cannot activate PlayerTextUI.");
            return;
        }

        // Stopping a running timer gives the new text its full duration instead of letting the
        // earlier timer hide it too soon.
        if (_displayCoroutine != null)
        {
            StopCoroutine(_displayCoroutine);
            _displayCoroutine = null;
        }

        string selectedText = GetRandomText(texts);
        if (_textMeshPro != null)
        {
            _textMeshPro.text = selectedText;
        }
        else
        {
            Debug.LogError("TextMeshPro component is not assigned!");
            return;
        }

        // The object has to be active before StartCoroutine, because a coroutine cannot start on
        // an inactive GameObject.
        gameObject.SetActive(true);
        _displayCoroutine = StartCoroutine(DisplayAndHide());
    }

    private bool TryFindPlayer()
    {
        // FindAnyObjectByType returns any one Player in the scene, so when there are several
        // players it is not specified which one is followed.
        Player player = FindAnyObjectByType<Player>();
        GameObject playerObject = null;

        if (player != null)
        {
            playerObject = player.gameObject;
        }

        if (playerObject != null)
        {
            _playerTransform = playerObject.transform;
            _isPlayerFound = true;
            return true;
        }

        _isPlayerFound = false;
        _playerTransform = null;
        return false;
    }

    private string GetRandomText(List<string> texts)
    {
        if (texts == null || texts.Count == 0)
        {
            Debug.LogWarning("Texts list is empty or null!");
            return "Default text";
        }

        // Random.Range with int arguments excludes the upper bound, so for three texts the index
        // is 0, 1 or 2.
        int randomIndex = Random.Range(0, texts.Count);
        return texts[randomIndex];
    }

    private IEnumerator DisplayAndHide()
    {
        // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the text stays visible.
        yield return new WaitForSeconds(_displayDuration);
        gameObject.SetActive(false);
        _displayCoroutine = null;
    }

    public void HideImmediately()
    {
        if (_displayCoroutine != null)
        {
            StopCoroutine(_displayCoroutine);
            _displayCoroutine = null;
        }
        gameObject.SetActive(false);
    }

    public void SetDisplayDuration(float duration)
    {
        // Durations below 0.1 are raised to 0.1, so passing 0 gives 0.1 seconds.
        _displayDuration = Mathf.Max(0.1f, duration);
    }

    public bool ForceFindPlayer()
    {
        return TryFindPlayer();
    }

    public bool IsPlayerFound()
    {
        return _isPlayerFound;
    }
}
