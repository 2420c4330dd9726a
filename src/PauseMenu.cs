/*
 * Pause menu panel whose visibility holds the pause. OnEnable requests the GameMenuPause id and
 * OnDisable releases it, so ClosePauseMenu only has to deactivate the object. Awake hides both
 * sub-panels, Start shows the default group, and the settings methods swap the two groups.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using VContainer;

public class PauseMenu : MonoBehaviour
{
    [Inject]
    private Pause pause;
    [Inject]
    private SceneService sceneService;
    [SerializeField] private GameObject DefualtObjects;

    [SerializeField] private GameObject Settins;
    
    private Action _switchPauseMenuActon;

    private void OnEnable()
    {
        pause.RequestPause(PauseId.GameMenuPause);
    }

    public void Init(Action switchPauseMenuActon)
    {
        _switchPauseMenuActon = switchPauseMenuActon;
    }
    
    public void ClosePauseMenu()
    {
        gameObject.SetActive(false);
    }

    public void LoadMainMenu()
    {
        sceneService.LoadMainMenu();
        Destroy(gameObject);
    }

    private void OnDisable()
    {
        pause.Unpause(PauseId.GameMenuPause);
    }

    private void Awake()
    {
        DefualtObjects.SetActive(false);
        Settins.SetActive(false);
    }

    /// <summary>
    /// Start runs only on the first activation, so later openings keep whichever group was showing
    /// when the menu was closed.
    /// </summary>
    private void Start()
    {
        DefualtObjects.SetActive(true);
    }

    public void OpenSettins()
    {
        DefualtObjects.SetActive(false);
        Settins.SetActive(true);
    }

    public void CloseSettins()
    {
        DefualtObjects.SetActive(true);
        Settins.SetActive(false);
    }
}
