/*
 * Runs a five-lap race for the player's car. Entries into triggers on Player-tagged objects raise
 * a static count, and that count is ranked against six counters held by other scripts to give a
 * place from 1 to 7. Past 2235 hits, Update loads NextLevel for places 1 and 2, or GameOver once
 * PositionExit5 has passed 30. Update sorts the array that Positions built on the previous frame
 * before rebuilding it, so the place trails by one frame. Start resets the shared statics, and a
 * trigger named SlowMo slows time and switches cameras.
 */
using System;
using UnityEngine;

public class PositionScriptMyCar4 : MonoBehaviour
{
    public Rect PositionR;

    public GUIStyle PositionS;

    public Rect LapR;

    public GUIStyle LapS;

    /// <summary>
    /// Count of trigger entries by Player-tagged objects since Start, shared through a static so
    /// other scripts can read it.
    /// </summary>
    public static int posmycar;

    public static bool crash;

    /// <summary>
    /// Place from 1 to 7, where 1 is first, computed from the sorted counters.
    /// </summary>
    public static int Position;

    public int Lap;

    public int[] PositionsArray;

    public GameObject Slowmocam;

    public GameObject Rccmain;

    public static int PositionExit5;

    public GameObject Secondary;

    /// <summary>
    /// Reference layout size. OnGUI scales PositionR and LapR from it.
    /// </summary>
    private float native_width = 1280f;

    private float native_height = 800f;

    private void Start()
    {
        PlayerPrefs.SetInt("Position", 4);
        PlayerPrefs.SetInt("Restart", 5);
        this.Slowmocam.SetActive(false);
        // Static values persist from a previous scene, so these resets must run before Update
        // ranks anything.
        PositionScriptMyCar4.PositionExit5 = 0;
        PositionScriptMyCar4.crash = false;
        PositionScriptMyCar4.posmycar = 0;
        PositionScriptMyCar4.Position = 7;
        this.Lap = 1;
    }

    private void Update()
    {
        // SortArray ranks the array left by the previous Positions call. A hit that arrives before
        // the next refill leaves the player's value missing from it, and the place is unchanged
        // for that frame.
        this.SortArray();
        this.Positions();
        print(PositionScriptMyCar4.PositionExit5);
        // Past 2235 hits, places 1 and 2 set Level6 and load NextLevel.
        if (PositionScriptMyCar4.posmycar > 2235 && PositionScriptMyCar4.Position < 3)
        {
            PlayerPrefs.SetInt("Level6", 1);
            Application.LoadLevel("NextLevel");
        }
        // Game over needs PositionExit5 above 30 and any place below the two that win. The AI cars'
        // scripts raise PositionExit5 at each finish.
        if (PositionScriptMyCar4.PositionExit5 > 30 && PositionScriptMyCar4.Position > 2 && PositionScriptMyCar4.posmycar > 2235)
        {
            Application.LoadLevel("GameOver");
        }
        // Lap checks run top to bottom, and the last one that matches sets the value. At 1800
        // hits, lap 4 is set first and then replaced by lap 5. At 600, only the first check
        // matches, giving lap 2.
        if (PositionScriptMyCar4.posmycar > 447 && PositionScriptMyCar4.posmycar < 902)
        {
            this.Lap = 2;
        }
        if (PositionScriptMyCar4.posmycar > 894 && PositionScriptMyCar4.posmycar < 1353)
        {
            this.Lap = 3;
        }
        if (PositionScriptMyCar4.posmycar > 894 && PositionScriptMyCar4.posmycar < 1353)
        {
            this.Lap = 3;
        }
        if (PositionScriptMyCar4.posmycar > 1341 && PositionScriptMyCar4.posmycar < 1804)
        {
            this.Lap = 4;
        }
        if (PositionScriptMyCar4.posmycar > 1788)
        {
            this.Lap = 5;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // One per entry, and none for staying inside a trigger.
            PositionScriptMyCar4.posmycar += 1;
        }
        if (col.gameObject.name == "SlowMo")
        {
            print("slow");
            // Time slows to 0.3 and Slowmocam replaces Rccmain until the car leaves the SlowMo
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
            Time.timeScale = 1f;
            // Each camera branch both brings back its own camera and switches Slowmocam off, so
            // the stored Camera value decides which view returns.
            if (PlayerPrefs.GetInt("Camera") == 1)
            {
                this.Rccmain.SetActive(true);
                this.Slowmocam.SetActive(false);
            }
            if (PlayerPrefs.GetInt("Camera") == 2)
            {
                this.Secondary.SetActive(true);
                this.Slowmocam.SetActive(false);
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "AI")
        {
            // The flag is set on contact with an AI-tagged object and cleared only in Start.
            PositionScriptMyCar4.crash = true;
            AICarScript.once = false;
        }
    }

    private void OnGUI()
    {
        // Screen size over 1280 by 800 as float ratios. At 1280 by 720, rx is 1 and ry is 0.9,
        // squashing the layout vertically.
        float rx = Screen.width / this.native_width;
        float ry = Screen.height / this.native_height;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1f));
        GUI.Box(this.PositionR, "Position:" + PositionScriptMyCar4.Position + "/7", this.PositionS);
        GUI.Box(this.LapR, "Lap:" + this.Lap + "/5", this.LapS);
    }

    private void SortArray()
    {
        // After the ascending sort, index 6 (the largest count) is place 1 and index 0 is place 7.
        // With counts 100, 200, 300, 400, 500, 600 and 700 and the player at 700, the player is at
        // index 6, which is place 1. Because IndexOf returns the first match, a tie puts the
        // player at the lower index and the worse place.
        Array.Sort(this.PositionsArray);
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar4.posmycar) == 0)
        {
            PositionScriptMyCar4.Position = 7;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar4.posmycar) == 1)
        {
            PositionScriptMyCar4.Position = 6;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar4.posmycar) == 2)
        {
            PositionScriptMyCar4.Position = 5;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar4.posmycar) == 3)
        {
            PositionScriptMyCar4.Position = 4;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar4.posmycar) == 4)
        {
            PositionScriptMyCar4.Position = 3;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar4.posmycar) == 5)
        {
            PositionScriptMyCar4.Position = 2;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar4.posmycar) == 6)
        {
            PositionScriptMyCar4.Position = 1;
        }
    }

    private void Positions()
    {
        // A fresh array per call. Slot 0 is the player's count and slots 1 to 6 are read from the
        // other static counters.
        this.PositionsArray = new int[7];
        this.PositionsArray[0] = PositionScriptMyCar4.posmycar;
        this.PositionsArray[1] = PositionScriptAICAR2.pos2;
        this.PositionsArray[2] = PositionScriptAICAR3.pos3;
        this.PositionsArray[3] = PositionScriptAICAR4.pos4;
        this.PositionsArray[4] = PositionScriptAICAR5.pos5;
        this.PositionsArray[5] = PositionScriptAICAR6.pos6;
        this.PositionsArray[6] = PositionScript.pos;
    }
}
