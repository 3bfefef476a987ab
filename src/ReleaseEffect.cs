using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effect shown where a block is released. One pool for every board; BlockEffectManager fills it
/// from the original.
/// </summary>
public class ReleaseEffect : MonoBehaviour
{
	public static ReleaseEffect original;
	public static List<ReleaseEffect> effectList = new List<ReleaseEffect>();
}
