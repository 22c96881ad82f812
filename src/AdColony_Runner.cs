using UnityEngine;

/// <summary>
/// Holds the inspector AdColony zone that the menu's video button asks about.
/// </summary>
public class AdColony_Runner : MonoBehaviour
{
	public string ZoneId;
}
