using UnityEngine;

/// <summary>
/// A component with no fields or methods of its own.
/// </summary>
public class ClingObj : MonoBehaviour
{
}
