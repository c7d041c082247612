/*
 * Startup step: loads build index 2 once Learn_buy is above zero, otherwise index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NullScene : MonoBehaviour
{
    void Awake()
    {

        if (PlayerPrefs.GetInt("Learn_buy") > 0)
        {
            SceneManager.LoadSceneAsync(2);
        }
        else
        {
            SceneManager.LoadSceneAsync(1);
        }
    }

}
