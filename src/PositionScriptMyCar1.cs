/*
 * Tracks the player's two-lap second race. Start saves 1 under "Position", so the opponents' exit
 * triggers also raise PositionExit2. It also zeroes every opponent count, because those statics
 * keep their values across scene loads. Update ranks posmycar2 the same way as the first race and
 * marks lap 2 after 447 triggers. Past 894 triggers in the top three, it saves "Level3" and loads
 * the next-level scene. Past 894 when placed 4th or worse with PositionExit2 above 14, it loads
 * game over.
 */
using UnityEngine;

public class PositionScriptMyCar1 : MonoBehaviour {

	public Rect PositionR;
	
	public GUIStyle PositionS;
	
	public Rect LapR;
	
	public GUIStyle LapS;
	
	public static int posmycar2;
	
	public static bool crash;
	
	public static int Position;
	
	public int Lap;
	
	public int[] PositionsArray;
	
	public GameObject Slowmocam;
	public GameObject Rccmain;
	
	public static int PositionExit2;
	
	public GameObject Secondary;
	private float native_width = 1280;
    private float native_height = 800;
	
	// Use this for initialization
	void Start () {
	
		PlayerPrefs.SetInt("Restart",2);
		// Opponent scripts read this key on each "PositionExit" hit; the value 1 sends their extra
		// increment to PositionExit2.
		PlayerPrefs.SetInt("Position", 1);
		PositionScriptAICAR2.pos2 = 0;
		PositionScriptAICAR3.pos3 = 0;
		PositionScriptAICAR4.pos4 = 0;
		PositionScriptAICAR5.pos5 = 0;
		PositionScriptAICAR6.pos6 = 0;
		PositionScript.pos = 0;
		Slowmocam.SetActive(false);
		Secondary.SetActive(false);
		PositionExit2 = 0;
		crash = false;
		posmycar2 = 0;
		
		Position = 7;
		
		Lap = 1;
	}
	
	// Update is called once per frame
	void Update () {
	
		SortArray();
		
		Positions();
		
		// 894 is twice the 447 lap count, so winning takes both laps and a top-three place.
		if(posmycar2 > 894 && Position < 4)
		{
			PlayerPrefs.SetInt("Level3",1);
			Application.LoadLevel("NextLevel");
		}
		
		if(PositionExit2 > 14 && Position > 3 && posmycar2 > 894)
		{
			Application.LoadLevel("GameOver");
		}
		
		// Lap 2 starts once the count passes 447, half of the 894 finish count.
		if(posmycar2 > 447)
		{
			Lap = 2;
		}
		
	}
	
	
	void OnTriggerEnter(Collider col)
	{
	
		if(col.gameObject.tag == "Player")
		{
			posmycar2 += 1;
		}
		
		if(col.gameObject.name == "SlowMo")
		{
			
			print("slow");
			Time.timeScale = 0.3f;
			
			Slowmocam.SetActive(true);
			
			Rccmain.SetActive(false);
		}
		
		if(col.gameObject.tag == "Coins")
		{
			DontDestroy.CollectedCoins += 1;
			print(DontDestroy.CollectedCoins);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
	
		if(col.gameObject.name == "SlowMo")
		{
			Time.timeScale = 1;
			
			Slowmocam.SetActive(false);
			
			// Only values 1 and 2 bring a camera back; any other value leaves the view on neither
			// rig after the slow-motion camera turns off.
			if(PlayerPrefs.GetInt("Camera") == 1)
			{
				Rccmain.SetActive(true);
			}
		
			if(PlayerPrefs.GetInt("Camera") == 2)
			{
				Secondary.SetActive(true);
			}
		
		}
		
	}
	
	void OnCollisionEnter(Collision col)
	{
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
		
		GUI.Box(LapR,"Lap:"+Lap+"/2",LapS);
		
	}

	/// <summary>
	/// Example: sorted counts {0,1,2,3,4,5,9} with posmycar2 at 9 give index 6, which is 1st place;
	/// a count not in the array gives -1 and leaves Position unchanged.
	/// </summary>
	void SortArray()
	{
		System.Array.Sort(PositionsArray);
		
		
			if(System.Array.IndexOf(PositionsArray, posmycar2) == 0)
			{
				Position = 7;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar2) == 1)
			{
				Position = 6;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar2) == 2)
			{
				Position = 5;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar2) == 3)
			{
				Position = 4;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar2) == 4)
			{
				Position = 3;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar2) == 5)
			{
				Position = 2;
			}
			
			if(System.Array.IndexOf(PositionsArray, posmycar2) == 6)
			{
				Position = 1;
			}
			
			


	}
	
	
	
	/// <summary>
	/// Reallocated every frame in fixed order, player first, and then sorted in place by the next
	/// SortArray call.
	/// </summary>
	void Positions()
	{
		PositionsArray = new int[7];
		PositionsArray[0] = posmycar2;
		PositionsArray[1] = PositionScriptAICAR2.pos2;
		PositionsArray[2] = PositionScriptAICAR3.pos3;
		PositionsArray[3] = PositionScriptAICAR4.pos4;
		PositionsArray[4] = PositionScriptAICAR5.pos5;
		PositionsArray[5] = PositionScriptAICAR6.pos6;
		PositionsArray[6] = PositionScript.pos;
		
		
	}
}
