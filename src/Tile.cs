/*
 * A clickable puzzle piece. Game spawns it from a prefab, whose type is preset, and calls Setup
 * with its grid index and rotations. A click advances currentRotation, recomputes the exit flags
 * at once, starts an animated turn that blocks other clicks through game.rotating, and asks Game
 * to recheck the grid. Game's connection walk reads the left, right, up and down flags, which
 * UpdateExits derives from type and currentRotation.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
    private Game game;

    public int indexX;
    public int indexY;
    /// <summary>
    /// Selects the exit table and how many rotations exist; types 3 and -1 ignore clicks.
    /// </summary>
    public int type;
    /// <summary>
    /// Solved rotation, kept so Save can write it back out.
    /// </summary>
    public int rightRotation;
    public int currentRotation;

    /// <summary>
    /// Final angle that Update snaps to once the animated turn passes it.
    /// </summary>
    public Vector3 rotateTo;
    private bool rotate;

    public bool left;
    public bool right;
    public bool up;
    public bool down;

    /// <summary>
    /// Visited flag owned by Game's grid check.
    /// </summary>
    public bool alreadyCheck;

    public void Setup (Game _game, int _x, int _y, int _rightRotation, int _currentRotation)
    {
        game = _game;
        indexX = _x;
        indexY = _y;
        rightRotation = _rightRotation;
        currentRotation = _currentRotation;
        SetRotation();
        UpdateExits();
    }

    /// <summary>
    /// Steps the rotation, wrapping after 1 for straight pieces and after 3 for the rest. Exits are
    /// updated before CheckGrid, so the check sees the new state while the animation is still
    /// running.
    /// </summary>
    void OnMouseDown ()
    {
        if (game.canUse && !game.rotating && type != 3 && type != -1)
        {
            currentRotation++;
            if (type == 4)
            {
                if (currentRotation > 1)
                {
                    currentRotation = 0;
                }
            }
            else if (currentRotation > 3)
            {
                currentRotation = 0;
            }
            SetRotation(true);
            UpdateExits();
            game.CheckGrid();
        }
    }

    /// <summary>
    /// Each rotation step turns the exit pattern a quarter turn clockwise; type 0, for example,
    /// goes right, down, left, up. Types outside 0 to 4 keep the flags they already had.
    /// </summary>
    public void UpdateExits ()
    {
        if (type == 0)
        {
            if (currentRotation == 0)
            {
                left = false;
                right = true;
                down = false;
                up = false;
            }
            else if (currentRotation == 1)
            {
                left = false;
                right = false;
                up = false;
                down = true;
            }
            else if (currentRotation == 2)
            {
                left = true;
                right = false;
                up = false;
                down = false;
            }
            else if (currentRotation == 3)
            {
                left = false;
                right = false;
                up = true;
                down = false;
            }
        }
        else if (type == 1)
        {
            if (currentRotation == 0)
            {
                left = false;
                right = true;
                down = false;
                up = true;
            }
            else if (currentRotation == 1)
            {
                left = false;
                right = true;
                up = false;
                down = true;
            }
            else if (currentRotation == 2)
            {
                left = true;
                right = false;
                up = false;
                down = true;
            }
            else if (currentRotation == 3)
            {
                left = true;
                right = false;
                up = true;
                down = false;
            }
        }
        else if (type == 2)
        {
            if (currentRotation == 0)
            {
                left = false;
                right = true;
                down = true;
                up = true;
            }
            else if (currentRotation == 1)
            {
                left = true;
                right = true;
                up = false;
                down = true;
            }
            else if (currentRotation == 2)
            {
                left = true;
                right = false;
                up = true;
                down = true;
            }
            else if (currentRotation == 3)
            {
                left = true;
                right = true;
                up = true;
                down = false;
            }
        }
        else if (type == 3)
        {
            left = true;
            right = true;
            up = true;
            down = true;
        }
        else if (type == 4)
        {
            if (currentRotation == 0)
            {
                left = true;
                right = true;
                down = false;
                up = false;
            }
            else if (currentRotation == 1)
            {
                left = false;
                right = false;
                up = true;
                down = true;
            }
        }
    }

    public void SetRotation ()
    {
        SetRotation(false);
    }

    /// <summary>
    /// Smooth turns hand off to Update and lock the board through game.rotating; non-smooth turns
    /// set the angle at once.
    /// </summary>
    public void SetRotation (bool smooth)
    {
        if (smooth)
        {
            game.rotating = true;
            rotate = true;
            rotateTo = GetRotation360();
        }
        else
        {
            transform.eulerAngles = GetRotation360();
        }
    }

    /// <summary>
    /// Maps 1 to 270, 2 to 180 and 3 to 90 degrees, so each step subtracts 90 (clockwise in Unity's
    /// 2D view), matching UpdateExits.
    /// </summary>
    public Vector3 GetRotation360 ()
    {
        if (currentRotation == 0)
        {
            return Vector3.zero;
        }
        else
        {
            if (currentRotation == 1)
            {
                return new Vector3(0, 0, 270);
            }
            else
            {
                if (currentRotation == 2)
                {
                    return new Vector3(0, 0, 180);
                }
                else
                {
                    return new Vector3(0, 0, 90);
                }
            }
        }
    }

    /// <summary>
    /// Turns at 450 degrees per second, about 0.2 seconds for a quarter turn. Because eulerAngles.z
    /// reads back between 0 and 360, each case tests for passing its target across the wrap: a turn
    /// to 0 from 90 crosses zero to just under 360, hence the test for z &gt; 300. The angle then
    /// snaps to rotateTo and the board is unlocked.
    /// </summary>
    void Update()
    {
        if (rotate)
        {
            // A straight piece swings between 0 and 270. Returning to 0 it turns forward (270
            // rises to 360, wraps to near 0, which is below 270). Going to 1 it turns backward (0
            // wraps to about 359 and falls past 270).
            if(type == 4)
            {
                if (currentRotation == 0)
                {
                    transform.eulerAngles += new Vector3(0, 0, 90) * Time.deltaTime * 5f;
                }
                else
                {
                    transform.eulerAngles -= new Vector3(0, 0, 90) * Time.deltaTime * 5f;
                }
            }
            else
            {
                transform.eulerAngles -= new Vector3(0, 0, 90) * Time.deltaTime * 5f;
            }
            if (type == 4)
            {
                if (transform.eulerAngles.z > 360 || transform.eulerAngles.z < 270)
                {
                    transform.eulerAngles = rotateTo;
                    rotate = false;
                    game.rotating = false;
                }
            }
            else
            {
                bool b = false;
                if (currentRotation == 0)
                {
                    if (transform.eulerAngles.z > 300)
                    {
                        b = true;
                    }
                }
                else if (currentRotation == 1)
                {
                    if (transform.eulerAngles.z < 270)
                    {
                        b = true;
                    }
                }
                else if (currentRotation == 2)
                {
                    if (transform.eulerAngles.z < 180)
                    {
                        b = true;
                    }
                }
                else if (currentRotation == 3)
                {
                    if (transform.eulerAngles.z < 90)
                    {
                        b = true;
                    }
                }

                if (b)
                {
                    b = false;
                    transform.eulerAngles = rotateTo;
                    rotate = false;
                    game.rotating = false;
                }
            }
        }
    }
}
