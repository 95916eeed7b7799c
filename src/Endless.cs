/*
 * Each frame it checks for Escape and, if pressed, loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Endless : MonoBehaviour {

	public GameObject[] tiles;
	private int sizeX;
	private int sizeY;

	private Tile[,] grid;

	void Awake()
	{
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene("Menu");
		}


	}
	

}
