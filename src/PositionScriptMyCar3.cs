/*
 * Tracks a four-lap race for the player's car: it counts entries into triggers on objects tagged
 * Player, ranks that count against six counters held by other scripts, and loads NextLevel or
 * GameOver once the count passes 1788. Update ranks, with SortArray, the array that Positions
 * built on the previous frame and then rebuilds it, so the place shown is one frame behind. The
 * count, place, crash flag and PositionExit4 are static and shared with other scripts, and Start
 * clears them on each scene load. A trigger named SlowMo slows time and swaps cameras until the
 * car leaves it, and OnGUI draws the place and the lap.
 */
using System;
using UnityEngine;

public class PositionScriptMyCar3 : MonoBehaviour
{
    public Rect PositionR;

    public GUIStyle PositionS;

    public Rect LapR;

    public GUIStyle LapS;

    /// <summary>
    /// Count of trigger entries by Player-tagged objects since Start. It drives the lap number and
    /// the finish checks and fills slot 0 of PositionsArray.
    /// </summary>
    public static int posmycar;

    public static bool crash;

    /// <summary>
    /// Place from 1 (best) to 7 (last), written only by SortArray and Start.
    /// </summary>
    public static int Position;

    public int Lap;

    public int[] PositionsArray;

    public GameObject Slowmocam;

    public GameObject Rccmain;

    public static int PositionExit4;

    public GameObject Secondary;

    /// <summary>
    /// PositionR and LapR are given in this 1280 by 800 space, and OnGUI stretches it to the
    /// screen.
    /// </summary>
    private float native_width = 1280f;

    private float native_height = 800f;

    private void Start()
    {
        PlayerPrefs.SetInt("Position", 3);
        PlayerPrefs.SetInt("Restart", 4);
        this.Slowmocam.SetActive(false);
        // Statics outlive a scene load, so they are reset here before the first Update reads them.
        PositionScriptMyCar3.PositionExit4 = 0;
        this.Secondary.SetActive(false);
        PositionScriptMyCar3.crash = false;
        PositionScriptMyCar3.posmycar = 0;
        PositionScriptMyCar3.Position = 7;
        this.Lap = 1;
    }

    private void Update()
    {
        // Ranking runs before the refill, so it sorts last frame's array. A hit counted since then
        // means IndexOf finds no match, and the place is kept for that frame.
        this.SortArray();
        this.Positions();
        print(PositionScriptMyCar3.PositionExit4);
        // Past 1788 hits, only places 1 and 2 win, setting Level5, Day and UnlockAll to 1.
        if (PositionScriptMyCar3.posmycar > 1788 && PositionScriptMyCar3.Position < 3)
        {
            PlayerPrefs.SetInt("Level5", 1);
            PlayerPrefs.SetInt("Day", 1);
            PlayerPrefs.SetInt("UnlockAll", 1);
            Application.LoadLevel("NextLevel");
        }
        // Game over needs PositionExit4 above 25, place 3 or worse and more than 1788 hits.
        // The AI cars' scripts raise PositionExit4 at each finish.
        if (PositionScriptMyCar3.PositionExit4 > 25 && PositionScriptMyCar3.Position > 2 && PositionScriptMyCar3.posmycar > 1788)
        {
            Application.LoadLevel("GameOver");
        }
        // The ranges overlap, and the last match wins. At 898 hits lap 2 is set and then replaced
        // by lap 3. At 1350, lap 3 gives way to lap 4. Past 1352 only the last check matches.
        if (PositionScriptMyCar3.posmycar > 447 && PositionScriptMyCar3.posmycar < 901)
        {
            this.Lap = 2;
        }
        if (PositionScriptMyCar3.posmycar > 894 && PositionScriptMyCar3.posmycar < 1353)
        {
            this.Lap = 3;
        }
        if (PositionScriptMyCar3.posmycar > 1341)
        {
            this.Lap = 4;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Each entry adds one, and staying inside the trigger adds nothing more.
            PositionScriptMyCar3.posmycar += 1;
        }
        if (col.gameObject.name == "SlowMo")
        {
            print("slow");
            // Time runs at 0.3 of normal speed, and Slowmocam shows instead of Rccmain until the
            // exit handler restores them.
            Time.timeScale = 0.3f;
            this.Slowmocam.SetActive(true);
            this.Rccmain.SetActive(false);
        }
        if (col.gameObject.tag == "Coins")
        {
            print("shouldincrease");
            DontDestroy.CollectedCoins += 1;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "SlowMo")
        {
            Time.timeScale = 1f;
            this.Slowmocam.SetActive(false);
            // Which camera comes back depends on the Camera value stored in PlayerPrefs at the
            // moment of exit: 1 restores Rccmain and 2 restores Secondary.
            if (PlayerPrefs.GetInt("Camera") == 1)
            {
                this.Rccmain.SetActive(true);
            }
            if (PlayerPrefs.GetInt("Camera") == 2)
            {
                this.Secondary.SetActive(true);
            }
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "AI")
        {
            // Stays true for the rest of the scene, since only Start clears it.
            PositionScriptMyCar3.crash = true;
            AICarScript.once = false;
        }
    }

    private void OnGUI()
    {
        // Float ratios of the real screen to 1280 by 800. At 2560 by 1600 both are 2, doubling
        // every Rect and font.
        float rx = Screen.width / this.native_width;
        float ry = Screen.height / this.native_height;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1f));
        GUI.Box(this.PositionR, "Position:" + PositionScriptMyCar3.Position + "/7", this.PositionS);
        GUI.Box(this.LapR, "Lap:" + this.Lap + "/4", this.LapS);
    }

    private void SortArray()
    {
        // The ascending sort puts the highest count at index 6, which is place 1, and the lowest
        // at index 0, which is place 7. With counts 5, 9, 12, 12, 20, 30 and 40 and the player at
        // 12, IndexOf finds the first 12 at index 2, so the player is placed 5th rather than 4th.
        Array.Sort(this.PositionsArray);
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar3.posmycar) == 0)
        {
            PositionScriptMyCar3.Position = 7;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar3.posmycar) == 1)
        {
            PositionScriptMyCar3.Position = 6;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar3.posmycar) == 2)
        {
            PositionScriptMyCar3.Position = 5;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar3.posmycar) == 3)
        {
            PositionScriptMyCar3.Position = 4;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar3.posmycar) == 4)
        {
            PositionScriptMyCar3.Position = 3;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar3.posmycar) == 5)
        {
            PositionScriptMyCar3.Position = 2;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar3.posmycar) == 6)
        {
            PositionScriptMyCar3.Position = 1;
        }
    }

    private void Positions()
    {
        // A new seven-slot array on each call. The player's count goes in slot 0, and the six
        // other static counters fill the rest unsorted.
        this.PositionsArray = new int[7];
        this.PositionsArray[0] = PositionScriptMyCar3.posmycar;
        this.PositionsArray[1] = PositionScriptAICAR2.pos2;
        this.PositionsArray[2] = PositionScriptAICAR3.pos3;
        this.PositionsArray[3] = PositionScriptAICAR4.pos4;
        this.PositionsArray[4] = PositionScriptAICAR5.pos5;
        this.PositionsArray[5] = PositionScriptAICAR6.pos6;
        this.PositionsArray[6] = PositionScript.pos;
    }
}
