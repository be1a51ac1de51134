using UnityEngine;

/// <summary>
/// A script with no behaviour of its own, added to an object so that a class that is no script
/// can run coroutines on it.
/// </summary>
public class CoroutineRunner : MonoBehaviour
{
}
