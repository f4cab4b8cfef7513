/*
 * Runs a two-screen menu drawn with the immediate-mode GUI. The first screen shows a background,
 * two buttons that open web pages, Quit and Play; pressing Play switches to a car chooser. On the
 * chooser, the static counter (0 to 7) picks the car shown, and Next and Back change it. Each
 * frame, Update saves that car's number under the "Car" preference and glides this object toward
 * the car's marker. Playonce alternates with each step, so the camera's audio plays once per
 * change rather than every frame.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	
	public Rect MainMenuBackR;
	public GUIStyle MainMenuBackS;
	
	public Rect PlayR;
	public GUIStyle PlayS;
	
	public Rect SelectyourcarR;
	public GUIStyle SelectyourcarS;
	
	public Rect RateUsR;
	public GUIStyle RateUsS;
	
	public Rect ExitR;
	public GUIStyle ExitS;
	
	public Rect NextR;
	public GUIStyle NextS;
	
	public Rect BackR;
	public GUIStyle BackS;
	
	public Rect MoreR;
	public GUIStyle MoreS;
	
	/// <summary>
	/// One marker per car, so at least eight entries are needed: counter k from 1 to 7 uses
	/// Target[k-1], and counter 0 uses Target[7].
	/// </summary>
	public Transform[] Target;
	public float speed;
	/// <summary>
	/// Shared by every instance of this script; Start puts it back to 0, which selects the first
	/// car.
	/// </summary>
	public static int counter;
	
	public bool once;
	
	public bool MainM;
	
	public GameObject camera;
	
	public bool Playonce;
	
	public GameObject Car1;
	
	/// <summary>
	/// Reference resolution the GUI rects are laid out in; OnGUI scales them to the actual screen.
	/// </summary>
	private float native_width = 1280;
	private float native_height = 800;
	
	// Use this for initialization
	void Start () {
	
		counter = 0;
		MainM = true;
		Playonce = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Each branch below saves counter + 1 as the chosen car and heads for that car's marker;
		// for example, counter 1 stores 2 and moves toward Target[0].
		if(counter == 1)
		{

			PlayerPrefs.SetInt("Car",2);
			// Odd counters expect Playonce false on arrival and even ones expect true, so the
			// sound plays on the first frame after a change and the flipped flag blocks repeats.
			// Example: Start leaves counter 0 with the flag false, Next gives 1, the sound plays
			// and the flag becomes true.
			if(Playonce == false)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = true;
			}
			// Only x and z follow the marker and y is pinned at 5; MoveTowards never passes the
			// point, so the object comes to rest on it.
			Vector3 StartP = new Vector3(Target[0].position.x,5,Target[0].position.z);
			// Multiplying by frame time keeps the glide at speed units per second whatever the
			// frame rate.
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		
		}
		
		if(counter == 2)
		{

			if(Playonce == true)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = false;
			}
			
			PlayerPrefs.SetInt("Car",3);
			Vector3 StartP = new Vector3(Target[1].position.x,5,Target[1].position.z);
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		
		}
		
		if(counter == 3)
		{

			if(Playonce == false)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = true;
			}
			PlayerPrefs.SetInt("Car",4);
			Vector3 StartP = new Vector3(Target[2].position.x,5,Target[2].position.z);
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		
		}
		
		if(counter == 4)
		{

			if(Playonce == true)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = false;
			}
			
			PlayerPrefs.SetInt("Car",5);
			Vector3 StartP = new Vector3(Target[3].position.x,5,Target[3].position.z);
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		}
		
		if(counter == 5)
		{

			if(Playonce == false)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = true;
			}
			
			PlayerPrefs.SetInt("Car",6);
			Vector3 StartP = new Vector3(Target[4].position.x,5,Target[4].position.z);
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		
		}
		
		if(counter == 6)
		{

			if(Playonce == true)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = false;
			}
			
			PlayerPrefs.SetInt("Car",7);
			Vector3 StartP = new Vector3(Target[5].position.x,5,Target[5].position.z);
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		
		}
		
		if(counter == 7)
		{

			if(Playonce == false)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = true;
			}
			PlayerPrefs.SetInt("Car",8);
			Vector3 StartP = new Vector3(Target[6].position.x,5,Target[6].position.z);
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		
		}
		
		// Counter 0 is the first car but uses the last Target slot, because NextCar wraps 7
		// back to 0.
		if(counter == 0)
		{

			if(Playonce == true)
			{
				camera.GetComponent<AudioSource>().Play();
				Playonce = false;
				}
			PlayerPrefs.SetInt("Car",1);
			Vector3 StartP = new Vector3(Target[7].position.x,5,Target[7].position.z);
			float step = speed * Time.deltaTime;
        	transform.position = Vector3.MoveTowards(transform.position, StartP, step);
		
		}
		
	}
	
	void OnGUI()
	{
	
		// Scale factors from the 1280x800 layout; on a 1920x1080 screen rx is 1.5 and ry is 1.35,
		// stretching every rect to match.
		float rx = Screen.width / native_width;
    float ry = Screen.height / native_height;
    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, 
       new Vector3(rx, ry, 1)); 
	
	// Pressing Play here clears MainM, so the next OnGUI pass draws the chooser instead.
	if(MainM == true)
	{
	
		GUI.Box(MainMenuBackR,"",MainMenuBackS);
		
		if(GUI.Button(MoreR,"",MoreS))
		{
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example%20Studio%20simulation%2C%20war%2Caction.drive&hl=en");
		}
		
		if(GUI.Button(RateUsR,"",RateUsS))
		{
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=com.examplestudio.speed.buggy.race.car");
		}
		
		if(GUI.Button(ExitR,"",ExitS))
		{
			Application.Quit();
		}
		
		if(GUI.Button(PlayR,"",PlayS))
		{
			MainM = false;
		}
	
	}
	
	if(MainM == false)
	{
	
		// Update has already written the chosen car to the "Car" preference before this scene
		// change.
		if(GUI.Button(SelectyourcarR,"",SelectyourcarS))
		{
			Application.LoadLevel("LevelSelection");
		}
		
		if(GUI.Button(NextR,"",NextS))
		{
			
			// After the counter moves, the object turns at once to face the new marker, using the
			// same index mapping as Update, and Update then carries it there over the following
			// frames.
			NextCar();
			if(counter == 0)
			{
				transform.LookAt(Target[7]);
				once = true;
			}
			
			if(counter == 1)
			{
				transform.LookAt(Target[0]);
				once = true;
			}
			
			if(counter == 2)
			{
				transform.LookAt(Target[1]);
				once = true;
			}
			
			if(counter == 3)
			{
				transform.LookAt(Target[2]);
				once = true;
			}
			
			if(counter == 4)
			{
				transform.LookAt(Target[3]);
				once = true;
			}
			
			if(counter == 5)
			{
				transform.LookAt(Target[4]);
				once = true;
			}
			
			if(counter == 6)
			{
				transform.LookAt(Target[5]);
				once = true;
			}
			
			if(counter == 7)
			{
				transform.LookAt(Target[6]);
				once = true;
			}
			
		}
		
		// Back is hidden at counter 0, which keeps PreviousCar from taking the counter
		// below zero.
		if(counter > 0)
			{
		if(GUI.Button(BackR,"",BackS))
		{
			PreviousCar();
		}
		}
			
}
		
		
	}
	
	/// <summary>
	/// Steps forward through 0..7: seven presses from 0 reach 7, and the eighth returns to 0.
	/// </summary>
	void NextCar()
	{
		counter += 1;
		
		if(counter > 7)
		{
			counter = 0;
		}
		
	}
	
	/// <summary>
	/// Plays the sound directly and flips Playonce, so Update does not play it a second time for
	/// the previous car.
	/// </summary>
	void PreviousCar()
	{
		counter -= 1;
		
		print(counter);
		camera.GetComponent<AudioSource>().Play();
		// Example: leaving 2 (flag false) for 1 plays the sound and sets the flag true, so
		// Update's counter 1 branch, which plays only when the flag is false, stays silent.
		Playonce = !Playonce;
	}
}
