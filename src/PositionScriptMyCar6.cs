/*
 * Drives a two-lap race for the player's car. Entries into triggers on Player-tagged objects are
 * counted in a static, and that count is ranked against six counters held by other scripts to give
 * a place from 1 to 7. After more than 894 hits, first place loads NextLevel, and any other place
 * loads GameOver once PositionExit7 has passed 12. Each Update ranks the array built on the
 * previous frame before rebuilding it, so the place lags one frame. Start resets the shared
 * statics, and a trigger named SlowMo slows time and swaps cameras until the car leaves it.
 */
using System;
using UnityEngine;

public class PositionScriptMyCar6 : MonoBehaviour
{
    public Rect PositionR;

    public GUIStyle PositionS;

    public Rect LapR;

    public GUIStyle LapS;

    /// <summary>
    /// Count of trigger entries by Player-tagged objects since Start. The lap switch at 447 and the
    /// finish checks at 894 read it.
    /// </summary>
    public static int posmycar;

    public static bool crash;

    /// <summary>
    /// Place from 1 to 7, where 7 is last, set by SortArray.
    /// </summary>
    public static int Position;

    public int Lap;

    public int[] PositionsArray;

    public GameObject Slowmocam;

    public GameObject Rccmain;

    public static int PositionExit7;

    /// <summary>
    /// PositionR and LapR are laid out at 1280 by 800 and scaled by OnGUI.
    /// </summary>
    private float native_width = 1280f;

    private float native_height = 800f;

    private void Start()
    {
        PlayerPrefs.SetInt("Position", 6);
        PlayerPrefs.SetInt("Restart", 7);
        this.Slowmocam.SetActive(false);
        // Statics carry over from the last scene, so they are zeroed before Update runs.
        PositionScriptMyCar6.PositionExit7 = 0;
        PositionScriptMyCar6.crash = false;
        PositionScriptMyCar6.posmycar = 0;
        PositionScriptMyCar6.Position = 7;
        this.Lap = 1;
    }

    private void Update()
    {
        // The sort acts on last frame's array. If a hit lands before the refill, IndexOf finds no
        // match and the place is kept for that frame.
        this.SortArray();
        this.Positions();
        print(PositionScriptMyCar6.PositionExit7);
        // After more than 894 hits, which is two spans of 447, only first place unlocks Level8.
        if (PositionScriptMyCar6.posmycar > 894 && PositionScriptMyCar6.Position < 2)
        {
            PlayerPrefs.SetInt("Level8", 1);
            Application.LoadLevel("NextLevel");
        }
        // Game over needs PositionExit7 above 12 and any place but first. The AI cars' scripts
        // raise PositionExit7 at each finish.
        if (PositionScriptMyCar6.PositionExit7 > 12 && PositionScriptMyCar6.Position > 1 && PositionScriptMyCar6.posmycar > 894)
        {
            Application.LoadLevel("GameOver");
        }
        // Lap moves to 2 after 447 hits and stays there for the rest of the race, since posmycar
        // only grows.
        if (PositionScriptMyCar6.posmycar > 447)
        {
            this.Lap = 2;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // One per entry, and nothing while remaining inside.
            PositionScriptMyCar6.posmycar += 1;
        }
        if (col.gameObject.name == "SlowMo")
        {
            print("slow");
            // Time runs at 0.3 and Slowmocam replaces Rccmain until the car exits SlowMo.
            Time.timeScale = 0.3f;
            this.Slowmocam.SetActive(true);
            this.Rccmain.SetActive(false);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "SlowMo")
        {
            // On exit, normal time returns and Rccmain comes back, without reading any stored
            // camera choice.
            Time.timeScale = 1f;
            this.Rccmain.SetActive(true);
            this.Slowmocam.SetActive(false);
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "AI")
        {
            // The flag stays set until Start runs again.
            PositionScriptMyCar6.crash = true;
            AICarScript.once = false;
        }
    }

    private void OnGUI()
    {
        // An int screen size over a float base gives float ratios. At 1024 by 768, rx is 0.8 and
        // ry is 0.96.
        float rx = Screen.width / this.native_width;
        float ry = Screen.height / this.native_height;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1f));
        GUI.Box(this.PositionR, "Position:" + PositionScriptMyCar6.Position + "/7", this.PositionS);
        GUI.Box(this.LapR, "Lap:" + this.Lap + "/2", this.LapS);
    }

    private void SortArray()
    {
        // The sort is ascending, so index 6 (the biggest count) is place 1 and index 0 is place 7.
        // With counts 50, 60, 70, 80, 90, 95 and 99 and the player at 60, the player is at index
        // 1, which is place 6. A tied count resolves to the first index, which is the worse place.
        Array.Sort(this.PositionsArray);
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar6.posmycar) == 0)
        {
            PositionScriptMyCar6.Position = 7;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar6.posmycar) == 1)
        {
            PositionScriptMyCar6.Position = 6;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar6.posmycar) == 2)
        {
            PositionScriptMyCar6.Position = 5;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar6.posmycar) == 3)
        {
            PositionScriptMyCar6.Position = 4;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar6.posmycar) == 4)
        {
            PositionScriptMyCar6.Position = 3;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar6.posmycar) == 5)
        {
            PositionScriptMyCar6.Position = 2;
        }
        if (Array.IndexOf(this.PositionsArray, PositionScriptMyCar6.posmycar) == 6)
        {
            PositionScriptMyCar6.Position = 1;
        }
    }

    private void Positions()
    {
        // Replaced on each call. Slot 0 holds the player's count and slots 1 to 6 the other static
        // counters.
        this.PositionsArray = new int[7];
        this.PositionsArray[0] = PositionScriptMyCar6.posmycar;
        this.PositionsArray[1] = PositionScriptAICAR2.pos2;
        this.PositionsArray[2] = PositionScriptAICAR3.pos3;
        this.PositionsArray[3] = PositionScriptAICAR4.pos4;
        this.PositionsArray[4] = PositionScriptAICAR5.pos5;
        this.PositionsArray[5] = PositionScriptAICAR6.pos6;
        this.PositionsArray[6] = PositionScript.pos;
    }
}
