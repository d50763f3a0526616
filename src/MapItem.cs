using UnityEngine;

/// <summary>
/// An item of a screen whose scene is not in the code; only its event delegate names it.
/// </summary>
public class MapItem : MonoBehaviour
{
}
