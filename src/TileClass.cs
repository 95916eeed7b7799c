/*
 * A plain data model of one piece, following the same rotation rules as Tile. Rotate steps
 * currentRotation, wrapping after 1 for type 4 and after 3 otherwise, and leaves type 3 as it is.
 * GetRotation360 gives the same angles as Tile's version. It has no exit flags and no scene
 * object.
 */
using UnityEngine;

public class TileClass {
    public int type;
    public int rightRotation;
    public int currentRotation;

    public TileClass (int _type, int _rightRotation, int _currentRotation)
    {
        type = _type;
        rightRotation = _rightRotation;
        currentRotation = _currentRotation;
    }

    public void Rotate ()
    {
        if (type != 3)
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
        }
    }

    public Vector3 GetRotation360()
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
}
