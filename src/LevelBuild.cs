/*
 * Drives the level editor: it builds a centred grid of tiles from the size fields, tracks each
 * tile's solved and current rotation, and reads or writes levels as text. BuildGrid must run
 * before the other grid methods, because they all walk the array it creates; LoadLevel calls it
 * itself. A level string is "sizeX,sizeY," followed by underscore-separated tile records with
 * dot-separated fields.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelBuild : MonoBehaviour {

	public InputField levelNr;
	public InputField sizeX;
	public InputField sizeY;
	public GameObject tile;

	private TileBuild[,] grid;

	public int selType;

	public void Start()
	{
		bool found = true;
		int counter = 1;
		while (found) 
		{
			// Probes level_1, level_2 and so on, and shows the first missing number; for example,
			// with files 1 and 2 present the field gets 3.
			if(File.Exists( Application.dataPath+"/Resources/Levels/level_"+counter+".txt"))
				counter ++;
			else
			{
				found = false;
				levelNr.text = counter.ToString();
			}
		}

	}

	public void SelTileType(int _type)
	{
		selType = _type;
	}

	public void BuildGrid()
	{
		int x = int.Parse(sizeX.text);
		int y = int.Parse(sizeY.text);

		grid = new TileBuild[x,y];


		// Orthographic size is half the view height, so width x gives a height of 2x for tile rows
		// spaced one unit apart.
		Camera.main.orthographicSize = x;

		GameObject root = GameObject.Find("Root");
		if(root)
			Destroy(root);
		
		root = new GameObject("Root");

		for(int i=0; i<x; i++)
		{
			for(int j=0; j<y; j++)
			{
				// Centres the grid on the origin: for x = 3 the columns sit at -1, 0 and 1, and
				// for x = 4 at -1.5, -0.5, 0.5 and 1.5.
				Vector3 pos = new Vector3(-((x-1)/2.0f)+i,(-(y-1)/2.0f)+j,0);
				GameObject newObject = (GameObject)GameObject.Instantiate( tile, pos, Quaternion.identity );
				newObject.transform.parent = root.transform;
				grid[i,j] = newObject.GetComponent<TileBuild>();
				grid[i,j].Setup(this,i,j);
			}
		}
		
	}

	public void SaveRight()
	{
		for(int i=0; i<grid.GetLength(0); i++)
		{
			for(int j=0; j<grid.GetLength(1); j++)
			{
				// Blank tiles (type -1) are skipped; every other tile records its current pose as
				// the solution.
				if(grid[i,j].type == -1)
					continue;
				grid[i,j].rightRotation = grid[i,j].currentRotation;
			}
		}
	}

	public void LoadRight()
	{
		for(int i=0; i<grid.GetLength(0); i++)
		{
			for(int j=0; j<grid.GetLength(1); j++)
			{
				if(grid[i,j].type != -1)
					grid[i,j].currentRotation = grid[i,j].rightRotation;
				// This runs for every tile, so blank tiles are redrawn as well.
				grid[i,j].SetRotation();
			}
		}
	}

	public void SaveLevel()
	{
		string path = Application.dataPath+"/Resources/Levels/level_"+levelNr.text+".txt";

		string data = string.Empty;

		data += sizeX.text+","+sizeY.text+",";
		for(int i=0; i<grid.GetLength(0); i++)
		{
			for(int j=0; j<grid.GetLength(1); j++)
			{
				string sep = "_";
				// Only the first record omits the underscore; blank records are "x.y.-1", others
				// "x.y.type.right.current".
				if(j == 0 && i == 0)
					sep = string.Empty;
				if(grid[i,j].type == -1)
					data += sep+grid[i,j].indexX+"."+grid[i,j].indexY+"."+grid[i,j].type;
				else
					data += sep+grid[i,j].indexX+"."+grid[i,j].indexY+"."+grid[i,j].type+"."+grid[i,j].rightRotation+"."+grid[i,j].currentRotation;
			}
		}
		File.WriteAllText(path, data);
	}

	public void LoadLevel()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Levels/level_"+levelNr.text, typeof(TextAsset));
		if( textAsset != null )
		{
			string[] levelInfo = textAsset.text.Split(',');
			sizeX.text = levelInfo[0];
			sizeY.text = levelInfo[1];
			this.BuildGrid();

			int x = int.Parse(sizeX.text);
			int y = int.Parse(sizeY.text);


			// Everything after the second comma is the tile list; each record carries its own
			// indices, so the records can come in any order.
			levelInfo = levelInfo[2].Split('_');

			for(int i=0; i<levelInfo.Length; i++)
			{
				string[] data = levelInfo[i].Split('.');
				int indX = int.Parse(data[0]);
				int indY = int.Parse(data[1]);
				grid[indX,indY].type = int.Parse(data[2]);
				if(grid[indX,indY].type == -1)
				{
					grid[indX,indY].rightRotation = 0;
					grid[indX,indY].currentRotation = 0;
				}
				else
				{
					grid[indX,indY].rightRotation = int.Parse(data[3]);
					grid[indX,indY].currentRotation = int.Parse(data[4]);
				}
				grid[indX,indY].SetSprite();
				grid[indX,indY].SetRotation();
			}
		}
	}

	public void Mix()
	{
		for(int i=0; i<grid.GetLength(0); i++)
		{
			for(int j=0; j<grid.GetLength(1); j++)
			{
				// Blank tiles keep their rotation, type 3 always faces 0, type 4 takes one of two
				// poses, and all others take one of four.
				if(grid[i,j].type == -1)
				{
				}
				else if(grid[i,j].type == 3)
					grid[i,j].currentRotation = 0;
				else if(grid[i,j].type == 4)
					grid[i,j].currentRotation = Random.Range(0,2); //0..1
				else
					grid[i,j].currentRotation = Random.Range(0,4);

				grid[i,j].gameObject.transform.eulerAngles = grid[i,j].GetRotation360();
			}
		}
	}

	public void Next()
	{
		// Reloading the active scene discards the current grid and every edit.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}
}
