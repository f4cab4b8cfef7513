/*
 * Counts the "Player"-tagged triggers this opponent enters in pos2, which the player scripts use
 * for ranking; the first race's player script also writes this car's computed place into
 * PositionAicar2.
 */
using UnityEngine;

public class PositionScriptAICAR2 : MonoBehaviour {

	public static int pos2;
	
	public static int PositionAicar2;
	
	// Use this for initialization
	void Start () {

	pos2 = 0;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
	
		if(col.gameObject.tag == "Player")
		{
			pos2 += 1;
		}
		
		// A "PositionExit" hit raises the first race's exit count, plus the one counter selected
		// by the saved "Position" value.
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
