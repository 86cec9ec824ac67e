using UnityEngine;

/// <summary>
/// An item that a level places on the stage.
/// </summary>
public class Collectable : MonoBehaviour
{
}
