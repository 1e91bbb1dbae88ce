/*
 * Keeps flags that describe dungeon generation and exposes the start block. In scenes whose name
 * starts with CollectionLevel, its GUI method offers a button that starts the GenerateCity
 * coroutine, or, when generation is paused, a button that clears the pause.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class  LevelGenerator : MonoBehaviour
{
	public bool verbose;
	
	public bool FinishedGenerating = false;
	public bool generatorPaused=false;
	public bool generating=false;
	
	public ShadowMap sh; 
	internal ShadowBlock StartSB;
	internal ShadowBlock GetStartBlock(){
		return StartSB;
	}
	void OnGUI_Off()
	{
		if(Application.loadedLevelName.StartsWith("CollectionLevel"))
		{
			if(!generatorPaused && !generating)
			{
				if(GUI.Button(new Rect(10,200,150,20), "Generate Dungeon")) 
				{
					StartCoroutine("GenerateCity");
				}
			}
			else if(generatorPaused && generating)
			{
				if(GUI.Button(new Rect(10,200,150,20), "Continue Generation")) 
				{
					generatorPaused = false;
				}
			}
		}
	}

}
