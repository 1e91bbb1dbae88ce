/*
 * Shows one journal page for the current camp by pointing the texture's UV rectangle at one cell
 * of a sheet three cells wide and six tall. Camps 1 to 3 take the row at y = 5/6 from left to
 * right, each later group of three moves one row lower, and camps 16 to 18 use y = 0.
 */
using UnityEngine;

public class GameJournal : MonoBehaviour {

	public UITexture texture;
	
	// Use this for initialization
	void Start () {
		int journalNumber= PlayerInfo.CampSite;
		
		float xPos = 0.0f;
		float yPos = 0.0f;
		float xWidth = 0.333333f;
		float yHeight = 0.166666f;
		
		// Camp 8, for example, gives x = 0.333333 and y = 0.5; a number outside 1 to 18 keeps both
		// at zero and shows the same cell as camp 16.
		if(journalNumber == 1)
		{
			xPos = 0.0f * xWidth;
			yPos = 5.0f * yHeight;
		}
		else if(journalNumber == 2)
		{
			xPos = 1.0f * xWidth;
			yPos = 5.0f * yHeight;			
		}
		else if(journalNumber == 3)
		{
			xPos = 2.0f * xWidth;
			yPos = 5.0f * yHeight;			
		}
		else if(journalNumber == 4)
		{
			xPos = 0.0f * xWidth;
			yPos = 4.0f * yHeight;			
		}
		else if(journalNumber == 5)
		{
			xPos = 1.0f * xWidth;
			yPos = 4.0f * yHeight;			
		}
		else if(journalNumber == 6)
		{
			xPos = 2.0f * xWidth;
			yPos = 4.0f * yHeight;			
		}
		else if(journalNumber == 7)
		{
			xPos = 0.0f * xWidth;
			yPos = 3.0f * yHeight;			
		}
		else if(journalNumber == 8)
		{
			xPos = 1.0f * xWidth;
			yPos = 3.0f * yHeight;			
		}
		else if(journalNumber == 9)
		{
			xPos = 2.0f * xWidth;
			yPos = 3.0f * yHeight;			
		}
		else if(journalNumber == 10)
		{
			xPos = 0.0f * xWidth;
			yPos = 2.0f * yHeight;			
		}
		else if(journalNumber == 11)
		{
			xPos = 1.0f * xWidth;
			yPos = 2.0f * yHeight;			
		}
		else if(journalNumber == 12)
		{
			xPos = 2.0f * xWidth;
			yPos = 2.0f * yHeight;			
		}
		else if(journalNumber == 13)
		{
			xPos = 0.0f * xWidth;
			yPos = 1.0f * yHeight;			
		}
		else if(journalNumber == 14)
		{
			xPos = 1.0f * xWidth;
			yPos = 1.0f * yHeight;			
		}
		else if(journalNumber == 15)
		{
			xPos = 2.0f * xWidth;
			yPos = 1.0f * yHeight;			
		}
		else if(journalNumber == 16)
		{
			xPos = 0.0f * xWidth;
			yPos = 0.0f * yHeight;			
		}
		else if(journalNumber == 17)
		{
			xPos = 1.0f * xWidth;
			yPos = 0.0f * yHeight;			
		}
		else if(journalNumber == 18)
		{
			xPos = 2.0f * xWidth;
			yPos = 0.0f * yHeight;			
		}
		
		// The rectangle's width and height stay one cell whatever the camp number.
		texture.uvRect = new Rect(xPos, yPos, xWidth, yHeight);
	}
}
