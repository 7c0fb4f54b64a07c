using UnityEngine;

/// <summary>
/// Marks the enemy aircraft carrier; its DamageManager and its mesh make the rest.
/// </summary>
public class AircraftCarrier : MonoBehaviour {
}
