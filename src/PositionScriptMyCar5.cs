/*
 * Handles a one-lap race for the player's car. Entries into triggers on Player-tagged objects are
 * counted in a static, and that count is ranked against six counters held by other scripts to give
 * a place from 1 to 7. After more than 447 hits only first place loads NextLevel, and any other
 * place loads GameOver once PositionExit6 has passed 6. Update sorts the array that Positions
 * filled on the previous frame and then refills it, so the place lags by one frame. Start clears
 * the shared statics, and a trigger named SlowMo slows time and swaps the main camera for
 * Slowmocam.
 */
using System;
using UnityEngine;

public class PositionScriptMyCar5 : MonoBehaviour
{
    public Rect PositionR;

    public GUIStyle PositionS;

    public Rect LapR;

    public GUIStyle LapS;

    /// <summary>
    /// Count of trigger entries by Player-tagged objects since Start. The single finish check
    /// compares it with 447.
    /// </summary>
    public static int posmycar;

    public static bool crash;

    /// <summary>
    /// Place from 1 (best) to 7, set by SortArray from last frame's counters.
    /// </summary>
    public static int Position;

    /// <summary>
    /// Set to 1 in Start and never changed here, so the HUD shows Lap 1/1 throughout.
    /// </summary>
    public int Lap;

    public int[] PositionsArray;

    public GameObject Slowmocam;

    public GameObject Rccmain;

    public static int PositionExit6;

    /// <summary>
    /// Layout space for PositionR and LapR, scaled to the real screen in OnGUI.
    /// </summary>
    private float native_width = 1280f;

    private float native_height = 800f;

    private void Start()
    {
        PlayerPrefs.SetInt("Position", 5);
        PlayerPrefs.SetInt("Restart", 6);
        this.Slowmocam.SetActive(false);
        // Statics survive scene loads, so these resets keep the previous race's values out of this
        // one.
        PositionScriptMyCar5.PositionExit6 = 0;
        PositionScriptMyCar5.crash = false;
        PositionScriptMyCar5.posmycar = 0;
        PositionScriptMyCar5.Position = 7;
        this.Lap = 1;
    }

    private void Update()
    {
        // Ranking before refilling means the place shown is from last frame's counters. A count
        // that changed in between is not found by IndexOf, so the place holds for that frame.
        this.SortArray();
        this.Positions();
        print(PositionScriptMyCar5.PositionExit6);
        // Only first place past 447 hits sets Level7 and loads NextLevel.
        if (PositionScriptMyCar5.posmycar > 447 && PositionScriptMyCar5.Position < 2)
        {
            PlayerPrefs.SetInt("Level7", 1);
            Application.LoadLevel("NextLevel");
        }
        // Game over needs PositionExit6 above 6 and any place but first. The AI cars' scripts
        // raise PositionExit6 at each finish.
        if (PositionScriptMyCar5.PositionExit6 > 6 && PositionScriptMyCar5.Position > 1 && PositionScriptMyCar5.posmycar > 447)
        {
            Application.LoadLevel("GameOver");
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // One per entry, and nothing for remaining inside a trigger.
            PositionScriptMyCar5.posmycar += 1;
        }
        if (col.gameObject.name == "SlowMo")
        {
            print("slow");
            // Time drops to 0.3 and Slowmocam replaces Rccmain until the car exits the SlowMo
            // trigger.
            Time.timeScale = 0.3f;
            this.Slowmocam.SetActive(true);
            this.Rccmain.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "SlowMo")
        {
            // Leaving SlowMo restores normal time and always brings Rccmain back, whatever Camera
            // value is stored.
            Time.timeScale = 1f;
            this.Rccmain.SetActive(true);
            this.Slowmocam.SetActive(false);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "AI")
        {
            // Remains true until the next Start, since nothing else in this class clears it.
            PositionScriptMyCar5.crash = true;
            AICarScript.once = false;
        }
    }

    private void OnGUI()
    {
        // Float ratios of the screen to 1280 by 800. At 1920 by 1200, both are 1.5.
        float rx = Screen.width / this.native_width;
        float ry = Screen.height / this.native_height;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1f));
        GUI.Box(this.PositionR, "Position:" + PositionScriptMyCar5.Position + "/7", this.PositionS);
        GUI.Box(this.LapR, "Lap:" + this.Lap + "/1", this.LapS);
    }

    private void SortArray()
    {
        // Ascending order puts the highest count at index 6, which is place 1. With counts 0, 3,
        // 8, 8, 15, 21 and 40 and the player at 8, IndexOf finds the first 8 at index 2, which is
        // place 5, because ties go to the lower index.
        Array.Sort(this.PositionsArray);
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar5.posmycar) == 0)
        {
            PositionScriptMyCar5.Position = 7;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar5.posmycar) == 1)
        {
            PositionScriptMyCar5.Position = 6;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar5.posmycar) == 2)
        {
            PositionScriptMyCar5.Position = 5;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar5.posmycar) == 3)
        {
            PositionScriptMyCar5.Position = 4;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar5.posmycar) == 4)
        {
            PositionScriptMyCar5.Position = 3;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar5.posmycar) == 5)
        {
            PositionScriptMyCar5.Position = 2;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar5.posmycar) == 6)
        {
            PositionScriptMyCar5.Position = 1;
        }
    }

    private void Positions()
    {
        // Built anew on each call, with the player's count in slot 0 and the six other static
        // counters after it, unsorted until the next SortArray.
        this.PositionsArray = new int[7];
        this.PositionsArray[0] = PositionScriptMyCar5.posmycar;
        this.PositionsArray[1] = PositionScriptAICAR2.pos2;
        this.PositionsArray[2] = PositionScriptAICAR3.pos3;
        this.PositionsArray[3] = PositionScriptAICAR4.pos4;
        this.PositionsArray[4] = PositionScriptAICAR5.pos5;
        this.PositionsArray[5] = PositionScriptAICAR6.pos6;
        this.PositionsArray[6] = PositionScript.pos;
    }
}
