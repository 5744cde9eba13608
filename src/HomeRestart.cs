/*
 * Restarts play by reloading the currently active scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeRestart : MonoBehaviour
{
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
