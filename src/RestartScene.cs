/*
 * Forwards a restart request to the game manager's RunProgram.
 */
using UnityEngine;

public class RestartScene : MonoBehaviour
{
    public GameManager gameManager;

    public void Restart()
    {
        gameManager.RunProgram();
    }
}
