/*
 * Counts how often the player's car enters triggers on objects tagged Player, ranks that count
 * against six counters held by other scripts, and ends the race by loading NextLevel or GameOver.
 * Each Update first ranks, with SortArray, the array that Positions filled on the previous frame,
 * and only then refills it, so the place shown lags the counters by one frame. The count, place,
 * crash flag and PositionExit3 are static, so other scripts can read or raise them, and Start
 * resets them when the scene loads. OnGUI draws the place and lap, and a trigger named SlowMo
 * slows time and swaps cameras while the car is inside it.
 */
using System;
using UnityEngine;

public class PositionScriptMyCar2 : MonoBehaviour
{
    public Rect PositionR;

    public GUIStyle PositionS;

    public Rect LapR;

    public GUIStyle LapS;

    /// <summary>
    /// Count of trigger entries by Player-tagged objects since Start. The lap and finish thresholds
    /// compare against it, and it fills slot 0 of PositionsArray.
    /// </summary>
    public static int posmycar;

    public static bool crash;

    /// <summary>
    /// Place from 1 to 7, where 7 is last. SortArray sets it, and Update and OnGUI read it.
    /// </summary>
    public static int Position;

    public int Lap;

    public int[] PositionsArray;

    public GameObject Slowmocam;

    public GameObject Rccmain;

    public static int PositionExit3;

    public GameObject Secondary;

    /// <summary>
    /// Reference resolution in which PositionR and LapR are laid out. OnGUI scales from it to the
    /// real screen.
    /// </summary>
    private float native_width = 1280f;

    private float native_height = 800f;

    private void Start()
    {
        PlayerPrefs.SetInt("Position", 2);
        PlayerPrefs.SetInt("Restart", 3);
        this.Slowmocam.SetActive(false);
        this.Secondary.SetActive(false);
        // Static fields keep their values across scene loads, so the counters and flags are
        // cleared here before the first Update.
        PositionScriptMyCar2.PositionExit3 = 0;
        PositionScriptMyCar2.crash = false;
        PositionScriptMyCar2.posmycar = 0;
        // The car counts as last until SortArray ranks the counters.
        PositionScriptMyCar2.Position = 7;
        this.Lap = 1;
    }

    private void Update()
    {
        // The ranking uses last frame's array. If a trigger raised posmycar in between, IndexOf
        // finds no match and the place stays as it was for that frame.
        this.SortArray();
        this.Positions();
        print(PositionScriptMyCar2.PositionExit3);
        // Past 1341 hits, places 1 to 3 set Level4 and load NextLevel.
        if (PositionScriptMyCar2.posmycar > 1341 && PositionScriptMyCar2.Position < 4)
        {
            PlayerPrefs.SetInt("Level4", 1);
            Application.LoadLevel("NextLevel");
        }
        // Game over needs more than 20 in PositionExit3 as well as a place of 4 or worse past
        // 1341; the AI cars' scripts raise PositionExit3 at each finish.
        if (PositionScriptMyCar2.PositionExit3 > 20 && PositionScriptMyCar2.Position > 3 && PositionScriptMyCar2.posmycar > 1341)
        {
            Application.LoadLevel("GameOver");
        }
        // Both lap checks run in order and the later one wins. At 900 hits the first sets lap 2
        // and the second sets lap 3. At 500 only the first matches, giving lap 2.
        if (PositionScriptMyCar2.posmycar > 447 && PositionScriptMyCar2.posmycar < 1352)
        {
            this.Lap = 2;
        }
        if (PositionScriptMyCar2.posmycar > 894)
        {
            this.Lap = 3;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // Only entries are counted, so staying inside a trigger adds nothing.
            PositionScriptMyCar2.posmycar += 1;
        }
        if (col.gameObject.name == "SlowMo")
        {
            print("slow");
            // Time runs at 30 percent, and Slowmocam replaces Rccmain until OnTriggerExit.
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
            // The camera choice is read from PlayerPrefs on exit, so a value stored during the
            // slow motion takes effect here.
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
            // Nothing in this class clears the flag until the next Start.
            PositionScriptMyCar2.crash = true;
            AICarScript.once = false;
        }
    }

    private void OnGUI()
    {
        // An int divided by a float gives a float ratio. At 1920 by 1080, rx is 1.5 and ry is
        // 1.35, so the 1280 by 800 layout fills the screen.
        float rx = Screen.width / this.native_width;
        float ry = Screen.height / this.native_height;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1f));
        GUI.Box(this.PositionR, "Position:" + PositionScriptMyCar2.Position + "/7", this.PositionS);
        GUI.Box(this.LapR, "Lap:" + this.Lap + "/3", this.LapS);
    }

    private void SortArray()
    {
        // The sort is ascending, so the largest count lands at index 6, which maps to place 1.
        // With counts 10, 20, 30, 40, 50, 60 and 70 and the player at 50, the player is at index
        // 4, which is place 3. IndexOf returns the first match, so on a tied count the player
        // takes the worse place.
        Array.Sort(this.PositionsArray);
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar2.posmycar) == 0)
        {
            PositionScriptMyCar2.Position = 7;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar2.posmycar) == 1)
        {
            PositionScriptMyCar2.Position = 6;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar2.posmycar) == 2)
        {
            PositionScriptMyCar2.Position = 5;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar2.posmycar) == 3)
        {
            PositionScriptMyCar2.Position = 4;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar2.posmycar) == 4)
        {
            PositionScriptMyCar2.Position = 3;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar2.posmycar) == 5)
        {
            PositionScriptMyCar2.Position = 2;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar2.posmycar) == 6)
        {
            PositionScriptMyCar2.Position = 1;
        }
    }

    private void Positions()
    {
        // A fresh array is built on each call. Slot 0 holds the player's count and slots 1 to 6
        // the static counters of the other scripts, and SortArray reorders it on the next frame.
        this.PositionsArray = new int[7];
        this.PositionsArray[0] = PositionScriptMyCar2.posmycar;
        this.PositionsArray[1] = PositionScriptAICAR2.pos2;
        this.PositionsArray[2] = PositionScriptAICAR3.pos3;
        this.PositionsArray[3] = PositionScriptAICAR4.pos4;
        this.PositionsArray[4] = PositionScriptAICAR5.pos5;
        this.PositionsArray[5] = PositionScriptAICAR6.pos6;
        this.PositionsArray[6] = PositionScript.pos;
    }
}
