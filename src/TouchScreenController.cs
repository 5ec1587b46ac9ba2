using UnityEngine;

/// <summary>
/// Sits on the level's GameSetup object. ClearUI switches it off and ShowUI on again.
/// </summary>
public class TouchScreenController : MonoBehaviour
{
}
