/*
 * Drives the main menu. Awake hides the default and settings groups, Start shows the defaults and
 * starts menu music, and the settings methods swap the two groups. Both load methods open the
 * configured scene through SceneService and then destroy this menu object.
 */
using UnityEngine;
using UnityEngine.UI;
using VContainer;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject DefualtObjects;

    [SerializeField] private GameObject Settins;

    [SerializeField]
    private string sceneName = "Integration";

    [Inject]
    private SceneService sceneService;
    [Inject]
    private MusicController _musicController;
    public void LoadGame()
    {

        sceneService.LoadSceneByName(sceneName);
        Destroy(gameObject);
    }

    public void LoadNewGame()
    {
        // Starting a new game resets these stored meeting flags to zero, and Save writes them out
        // before the scene load begins.
        PlayerPrefs.SetInt("meet_Saladin1", 0);

        PlayerPrefs.SetInt("meet_Saladin2", 0);

        PlayerPrefs.SetInt("meet_caffa1", 0);

        PlayerPrefs.SetInt("meet_caffa2", 0);

        PlayerPrefs.SetInt("meet_elma1", 0);

        PlayerPrefs.SetInt("meet_elma2", 0);

        PlayerPrefs.SetInt("meet_elma3", 0);

        PlayerPrefs.Save();
        sceneService.LoadSceneByName(sceneName);
        Destroy(gameObject);
    }

    private void Awake()
    {
        DefualtObjects.SetActive(false);
        Settins.SetActive(false);
    }

    private void Start()
    {
        DefualtObjects.SetActive(true);

        _musicController.PlayMainMenuMusic();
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
