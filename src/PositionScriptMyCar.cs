/*
 * Tracks the player's first race. Each "Player"-tagged trigger the car enters adds to posmycar,
 * and each frame Update ranks that count against the six opponents' counts to set Position, from 1
 * to 7. Passing more than 447 triggers while in the top three saves "Level2" and loads the
 * next-level scene. Past 447 with PositionExit above 8 and a place of 4th or worse, it loads the
 * game-over scene instead. A "SlowMo" trigger slows time and swaps to the slow-motion camera until
 * the car leaves it.
 */
using UnityEngine;

public class PositionScriptMyCar : MonoBehaviour {

	public Rect PositionR;
	public GUIStyle PositionS;
	
	public Rect LapR;
	
	public GUIStyle LapS;
	
	public static int posmycar;
	
	public static bool crash;
	
	public static int Position;
	
	public int Lap;
	
	public int[] PositionsArray;
	
	public GameObject Slowmocam;
	public GameObject Rccmain;
	
	/// <summary>
	/// Raised by every opponent script when it enters a "PositionExit" trigger; Start zeroes it.
	/// </summary>
	public static int PositionExit;
	
	public GameObject Secondary;
	
	private float native_width = 1280;
    private float native_height = 800;
	
	void Awake()
	{
	Slowmocam.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
	
		PlayerPrefs.SetInt("Restart",1);
		Secondary.SetActive(false);
		PositionExit = 0;
		
		crash = false;
		posmycar = 0;
		
		// Last place until the first ranking pass changes it.
		Position = 7;
		
		Lap = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
		// SortArray works on the array that Positions filled on the previous frame; if posmycar
		// has changed since, IndexOf returns -1 and Position keeps its old value.
		SortArray();
		
		Positions();
		
		print(posmycar);
		
		// Win check: over 447 triggers passed while placed 1st to 3rd.
		if(posmycar > 447 && Position < 4)
		{
			PlayerPrefs.SetInt("Level2",1);
			Application.LoadLevel("NextLevel");
		}
		
		if(PositionExit > 8 && Position > 3 && posmycar > 447)
		{
			Application.LoadLevel("GameOver");
		}
		
		
		// Positions has just rebuilt the array in car order, so it is sorted again here. Rank is
		// worked out as 7 minus the sorted index. Example: index 6 (the highest count) gives 1st place.
		System.Array.Sort(PositionsArray);
		if(System.Array.IndexOf(PositionsArray, PositionScriptAICAR2.pos2) == 0)
			{
				PositionScriptAICAR2.PositionAicar2 = 7;
			}
			
			if(System.Array.IndexOf(PositionsArray, PositionScriptAICAR2.pos2) == 1)
			{
				PositionScriptAICAR2.PositionAicar2 = 6;
			}
			
			if(System.Array.IndexOf(PositionsArray, PositionScriptAICAR2.pos2) == 2)
			{
				PositionScriptAICAR2.PositionAicar2 = 5;
			}
			
			if(System.Array.IndexOf(PositionsArray, PositionScriptAICAR2.pos2) == 3)
			{
				PositionScriptAICAR2.PositionAicar2 = 4;
			}
			
			if(System.Array.IndexOf(PositionsArray, PositionScriptAICAR2.pos2) == 4)
			{
				PositionScriptAICAR2.PositionAicar2 = 3;
			}
			
			if(System.Array.IndexOf(PositionsArray, PositionScriptAICAR2.pos2) == 5)
			{
				PositionScriptAICAR2.PositionAicar2 = 2;
			}
			
			if(System.Array.IndexOf(PositionsArray, PositionScriptAICAR2.pos2) == 6)
			{
				PositionScriptAICAR2.PositionAicar2 = 1;
			}
		
		
	}
	
	
	void OnTriggerEnter(Collider col)
	{
	
		if(col.gameObject.tag == "Player")
		{
			posmycar += 1;
		}
		
		// Time runs at 0.3 speed, and the main camera rig is swapped for the slow-motion one until
		// OnTriggerExit restores both.
		if(col.gameObject.name == "SlowMo")
		{
			
			print("slow");
			Time.timeScale = 0.3f;
			
			Slowmocam.SetActive(true);
			
			Rccmain.SetActive(false);
		}
		
		if(col.gameObject.tag == "Coins")
		{
			print("shouldincrease");
			DontDestroy.CollectedCoins += 1;
		}
	}
	
	void OnTriggerExit(Collider col)
	{
	
		if(col.gameObject.name == "SlowMo")
		{
			Time.timeScale = 1;
			
			// The camera restored depends on the saved "Camera" preference: 1 brings back the main
			// rig, 2 brings back Secondary, and any other value leaves both off.
			if(PlayerPrefs.GetInt("Camera") == 1)
			{
				Rccmain.SetActive(true);
			}
		
			if(PlayerPrefs.GetInt("Camera") == 2)
			{
				Secondary.SetActive(true);
			}
			
			Slowmocam.SetActive(false);
		
		}
		
	}
	
	void OnCollisionEnter(Collision col)
	{
		// Hitting an "AI"-tagged object sets the shared crash flag and clears AICarScript.once.
		if(col.gameObject.tag == "AI")
		{
			crash = true;
			AICarScript.once = false;
		}
	}
	
	void OnGUI()
	{
		    float rx = Screen.width / native_width;
    float ry = Screen.height / native_height;
    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, 
       new Vector3(rx, ry, 1)); 
		
		GUI.Box(PositionR,"Position:"+Position+"/7", PositionS);
		
		GUI.Box(LapR,"Lap:"+Lap+"/1",LapS);
		
	}

	/// <summary>
	/// Sorts ascending, so a higher trigger count sits at a higher index. IndexOf returns the first
	/// match, so tied cars share the worse place; at the start all seven counts are 0, index 0 is
	/// found, and Position is 7.
	/// </summary>
	void SortArray()
	{
		System.Array.Sort(PositionsArray);
		
		
			if(System.Array.IndexOf(PositionsArray, posmycar) == 0)
			{
				Position = 7;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar) == 1)
			{
				Position = 6;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar) == 2)
			{
				Position = 5;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar) == 3)
			{
				Position = 4;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar) == 4)
			{
				Position = 3;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar) == 5)
			{
				Position = 2;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar) == 6)
			{
				Position = 1;
			}
			
			


	}
	
	
	
	/// <summary>
	/// Builds a fresh array in fixed car order with the player first; sorting later discards that
	/// order.
	/// </summary>
	void Positions()
	{
		PositionsArray = new int[7];
		
		
		
		PositionsArray[0] = posmycar;
		PositionsArray[1] = PositionScriptAICAR2.pos2;
		PositionsArray[2] = PositionScriptAICAR3.pos3;
		PositionsArray[3] = PositionScriptAICAR4.pos4;
		PositionsArray[4] = PositionScriptAICAR5.pos5;
		PositionsArray[5] = PositionScriptAICAR6.pos6;
		PositionsArray[6] = PositionScript.pos;
		
		
	}
}
