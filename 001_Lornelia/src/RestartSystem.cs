/*
 * Debug keys polled each Update through the pre-callback. The restart key reloads the current
 * scene, and the other two force the game to end with a cat or human win.
 */
using System.Collections.Generic;
using UnityEngine;
using Lornelia;
using UnityEngine.SceneManagement;

public class RestartSystem : IGameSystem
{
    public bool IsInitialized => true;

    [SerializeField] private KeyCode restartKey = KeyCode.R;
    [SerializeField] private KeyCode catVictoryKey = KeyCode.C;
    [SerializeField] private KeyCode humanVictoryKey = KeyCode.H;

    public void Initialize()
    {
        UnityPreCallback.Add(EUnityCallback.Update, OnUpdate);
    }

    public void Dispose()
    {
        UnityPreCallback.Remove(EUnityCallback.Update, OnUpdate);
    }

    private bool OnUpdate()
    {
        if (Input.GetKeyDown(restartKey))
        {
            DoRestart();
        }

        if (Input.GetKeyDown(catVictoryKey))
        {
            // EndGame ignores this unless a game is currently Playing.
            Game.GetSystem<PlayerGameSystem>().EndGame(true);
        }

        if (Input.GetKeyDown(humanVictoryKey))
        {
            Game.GetSystem<PlayerGameSystem>().EndGame(false);
        }
        return true;
    }

    public void DoRestart()
    {
        // Reloads the active scene by its build index, rebuilding every object in it.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

}
