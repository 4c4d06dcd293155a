using UnityEngine;

/// <summary>
/// Marks level pieces; LevelBased removes every one that is not a coin when the level loads.
/// </summary>
public class DetectCollision : MonoBehaviour
{
}
