/*
 * Shows the result of a timed run: Awake reads the completed level count and the best from
 * PlayerPrefs, fills the two texts, and saves a new best when it is beaten. Start fades a
 * CanvasGroup out. Back returns to Menu, while Again resets the 60-second time, the level count
 * and Level -2 before loading the Time scene, each after a fade-in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TimeEnd : MonoBehaviour 
{
    public CanvasGroup fadeUI;
    public Text completed;
    public Text best;
    public int levels;
    public int levelsBest;

    void Awake()
    {
        levels = PlayerPrefs.GetInt("TimeLevels", 0);
        levelsBest = PlayerPrefs.GetInt("TimeLevelsBest", 0);
        completed.text = "You completed " + levels + " levels";

        // The test is strictly greater, so tying the best, for example 5 against 5, shows the old
        // best rather than New best.
        if (levels > levelsBest)
        {
            PlayerPrefs.SetInt("TimeLevelsBest", levels);
            best.text = "New best";
        }
        else
        {
            best.text = "You best run was " + levelsBest + " levels";
        }

    }

    // Use this for initialization
    void Start ()
	{
        StartCoroutine("StartIE");
	}

    IEnumerator StartIE()
    {
        while (fadeUI.alpha > 0)
        {
            yield return new WaitForEndOfFrame();
            fadeUI.alpha -= Time.deltaTime * 2f;
        }

        fadeUI.gameObject.SetActive(false);
    }

    public void Back ()
    {
        StartCoroutine(ChangeLevel("Menu"));
    }

    public void Again()
    {
        PlayerPrefs.SetFloat("Time", 60f);
        PlayerPrefs.SetInt("TimeLevels", 0);
        PlayerPrefs.SetInt("Level", -2);
        StartCoroutine(ChangeLevel("Time"));
    }

    IEnumerator ChangeLevel (string _level)
    {
        fadeUI.gameObject.SetActive(true);
        while (fadeUI.alpha < 1f)
        {
            yield return new WaitForEndOfFrame();
            fadeUI.alpha += Time.deltaTime * 5f;
        }

        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(_level);
    }

}
