/*
 * Counts how many "Player"-tagged triggers one opponent car has entered, in the static pos, which
 * the player's position scripts compare against their own count to rank the race. Start zeroes the
 * count.
 */
using UnityEngine;

public class PositionScript : MonoBehaviour {

	public static int pos;
	
	public static int PositionAicar1;
	
	// Use this for initialization
	void Start () {

	pos = 0;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
	
		if(col.gameObject.tag == "Player")
		{
			pos += 1;
		}
		
		// Each "PositionExit" hit always raises the first race's exit count, and adds one more to
		// the class picked by the saved "Position" value (1 to 7).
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
