/*
 * Holds parameterless public methods that quit the application or load a fixed scene. MethodTag
 * finds them by exact name at run time, so renaming one changes the name a dialog must use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogMethods
{
    public void ExitForGame()
    {
        Debug.Log("Выход из игры");
        Application.Quit();
    }

    public void LoadMainScene()
    {
        LoadSceneByName("CrimeScene");
    }
    
    public void LoadCreditsScene()
    {
        LoadSceneByName("credits");
    }
    public void LoadFinalScene()
    {
        LoadSceneByName("FinalScene");
    }

    // Метод для загрузки сцены по имени
    public void LoadSceneByName(string sceneName)
    {
        Scene targetScene = SceneManager.GetSceneByName(sceneName);

        SceneManager.LoadScene(sceneName);
    }
}
