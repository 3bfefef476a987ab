using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effect of a line release. The board holds the prototype; BlockEffectManager fills the
/// prototype's pool.
/// </summary>
public class LineReleaseEffect : MonoBehaviour
{
	public List<LineReleaseEffect> effectList = new List<LineReleaseEffect>();
}
