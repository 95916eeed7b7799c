/*
 * Runs one play session of a tile-connection puzzle. It builds a grid of Tile objects, either from
 * a level text resource or from a randomly grown layout. It sets or scrambles their rotations and
 * reveals them with a fade. After each click a Tile calls CheckGrid, which walks the connections
 * through checkTile and starts the win animation when no exit is left dangling. PlayerPrefs carry
 * state between scenes: "Level" selects the mode (-1 endless, -2 timed, otherwise a fixed level
 * index), "Time" carries the countdown between timed rounds, and "LevelOpen" records progress.
 * Every scene change except regeneration and error exit goes through the ChangeLevel fade.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;

[System.Serializable]
public class TileBuildInfo {
    public string name;
    public int type;
    public int rotation;
    public bool left;
    public bool right;
    public bool up;
    public bool down;
}

public class Game : MonoBehaviour {
    /// <summary>
    /// Every spawned Tile in creation order; MixLevel, CheckGrid, ShowWon's colouring and Save all
    /// work from this set.
    /// </summary>
    private List<Tile> grid = new List<Tile>();
    /// <summary>
    /// Parent of all spawned tiles; ShowLevel activates it once the reveal fade is done.
    /// </summary>
    private GameObject root;

    public Text timeText;
    public Text errorText;
    public Text levelNrText;
    public Text backText;
    public CanvasGroup nextButton;
    public SpriteRenderer fadeGo;
    public Image fadeUI;
    public GameObject[] tiles;
    public Color[] backgroundColor;
    public Color[] tileColor;
    public int levelNr;
    public int sizeX;
    public int sizeY;
    /// <summary>
    /// Gates both tile clicks and the countdown; ShowLevel turns it on, and a win or a timeout
    /// turns it off.
    /// </summary>
    public bool canUse;
    /// <summary>
    /// Set by a Tile while its turn animates, so no other tile accepts a click until the animation
    /// ends.
    /// </summary>
    public bool rotating;
    /// <summary>
    /// Set when a fixed level fails to load; Update then sends any key press to the Menu scene.
    /// </summary>
    private bool error;
    /// <summary>
    /// ShowWon loops every frame, so this flag makes it start TimeGameWait only once.
    /// </summary>
    private bool timeWait;

    /// <summary>
    /// Template table that GetAllTile filters; the seed tile of a random layout is drawn only from
    /// index 4 onward.
    /// </summary>
    public TileBuildInfo[] c;
    /// <summary>
    /// Generation grid where null means an empty cell; x grows to the right and y grows upward, so
    /// a down exit leads to y-1.
    /// </summary>
    public TileBuildInfo[,] tmpGrid;
    /// <summary>
    /// Counts the cells NextTile fills, the seed included; a total under 20 makes LoadLevel
    /// regenerate.
    /// </summary>
    public int gridLength;
    /// <summary>
    /// Seconds left in timed mode; NextLevel stores it so the next round continues the same
    /// countdown.
    /// </summary>
    public float time;

    /// <summary>
    /// Tiles by grid index for neighbour lookups during the check; null where a cell is empty.
    /// </summary>
    public Tile[,] checkTile;
    /// <summary>
    /// checkLength counts tiles visited by the current check, and checkLossEnd records any exit
    /// without a matching neighbour.
    /// </summary>
    public int checkLength;
    public bool checkLossEnd;
	
	private void Awake()
    {
        LoadLevel(PlayerPrefs.GetInt("Level"));
    }

    private void Update()
    {
        // Editor-only shortcuts: N regenerates by reloading the scene, S writes the current grid
        // out through Save.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.N))
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                Save();
            }
        }
        // After a load error the level cannot be played, so any key leaves to the menu.
        if (error)
        {
            if (Input.anyKeyDown)
            {
                SceneManager.LoadScene("Menu");
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
        // The countdown runs only while play is enabled and a time label exists. The label shows
        // whole seconds, truncated, so 12.9 displays as "12".
        if (canUse && timeText != null)
        {
            time -= Time.deltaTime;
            timeText.text = ((int)time).ToString();
            if(time <= 0)
            {
                // Turning canUse off first stops input and the countdown, so the TimeEnd
                // transition starts only once.
                canUse = false;
                time = 0;
                StartCoroutine(ChangeLevel("TimeEnd"));
            }
        }
        
    }

    /// <summary>
    /// Grows the random layout depth-first from (currentX, currentY). For each open exit of the
    /// current template whose neighbour is in bounds and still empty, it builds a code for each of
    /// the neighbour's four sides. 0 forbids an exit (grid edge, or a placed tile with no facing
    /// exit), 1 leaves the side free (empty cell) and 2 demands an exit. The side facing back
    /// toward the current cell is always 2. A random matching template is placed, and the walk
    /// recurses from it.
    /// </summary>
    private void NextTile (int currentX, int currentY)
    {
        gridLength++;
        if (tmpGrid[currentX,currentY].left)
        {
            int _x = currentX - 1;
            if (_x > -1 && tmpGrid[_x,currentY] == null)
            {
                // The new cell's left side faces the right side of the cell at _x - 1, so that
                // cell's right exit decides the left constraint.
                int exitLeft = GetExitRight(_x - 1, currentY);
                int exitRight = 2;
                int exitUp = GetExitDown(_x, currentY + 1);
                int exitDown = GetExitUp(_x, currentY - 1);
                List<TileBuildInfo> tmp = GetAllTile(exitLeft, exitRight, exitUp, exitDown);
                tmpGrid[_x, currentY] = tmp[Random.Range(0, tmp.Count)];
                NextTile(_x, currentY);
            }
        }
        if (tmpGrid[currentX,currentY].right)
        {
            int _x = currentX + 1;
            if (_x < sizeX && tmpGrid[_x, currentY] == null)
            {
                int exitLeft = 2;
                int exitRight = GetExitLeft(_x + 1, currentY);
                int exitUp = GetExitDown(_x, currentY + 1);
                int exitDown = GetExitUp(_x, currentY - 1);
                List<TileBuildInfo> tmp = GetAllTile(exitLeft, exitRight, exitUp, exitDown);
                tmpGrid[_x, currentY] = tmp[Random.Range(0, tmp.Count)];
                NextTile(_x, currentY);
            }
        }
        if (tmpGrid[currentX, currentY].down)
        {
            int _y = currentY - 1;
            if (_y > -1 && tmpGrid[currentX, _y] == null)
            {
                int exitLeft = GetExitRight(currentX - 1, _y);
                int exitRight = GetExitLeft(currentX + 1, _y);
                int exitUp = 2;
                int exitDown = GetExitUp(currentX, _y - 1);
                List<TileBuildInfo> tmp = GetAllTile(exitLeft, exitRight, exitUp, exitDown);
                tmpGrid[currentX, _y] = tmp[Random.Range(0, tmp.Count)];
                NextTile(currentX, _y);
            }
        }
        if (tmpGrid[currentX, currentY].up)
        {
            int _y = currentY + 1;
            if(_y < sizeY && tmpGrid[currentX, _y] == null)
            {
                int exitLeft = GetExitRight(currentX - 1, _y);
                int exitRight = GetExitLeft(currentX + 1, _y);
                int exitUp = GetExitDown(currentX, _y + 1);
                int exitDown = 2;
                List<TileBuildInfo> tmp = GetAllTile(exitLeft, exitRight, exitUp, exitDown);
                tmpGrid[currentX, _y] = tmp[Random.Range(0, tmp.Count)];
                NextTile(currentX, _y);
            }
        }
    }

    /// <summary>
    /// Keeps, in table order, each template whose sides agree with the codes: 0 rejects an exit on
    /// that side, 2 requires one, and 1 accepts either. For example, (2, 0, 1, 0) keeps only
    /// templates with a left exit, no right or down exit, and any up side.
    /// </summary>
    private List<TileBuildInfo> GetAllTile(int left, int right, int up, int down)
    {
        List<TileBuildInfo> list = new List<TileBuildInfo>();
        for (int i = 0; i < c.Length; i++)
        {
            if(left == 0 && c[i].left)
            {
                continue;
            }
            if (right == 0 && c[i].right)
            {
                continue;
            }
            if (up == 0 && c[i].up)
            {
                continue;
            }
            if (down == 0 && c[i].down)
            {
                continue;
            }
            if (left == 2 && !c[i].left)
            {
                continue;
            }
            if (right == 2 && !c[i].right)
            {
                continue;
            }
            if (up == 2 && !c[i].up)
            {
                continue;
            }
            if (down == 2 && !c[i].down)
            {
                continue;
            }
            list.Add(c[i]);
        }
        return list;
    }

    /// <summary>
    /// Tells how the left side of cell (posX, posY) constrains a neighbour: 0 when off the grid or
    /// when it has no left exit, 1 when the cell is empty, and 2 when it has a left exit.
    /// </summary>
    private int GetExitLeft(int posX, int posY)
    {
        if (posX < 0 || posY < 0 || posX > sizeX - 1 || posY > sizeY - 1)
        {
            return 0;
        }
        if (tmpGrid[posX, posY] == null)
        {
            return 1;
        }
        if (tmpGrid[posX, posY].left)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same codes as GetExitLeft, for the right side; NextTile asks it about the cell to the left
    /// of a new cell.
    /// </summary>
    private int GetExitRight(int posX, int posY)
    {
        if (posX < 0 || posY < 0 || posX > sizeX - 1 || posY > sizeY - 1)
        {
            return 0;
        }
        if (tmpGrid[posX, posY] == null)
        {
            return 1;
        }
        if (tmpGrid[posX, posY].right)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same codes as GetExitLeft, for the up side; NextTile asks it about the cell below a new
    /// cell.
    /// </summary>
    private int GetExitUp(int posX, int posY)
    {
        if (posX < 0 || posY < 0 || posX > sizeX - 1 || posY > sizeY - 1)
        {
            return 0;
        }
        if (tmpGrid[posX, posY] == null)
        {
            return 1;
        }
        if (tmpGrid[posX, posY].up)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Same codes as GetExitLeft, for the down side; NextTile asks it about the cell above a new
    /// cell.
    /// </summary>
    private int GetExitDown(int posX, int posY)
    {
        if (posX < 0 || posY < 0 || posX > sizeX - 1 || posY > sizeY - 1)
        {
            return 0;
        }
        if (tmpGrid[posX, posY] == null)
        {
            return 1;
        }
        if (tmpGrid[posX, posY].down)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Crops tmpGrid to the bounding box of its filled cells and shrinks sizeX and sizeY to match,
    /// so the spawned grid is centred on its real content. Each of the four scans stops at the
    /// first filled row or column by pushing both loop counters past their bounds.
    /// </summary>
    private void TrimArray()
    {
        int firstY = 0;
        for (int y = 0; y < sizeY; y++)
        {
            for (int x = 0; x < sizeX; x++)
            {
                if (tmpGrid[x, y] != null)
                {
                    firstY = y;
                    x = sizeX;
                    y = sizeY;
                }
            }
        }

        int lastY = sizeY;
        for (int y = sizeY - 1; y >= 0; y--)
        {
            for (int x = 0; x < sizeX; x++)
            {
                if (tmpGrid[x, y] != null)
                {
                    lastY = y;
                    x = sizeX;
                    y = -1;
                }
            }
        }

        int firstX = 0;
        for (int x = 0; x < sizeX; x++)
        {
            for (int y = 0; y < sizeY; y++)
            {
                if (tmpGrid[x, y] != null)
                {
                    firstX = x;
                    x = sizeX;
                    y = sizeY;
                }
            }
        }

        int lastX = sizeX;
        for (int x = sizeX - 1; x >= 0; x--)
        {
            for (int y = 0; y < sizeY; y++)
            {
                if (tmpGrid[x, y] != null)
                {
                    lastX = x;
                    x = -1;
                    y = sizeY;
                }
            }
        }

        // Example: sizeX 8 with filled columns 2 to 6 gives _x = 1, so sizeX becomes 7 (last
        // column + 1). gridX is 5 wide, columns 2 to 6 are copied to 0 to 4, and sizeX ends at 5.
        int _x = sizeX - lastX - 1;
        sizeX -= _x;
        TileBuildInfo[,] gridX = new TileBuildInfo[sizeX - firstX, sizeY];
        for (int x = firstX; x < sizeX; x++)
        {
            for (int y = 0; y < sizeY; y++)
            {
                gridX[x - firstX, y] = tmpGrid[x, y];
            }
        }
        sizeX = sizeX - firstX;
        tmpGrid = gridX;

        // The same crop along y, applied to the already narrowed array.
        int _y = sizeY - lastY - 1;
        sizeY -= _y;
        TileBuildInfo[,] gridY = new TileBuildInfo[sizeX, sizeY - firstY];
        for (int x = 0; x < sizeX; x++)
        {
            for (int y = firstY; y < sizeY; y++)
            {
                gridY[x, y - firstY] = tmpGrid[x, y];
            }
        }
        sizeY = sizeY - firstY;
        tmpGrid = gridY;
    }

    /// <summary>
    /// Scrambles the solved layout. Straight pieces (type 4) get one of their two orientations,
    /// crosses (type 3) keep theirs because all four sides are open, and every other piece gets one
    /// of four. Each transform is set without animation, and its exits are recomputed.
    /// </summary>
    private void MixLevel ()
    {
        for (int i = 0; i < grid.Count; i++)
        {
            if (grid[i].type == 4)
            {
                grid[i].currentRotation = Random.Range(0, 2);
            }
            else if(grid[i].type != 3)
            {
                grid[i].currentRotation = Random.Range(0, 4);
            }
            grid[i].SetRotation();
            grid[i].UpdateExits();
        }
    }

    private void LoadLevel (int _level)
    {
        // Timed mode resumes the countdown stored by the previous round, or starts at 60 seconds.
        if (_level == -2)
        {
            time = PlayerPrefs.GetFloat("Time", 60f);
            timeText.text = ((int)time).ToString();
        }
        if (_level == -1 || _level == -2)
        {
            levelNr = _level;
            // Random modes use a square grid of 6 to 9 cells per side and seed it at the centre.
            sizeX = Random.Range(6, 10);
            sizeY = sizeX;
            root = new GameObject("Root");
            tmpGrid = new TileBuildInfo[sizeX, sizeY];
            int firstX = sizeX / 2;
            int firstY = sizeY / 2;
            tmpGrid[firstX, firstY] = c[Random.Range(4, c.Length)];
            NextTile(firstX, firstY);
            // Layouts with fewer than 20 tiles are rejected by reloading the scene, which
            // regenerates through Awake.
            if (gridLength < 20)
            {
                Scene scene = SceneManager.GetActiveScene();
                SceneManager.LoadScene(scene.buildIndex);
            }
            TrimArray();
            for (int x = 0; x < sizeX; x++)
            {
                for (int y = 0; y < sizeY; y++)
                {
                    if(tmpGrid[x,y] != null)
                    {
                        // Centres the grid on the world origin: with sizeX 5, columns 0 to 4 sit
                        // at -2 to 2 units.
                        Vector3 pos = new Vector3(-((sizeX - 1) / 2f) + x, -((sizeY - 1) / 2f) + y, 0);
                        GameObject go = Instantiate(tiles[tmpGrid[x, y].type], pos, Quaternion.identity) as GameObject;
                        go.transform.parent = root.transform;
                        go.name = tmpGrid[x, y].name;

                        grid.Add(go.GetComponent<Tile>());
                        // The template rotation is passed as both the solved and the current
                        // rotation; MixLevel scrambles the current one afterwards.
                        grid[grid.Count - 1].Setup(this, x, y, tmpGrid[x, y].rotation, tmpGrid[x, y].rotation);
                    }
                }
            }
            MixLevel();
        }
        else
        {
            // The pref holds a zero-based index, and the file read is level_N with N = index + 1,
            // which is also the number shown. The text is "sizeX,sizeY,entries". Entries are
            // separated by '_', and each is "x.y.type.solvedRotation.currentRotation"; a type of
            // -1 marks an empty cell and is skipped.
            levelNr = _level + 1;
            TextAsset t = (TextAsset)Resources.Load("Levels/level_" + levelNr, typeof(TextAsset));
            // A missing resource gives null from Resources.Load, so reading it throws here. That
            // error, and any malformed text, lands in the catch, which shows the exception with
            // the stored level and version and sets error.
            try
            {
                string[] splitLevel = t.text.Split(',');
                sizeX = int.Parse(splitLevel[0]);
                sizeY = int.Parse(splitLevel[1]);
                splitLevel = splitLevel[2].Split('_');
                root = new GameObject("Root");
                for (int i = 0; i < splitLevel.Length; i++)
                {
                    string[] s = splitLevel[i].Split('.');
                    int x = int.Parse(s[0]);
                    int y = int.Parse(s[1]);
                    int type = int.Parse(s[2]);
                    if (type != -1)
                    {
                        Vector3 pos = new Vector3(-((sizeX - 1) / 2f) + x, -((sizeY - 1) / 2f) + y, 0);
                        GameObject go = Instantiate(tiles[type], pos, Quaternion.identity) as GameObject;
                        go.transform.parent = root.transform;

                        grid.Add(go.GetComponent<Tile>());
                        grid[grid.Count - 1].Setup(this, x, y, int.Parse(s[3]), int.Parse(s[4]));
                    }
                }
                levelNrText.text = levelNr.ToString();
            }
            catch (System.Exception e)
            {
                errorText.gameObject.SetActive(true);
                errorText.text = errorText.text + e + "\nL " + PlayerPrefs.GetInt("Level", -1) + "-V " + PlayerPrefs.GetString("Version", "-1");
                error = true;
            }
        }
        // Built after either load path, so the check can find any tile's neighbours by index.
        checkTile = new Tile[sizeX, sizeY];
        for (int i = 0; i < grid.Count; i++)
        {
            checkTile[grid[i].indexX, grid[i].indexY] = grid[i];
        }

        // Small grids (under 4 wide and under 6 tall) get a fixed view size of 4; otherwise the
        // larger dimension is used, e.g. 7 by 5 gives 7.
        if (sizeX < 4 && sizeY < 6)
        {
            Camera.main.orthographicSize = 4;
        }
        else
        {
            Camera.main.orthographicSize = Mathf.Max(sizeX, sizeY);
        }
        StartCoroutine("ShowLevel");
    }

    /// <summary>
    /// Reveal sequence. Random modes fade the overlays out at 2 alpha per second, about half a
    /// second from opaque. Fixed levels fade the level number in over about a second, hold it for 1
    /// second, then fade it out together with the overlays. Input is enabled only at the end, so no
    /// clicks land during the fade.
    /// </summary>
    private IEnumerator ShowLevel ()
    {
        if (PlayerPrefs.GetInt("Level") == -1 || PlayerPrefs.GetInt("Level") == -2)
        {
            while (fadeGo.color.a > 0)
            {
                yield return new WaitForEndOfFrame();
                fadeGo.color -= new Color(0, 0, 0, 1) * Time.deltaTime * 2f;
                fadeUI.color -= new Color(0, 0, 0, 1) * Time.deltaTime * 2f;
            }
            fadeUI.gameObject.SetActive(false);
        }
        else
        {
            while (levelNrText.color.a < 1)
            {
                yield return new WaitForEndOfFrame();
                levelNrText.color += new Color(0, 0, 0, 1) * Time.deltaTime;
            }
            yield return new WaitForSeconds(1f);
            while (levelNrText.color.a > 0)
            {
                yield return new WaitForEndOfFrame();
                levelNrText.color -= new Color(0, 0, 0, 1) * Time.deltaTime * 2f;
                fadeGo.color -= new Color(0, 0, 0, 1) * Time.deltaTime * 2f;
                fadeUI.color -= new Color(0, 0, 0, 1) * Time.deltaTime * 2f;
            }
            fadeUI.gameObject.SetActive(false);
            levelNrText.color = new Color(0, 0, 0, 0);
        }
        if (levelNrText != null)
        {
            Destroy(levelNrText.gameObject);
        }
        root.SetActive(true);
        canUse = true;
    }

    /// <summary>
    /// Called by Tile after every rotation. It starts a walk from each tile not yet visited, and
    /// ChecNextTile marks and counts each tile once. The puzzle counts as solved when all tiles
    /// were counted and no dangling exit was found. Progress is then stored in "LevelOpen" if
    /// levelNr exceeds it, and ShowWon starts; otherwise the visited flags are cleared for the next
    /// check.
    /// </summary>
    public void CheckGrid ()
    {
        checkLength = 0;
        checkLossEnd = false;
        for (int i = 0; i < grid.Count; i++)
        {
            if (!grid[i].alreadyCheck)
            {
                ChecNextTile(grid[i].indexX, grid[i].indexY);
            }
        }
        if (checkLength == grid.Count && !checkLossEnd)
        {
            canUse = false;
            if (PlayerPrefs.GetInt("LevelOpen", 0) < levelNr)
            {
                PlayerPrefs.SetInt("LevelOpen", levelNr);
            }
            StartCoroutine("ShowWon");
        }
        else
        {
            for (int i = 0; i < grid.Count; i++)
            {
                grid[i].alreadyCheck = false;
            }
        }
    }

    /// <summary>
    /// Depth-first walk along matching exits. An exit that runs off the grid, into an empty cell,
    /// or into a neighbour without the facing exit sets checkLossEnd, and the walk still goes on
    /// along the other exits. Returning early on visited tiles keeps cyclic layouts from recursing
    /// forever.
    /// </summary>
    public void ChecNextTile (int currentX, int currentY)
    {
        if (checkTile[currentX,currentY].alreadyCheck)
        {
            return;
        }

        checkTile[currentX, currentY].alreadyCheck = true;
        checkLength++;
        if (checkTile[currentX,currentY].left)
        {
            int _x = currentX - 1;
            if (_x == -1)
            {
                checkLossEnd = true;
            }
            else if(checkTile[_x,currentY] == null)
            {
                checkLossEnd = true;
            }
            else if (!checkTile[_x,currentY].right)
            {
                checkLossEnd = true;
            }
            else
            {
                ChecNextTile(_x, currentY);
            }
        }
        if (checkTile[currentX,currentY].right)
        {
            int _x = currentX + 1;
            if (_x == sizeX)
            {
                checkLossEnd = true;
            }
            else if(checkTile[_x,currentY] == null)
            {
                checkLossEnd = true;
            }
            else if (!checkTile[_x,currentY].left)
            {
                checkLossEnd = true;
            }
            else
            {
                ChecNextTile(_x, currentY);
            }
        }
        if (checkTile[currentX,currentY].down)
        {
            int _y = currentY - 1;
            if(_y == -1)
            {
                checkLossEnd = true;
            }
            else if(checkTile[currentX,_y] == null)
            {
                checkLossEnd = true;
            }
            else if (!checkTile[currentX,_y].up)
            {
                checkLossEnd = true;
            }
            else
            {
                ChecNextTile(currentX, _y);
            }
        }
        if (checkTile[currentX,currentY].up)
        {
            int _y = currentY + 1;
            if(_y == sizeY)
            {
                checkLossEnd = true;
            }
            else if(checkTile[currentX,_y] == null)
            {
                checkLossEnd = true;
            }
            else if (!checkTile[currentX,_y].down)
            {
                checkLossEnd = true;
            }
            else
            {
                ChecNextTile(currentX, _y);
            }
        }
    }

    /// <summary>
    /// Returns one of six steps from 0 to 0.25 in increments of 0.05.
    /// </summary>
    public float GetColorValue ()
    {
        return Random.Range(0, 6) * 0.05f;
    }

    /// <summary>
    /// ShowWon never ends by itself, so each branch that changes scene stops it first. In timed
    /// mode the remaining time is saved and the TimeLevels counter is raised. For fixed levels, the
    /// last level (equal to totalLevel) goes straight to the level list. Otherwise levelNr is
    /// stored as "Level", so the next load reads file levelNr + 1: finishing level_3 stores 3 and
    /// loads level_4.
    /// </summary>
    public void NextLevel ()
    {
        if (levelNr == -2)
        {
            StopCoroutine("ShowWon");
            PlayerPrefs.SetFloat("Time", time);
            PlayerPrefs.SetInt("TimeLevels", PlayerPrefs.GetInt("TimeLevels", 0) + 1);
            StartCoroutine(ChangeLevel("Time"));
        }
        else if (levelNr == -1)
        {
            StopCoroutine("ShowWon");
            StartCoroutine(ChangeLevel("Endless"));
        }
        else
        {
            if (PlayerPrefs.GetInt("totalLevel") == levelNr)
            {
                SceneManager.LoadScene("Levels");
            }
            else
            {
                PlayerPrefs.SetInt("Level", levelNr);
                StopCoroutine("ShowWon");
                StartCoroutine(ChangeLevel("Level"));
            }
        }
    }

    /// <summary>
    /// Loops until NextLevel or Back stops it. Each frame it eases the camera background, every
    /// sprite tagged "Tile", the back label and, in timed mode, the timer toward the palette entry
    /// at colorIndex, so tileColor needs at least as many entries as backgroundColor. Timed mode
    /// moves on by itself through TimeGameWait; other modes fade in the next button.
    /// </summary>
    private IEnumerator ShowWon ()
    {
        int colorIndex = Random.Range(0, backgroundColor.Length);
        GameObject[] tileObjects = GameObject.FindGameObjectsWithTag("Tile");
        while (true)
        {
            yield return new WaitForEndOfFrame();
            Camera.main.backgroundColor = Color.Lerp(Camera.main.backgroundColor, backgroundColor[colorIndex], Time.deltaTime * 10f);
            for (int i = 0; i < tileObjects.Length; i++)
            {
                tileObjects[i].GetComponent<SpriteRenderer>().color = Color.Lerp(tileObjects[i].GetComponent<SpriteRenderer>().color, tileColor[colorIndex], Time.deltaTime * 10f);
            }
            backText.color = Color.Lerp(backText.color, tileColor[colorIndex], Time.deltaTime * 10f);
            if (PlayerPrefs.GetInt("Level") == -2)
            {
                timeText.color = Color.Lerp(timeText.color, tileColor[colorIndex], Time.deltaTime * 10f);
            }
            if (PlayerPrefs.GetInt("totalLevel") == levelNr)
            {
                // On the last level the next button reads "Done", because NextLevel then returns
                // to the level list.
                nextButton.transform.FindChild("Text").GetComponent<Text>().text = "Done";
            }

            if (PlayerPrefs.GetInt("Level") == -2)
            {
                if (!timeWait)
                {
                    timeWait = true;
                    StartCoroutine("TimeGameWait");
                }
            }
            else
            {
                nextButton.interactable = true;
                nextButton.blocksRaycasts = true;
                nextButton.alpha += Time.deltaTime * 10f;
            }
        }
    }

    /// <summary>
    /// Fades both overlays to opaque at 5 alpha per second (about 0.2 seconds from clear), waits
    /// until both are full, pauses 0.1 seconds and loads the named scene.
    /// </summary>
    private IEnumerator ChangeLevel (string _level)
    {
        fadeGo.gameObject.SetActive(true);
        fadeUI.gameObject.SetActive(true);
        while (fadeGo.color.a < 1 || fadeUI.color.a < 1)
        {
            yield return new WaitForEndOfFrame();
            fadeGo.color += new Color(0, 0, 0, 1) * Time.deltaTime * 5f;
            fadeUI.color += new Color(0, 0, 0, 1) * Time.deltaTime * 5f;
        }
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(_level);
    }

    /// <summary>
    /// Gives the win colouring 1.5 seconds on screen before timed mode advances on its own.
    /// </summary>
    private IEnumerator TimeGameWait ()
    {
        yield return new WaitForSeconds(1.5f);
        NextLevel();
    }

    /// <summary>
    /// Editor-only, bound to the S key. It takes the first unused file number under
    /// Assets/Resources/Levels/Random (level_1, level_2, and so on) and writes the grid in the
    /// format LoadLevel parses, in grid order. Entries of type -1 get no rotation fields.
    /// </summary>
    private void Save()
    {
        // This starting value is replaced inside the loop before it is used.
        string path = Application.dataPath + "/Resources/Levels/Random/level_1.txt";
        bool find = true;
        int nr = 1;
        while (find)
        {
            path = Application.dataPath + "/Resources/Levels/Random/level_" + nr + ".txt";
            if (File.Exists(path))
            {
                nr++;
            }
            else
            {
                find = false;
            }
        }
        string saveText = string.Empty;
        saveText += sizeX + "," + sizeY + ",";
        for (int i = 0; i < grid.Count; i++)
        {
            string s = "_";
            if (i == 0)
            {
                s = string.Empty;
            }
            if (grid[i].type == -1)
            {
                saveText += s + grid[i].indexX + "." + grid[i].indexY + "." + grid[i].type;
            }
            else
            {
                saveText += s + grid[i].indexX + "." + grid[i].indexY + "." + grid[i].type + "." + grid[i].rightRotation + "." + grid[i].currentRotation;
            }
        }
        File.WriteAllText(path, saveText);
    }

    /// <summary>
    /// Stops every coroutine, including ShowWon and TimeGameWait, so no pending transition races
    /// the exit fade. Random modes return to Menu and fixed levels return to Levels.
    /// </summary>
    public void Back ()
    {
        StopAllCoroutines();
        if(PlayerPrefs.GetInt("Level") == -1)
        {
            StartCoroutine(ChangeLevel("Menu"));
        }
        else if (PlayerPrefs.GetInt("Level") == -2)
        {
            StartCoroutine(ChangeLevel("Menu"));
        }
        else
        {
            StartCoroutine(ChangeLevel("Levels"));
        }
    }
}
