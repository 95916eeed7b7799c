/*
 * Shows the opening screen: Start stores a version string in PlayerPrefs, then after 1.5 seconds
 * fades a CanvasGroup to opaque at about 5 alpha per second and, 0.2 seconds later, loads the Menu
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoManager : MonoBehaviour 
{
    public CanvasGroup fade;

	// Use this for initialization
	void Start ()
    {
        PlayerPrefs.SetString("Version", "1.0.3");
        StartCoroutine("StartIE");
	}
	
    IEnumerator StartIE ()
    {
        yield return new WaitForSeconds(1.5f);

        while (fade.alpha < 1)
        {
            yield return new WaitForEndOfFrame();
            fade.alpha += Time.deltaTime * 5f;
        }

        yield return new WaitForSeconds(0.2f);

        SceneManager.LoadScene("Menu");
    }
}
