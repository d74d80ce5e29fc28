using UnityEngine;

/// <summary>
/// Nc blink disable delay active.
/// 
/// </summary>
public class NcDisableDelayActive : MonoBehaviour
{
}
