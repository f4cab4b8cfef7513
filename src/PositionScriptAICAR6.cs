/*
 * Counts the "Player"-tagged triggers this opponent enters in the static pos6, which the player's
 * position scripts rank against, and zeroes it at Start.
 */
using UnityEngine;

public class PositionScriptAICAR6 : MonoBehaviour {

	public static int pos6 = 0;
	
	public static int PositionAicar6;
	
	// Use this for initialization
	void Start () {

	pos6 = 0;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
	
		if(col.gameObject.tag == "Player")
		{
			pos6 += 1;
		}
		
		// Entering "PositionExit" raises the first race's exit count, plus the one counter chosen
		// by the saved "Position" value from 1 to 7.
		if(col.gameObject.name == "PositionExit")
		{
			PositionScriptMyCar.PositionExit += 1;
			
			if(PlayerPrefs.GetInt("Position") == 1)
			{
				PositionScriptMyCar1.PositionExit2 += 1;
			}
			
			if(PlayerPrefs.GetInt("Position") == 2)
			{
				PositionScriptMyCar2.PositionExit3 += 1;
			}
			
			if(PlayerPrefs.GetInt("Position") == 3)
			{
				PositionScriptMyCar3.PositionExit4 += 1;
			}
			
			if(PlayerPrefs.GetInt("Position") == 4)
			{
				PositionScriptMyCar4.PositionExit5 += 1;
			}
			
			if(PlayerPrefs.GetInt("Position") == 5)
			{
				PositionScriptMyCar5.PositionExit6 += 1;
			}
			
			if(PlayerPrefs.GetInt("Position") == 6)
			{
				PositionScriptMyCar6.PositionExit7 += 1;
			}
			
			if(PlayerPrefs.GetInt("Position") == 7)
			{
				PositionScriptMyCar7.PositionExit8 += 1;
			}
				
		}
		
	}
}
