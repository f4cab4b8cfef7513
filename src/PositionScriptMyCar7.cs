/*
 * Tracks a three-lap race for the player's car. Entries into triggers on Player-tagged objects
 * raise a static count, and that count is ranked against six counters held by other scripts for a
 * place from 1 to 7. After more than 1341 hits, only first place loads NextLevel, and any other
 * place loads GameOver once PositionExit8 has passed 18. Update sorts the array that Positions
 * made on the previous frame and then remakes it, so the place lags a frame. Start clears the
 * shared statics, and a trigger named SlowMo slows time and shows Slowmocam until the car leaves
 * it.
 */
using System;
using UnityEngine;

public class PositionScriptMyCar7 : MonoBehaviour
{
    public Rect PositionR;

    public GUIStyle PositionS;

    public Rect LapR;

    public GUIStyle LapS;

    /// <summary>
    /// Count of trigger entries by Player-tagged objects since Start. The lap numbers and the
    /// finish checks at 1341 are based on it.
    /// </summary>
    public static int posmycar;

    public static bool crash;

    /// <summary>
    /// Place from 1 (best) to 7, written by SortArray.
    /// </summary>
    public static int Position;

    public int Lap;

    public int[] PositionsArray;

    public GameObject Slowmocam;

    public GameObject Rccmain;

    public static int PositionExit8;

    /// <summary>
    /// OnGUI scales PositionR and LapR from this 1280 by 800 layout.
    /// </summary>
    private float native_width = 1280f;

    private float native_height = 800f;

    private void Start()
    {
        PlayerPrefs.SetInt("Position", 7);
        PlayerPrefs.SetInt("Restart", 8);
        this.Slowmocam.SetActive(false);
        // Static values would otherwise carry the last race's numbers into this scene.
        PositionScriptMyCar7.PositionExit8 = 0;
        PositionScriptMyCar7.crash = false;
        PositionScriptMyCar7.posmycar = 0;
        PositionScriptMyCar7.Position = 7;
        this.Lap = 1;
    }

    private void Update()
    {
        // Sorting precedes refilling, so the ranking uses last frame's counters. A hit in between
        // leaves IndexOf without a match, and the place holds for that frame.
        this.SortArray();
        this.Positions();
        print(PositionScriptMyCar7.PositionExit8);
        // Past 1341 hits, first place sets Level8 and loads NextLevel.
        if (PositionScriptMyCar7.posmycar > 1341 && PositionScriptMyCar7.Position < 2)
        {
            PlayerPrefs.SetInt("Level8", 1);
            Application.LoadLevel("NextLevel");
        }
        // Game over needs PositionExit8 above 18 and any place but first. The AI cars' scripts
        // raise PositionExit8 at each finish.
        if (PositionScriptMyCar7.PositionExit8 > 18 && PositionScriptMyCar7.Position > 1 && PositionScriptMyCar7.posmycar > 1341)
        {
            Application.LoadLevel("GameOver");
        }
        // Both checks run in order, and the later match wins. At 897 hits lap 2 is set and then
        // replaced by 3. At 460 only the first matches.
        if (PositionScriptMyCar7.posmycar > 447 && PositionScriptMyCar7.posmycar < 901)
        {
            this.Lap = 2;
        }
        if (PositionScriptMyCar7.posmycar > 894)
        {
            this.Lap = 3;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Each entry adds one, and staying in contact adds nothing.
            PositionScriptMyCar7.posmycar += 1;
        }
        if (col.gameObject.name == "SlowMo")
        {
            print("slow");
            // Time slows to 0.3 and Slowmocam replaces Rccmain until the car exits SlowMo.
            Time.timeScale = 0.3f;
            this.Slowmocam.SetActive(true);
            this.Rccmain.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "SlowMo")
        {
            // Normal time and Rccmain return on exit, whatever Camera value is stored.
            Time.timeScale = 1f;
            this.Rccmain.SetActive(true);
            this.Slowmocam.SetActive(false);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "AI")
        {
            // Cleared only by Start, so it stays true for the rest of the scene.
            PositionScriptMyCar7.crash = true;
            AICarScript.once = false;
        }
    }

    private void OnGUI()
    {
        // Ratios of the screen to 1280 by 800. At 640 by 400, both are 0.5, halving the HUD.
        float rx = Screen.width / this.native_width;
        float ry = Screen.height / this.native_height;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1f));
        GUI.Box(this.PositionR, "Position:" + PositionScriptMyCar7.Position + "/7", this.PositionS);
        GUI.Box(this.LapR, "Lap:" + this.Lap + "/3", this.LapS);
    }

    private void SortArray()
    {
        // Ascending order maps index 6 to place 1 and index 0 to place 7. With counts 1, 2, 3, 4,
        // 5, 6 and 7 and the player at 3, the player is at index 2, which is place 5. IndexOf
        // takes the first match, so ties give the worse place.
        Array.Sort(this.PositionsArray);
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar7.posmycar) == 0)
        {
            PositionScriptMyCar7.Position = 7;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar7.posmycar) == 1)
        {
            PositionScriptMyCar7.Position = 6;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar7.posmycar) == 2)
        {
            PositionScriptMyCar7.Position = 5;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar7.posmycar) == 3)
        {
            PositionScriptMyCar7.Position = 4;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar7.posmycar) == 4)
        {
            PositionScriptMyCar7.Position = 3;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar7.posmycar) == 5)
        {
            PositionScriptMyCar7.Position = 2;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar7.posmycar) == 6)
        {
            PositionScriptMyCar7.Position = 1;
        }
    }

    private void Positions()
    {
        // A new array on each call, with the player's count in slot 0 and the other six static
        // counters behind it.
        this.PositionsArray = new int[7];
        this.PositionsArray[0] = PositionScriptMyCar7.posmycar;
        this.PositionsArray[1] = PositionScriptAICAR2.pos2;
        this.PositionsArray[2] = PositionScriptAICAR3.pos3;
        this.PositionsArray[3] = PositionScriptAICAR4.pos4;
        this.PositionsArray[4] = PositionScriptAICAR5.pos5;
        this.PositionsArray[5] = PositionScriptAICAR6.pos6;
        this.PositionsArray[6] = PositionScript.pos;
    }
}
