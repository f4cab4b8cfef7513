using UnityEngine;

/// <summary>
/// AI car driver; once is cleared when the player's car hits an AI car.
/// </summary>
public class AICarScript : MonoBehaviour {

	public static bool once;
}
