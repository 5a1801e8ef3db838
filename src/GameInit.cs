/*
 * Bootstrap object: loads saved data, persists across scenes, opens the "game" scene, and saves
 * when destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameInit : MonoBehaviour
{
    void Awake()
    {
        GameData.Load();
		DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
		SceneManager.LoadScene("game");
    }

    void OnDestroy()
    {
        GameData.Save();
    }
}
