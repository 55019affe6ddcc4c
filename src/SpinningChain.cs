using UnityEngine;

public class SpinningChain : MonoBehaviour
{
}
