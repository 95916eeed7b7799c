/*
 * Keeps one music player across scene loads: a duplicate tagged Music destroys itself, so only the
 * first one plays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Music : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        GameObject[] objs = GameObject.FindGameObjectsWithTag("Music");

        if (objs.Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        GetComponent<AudioSource>().Play();
    }
}
