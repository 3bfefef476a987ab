using UnityEngine;

/// <summary>
/// Talk event of a stage.
/// </summary>
public class TalkEvent : MonoBehaviour
{
}
