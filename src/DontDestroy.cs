using UnityEngine;

/// <summary>
/// Kept across scenes: the coins the player has collected, raised by the player car scripts.
/// </summary>
public class DontDestroy : MonoBehaviour {

	public static int CollectedCoins;
}
