/*
 * Enabling this panel nearly freezes game time; Resume restores time and hides it, while Quit
 * restores time and physics step before calling LooseTheGame.
 */
using UnityEngine;

public class GameplayMenu_Engine : MonoBehaviour
{
    [SerializeField]
    private GamePlay_Manager gpmanager;


    private void OnEnable()
    {
        Time.timeScale = 0.0001f;
    }

    public void Resume()
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void Quit()
    {
        Time.timeScale = 1;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;

        gpmanager.LooseTheGame();

        gameObject.SetActive(false);
    }
}
