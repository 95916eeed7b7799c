/*
 * One editor tile: it keeps its grid position, type and rotations, and shows them on screen. Setup
 * must run before any click, because clicks read the selected type from the editor.
 */
using UnityEngine;

public class TileBuild : MonoBehaviour {

	public Sprite blank;
	public Sprite[] sprites;

	private LevelBuild levelBuild;

	public int indexX;
	public int indexY;

	public int type;
	public int rightRotation;
	public int currentRotation;


	public void Setup(LevelBuild _levelBuild, int _x, int _y)
	{
		levelBuild = _levelBuild;

		indexX = _x;
		indexY = _y;
	}

	private void OnMouseDown()
	{
		// Shift-click assigns the selected type and resets both rotations; a plain click steps the
		// rotation, cycling 0 to 1 for type 4 and 0 to 3 for the other non-blank types.
		if(Input.GetKey(KeyCode.LeftShift))
		{
			type = levelBuild.selType;
			rightRotation = 0;
			currentRotation =0;
			this.SetSprite();
		}
		else
		{
			if(type == -1)
			{
			}
			else if(type == 3) //bullet
					currentRotation = 0;
			else
			{
				currentRotation ++;
				if(type == 4) //cannon
				{
					if(currentRotation >1)
						currentRotation = 0;
				}
				else if(currentRotation > 3) //rest
				{
					currentRotation = 0;
				}
			}
		}
				
		
					
		this.SetRotation();
	}

	public void SetSprite()
	{
		if(type == -1)
			this.GetComponent<SpriteRenderer>().sprite = blank;
		else
			this.GetComponent<SpriteRenderer>().sprite = sprites[type];
	}

	public void SetRotation()
	{
		transform.eulerAngles = GetRotation360();
	}

	/// <summary>
	/// Each step turns 90 degrees clockwise: 1 maps to 270 and 2 to 180, and any value other than
	/// 0, 1 or 2 gives 90.
	/// </summary>
	public Vector3 GetRotation360()
	{
		if(currentRotation ==0)
			return Vector3.zero; //0
		if(currentRotation == 1)
			return new Vector3(0,0,270);
		if(currentRotation == 2)
			return new Vector3(0,0,180);
		return new Vector3(0,0,90); //3
	}
}
