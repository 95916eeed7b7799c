/*
 * Builds the level-select grid and handles moving to other scenes. Awake reads the highest
 * unlocked index from PlayerPrefs and lays out total buttons in rows of five. A click on each
 * unlocked button goes to LoadLevel, which stores the chosen index under "Level" before fading
 * into the Level scene. Start records the level count and fades the screen in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelsManager : MonoBehaviour
{
    public GameObject buttonPrefab;
    public GameObject root;
    public Image fade;
    
    public int total;
    private int open;

    public void Awake()
    {
        open = PlayerPrefs.GetInt("LevelOpen", 0);

        int row = -1;

        for (int i = 0; i < total; i++)
        {
            if (i % 5 == 0)
            {
                row += 1;
            }

            // Column within the row: for i = 7, row is 1 and x is 2.
            int x = i - (5 * row);

            GameObject btn = Instantiate(buttonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            btn.transform.parent = root.transform;

            // Columns sit 90 units apart from -180, so x values 0 to 4 span -180 to 180; each row
            // sits 90 lower, starting at -55.
            btn.GetComponent<RectTransform>().localPosition = new Vector3(-180 + 90 * x, -90 - (90 * row) + 35, 0);
            btn.GetComponent<RectTransform>().localScale = Vector3.one;

            string str = "-";

            // Indices up to the stored one are playable; the rest show a dash and get no click
            // handler.
            if (i <= open)
            {
                btn.transform.FindChild("Text").GetComponent<Text>().text = str = (i + 1).ToString();

                // Copying i gives each closure its own index rather than the shared loop variable.
                int index = i;

                btn.GetComponent<Button>().onClick.AddListener(
                    () => LoadLevel(index)
                );
            }

            else
            {
                btn.transform.FindChild("Text").GetComponent<Text>().text = str;
            }
        }

        // Integer division: 12 levels give 12 / 5 = 2, so the height is 2 * 90 + 35 = 215.
        root.GetComponent<RectTransform>().sizeDelta = new Vector2(0, (total / 5) * 90 + 35);
    }

	// Use this for initialization
	void Start ()
    {
        PlayerPrefs.SetInt("totalLevel", total);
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

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Stops the fade-in so it does not keep lowering alpha while the fade-out raises it.
            StopAllCoroutines();
            StartCoroutine(ChangeScene("Menu"));
        }
    }

    public void LoadLevel(int _level)
    {
        PlayerPrefs.SetInt("Level", _level);
        StartCoroutine(ChangeScene("Level"));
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
