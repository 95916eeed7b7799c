/*
 * Drives the main menu: it fades the cover image out on start, sends each menu button through a
 * fade-in followed by a scene load, and treats Escape as a two-press quit. Buttons that start a
 * mode first write PlayerPrefs values, such as a 60-second Time budget, zero completed levels, and
 * a Level index of -2 for the timed run or -1 for endless.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public Image fade;
    public CanvasGroup exit;

    public bool escapePress = false;

    // Use this for initialization
	void Start ()
    {
        StartCoroutine("StartIE");
    }

    IEnumerator StartIE()
    {
        while (fade.color.a > 0f)
        {
            yield return new WaitForEndOfFrame();
            fade.color -= new Color(0, 0, 0, 1) * Time.deltaTime * 4f;
        }

        fade.gameObject.SetActive(false);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A second Escape while the exit prompt cycle is still running quits; otherwise the
            // press starts that cycle.
            if (escapePress == true)
            {
                Application.Quit();
            }

            else
            {
                escapePress = true;
                StartCoroutine("ExitWait");
            }
        }
    }

    /// <summary>
    /// Fades the exit prompt in at 2 alpha per second, holds it for 3 seconds and fades it out
    /// before clearing escapePress, so the quit window lasts about 4 seconds.
    /// </summary>
    IEnumerator ExitWait()
    {
        while (exit.alpha < 1f)
        {
            yield return new WaitForEndOfFrame();
            exit.alpha += Time.deltaTime * 2f;
        }

        yield return new WaitForSeconds(3f);

        while (exit.alpha > 0f)
        {
            yield return new WaitForEndOfFrame();
            exit.alpha -= Time.deltaTime * 2f;
        }

        escapePress = false;
    }

    public void Levels()
    {
        StartCoroutine(ChangeScene("Levels"));
    }

    public void TimeRun()
    {
        PlayerPrefs.SetFloat("Time", 60f);
        PlayerPrefs.SetInt("TimeLevels", 0);
        PlayerPrefs.SetInt("Level", -2);

        StartCoroutine(ChangeScene("Time"));
    }

    public void Endless()
    {
        PlayerPrefs.SetInt("Level", -1);
        StartCoroutine(ChangeScene("Endless"));
    }

    public void Donate()
    {
        StartCoroutine(ChangeScene("Donate"));
    }

    public void HowTo()
    {
        StartCoroutine(ChangeScene("HowTo"));
    }

    IEnumerator ChangeScene(string _scene)
    {
        fade.gameObject.SetActive(true);
        while (fade.color.a < 1f)
        {
            yield return new WaitForEndOfFrame();
            fade.color += new Color(0, 0, 0, 1) * Time.deltaTime * 5f;
        }

        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(_scene);
    }
}
