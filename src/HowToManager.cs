/*
 * Runs a scrolling help screen: it resets the scroll to the top and fades a full-screen image out
 * on start, and on Escape or Back it fades the image in and loads the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HowToManager : MonoBehaviour
{
    public ScrollRect scrollRect;
    public Image fade;

    void Start ()
    {
        scrollRect.verticalNormalizedPosition = 1;
        StartCoroutine("StartIE");
    }

    IEnumerator StartIE()
    {
        while (fade.color.a > 0f)
        {
            yield return new WaitForEndOfFrame();
            // Alpha drops about 4 per second, so full opacity clears in roughly a quarter second;
            // it is not clamped and may end slightly below zero.
            fade.color -= new Color(0, 0, 0, 1) * Time.deltaTime * 4f;
        }

        fade.gameObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(ChangeScene("Menu"));
        }
    }

    public void Back()
    {
        StartCoroutine(ChangeScene("Menu"));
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
