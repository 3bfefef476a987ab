using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effect of a release of the nine blocks around one. The board holds the prototype;
/// BlockEffectManager fills the prototype's pool.
/// </summary>
public class NineReleaseEffect : MonoBehaviour
{
	public List<NineReleaseEffect> effectList = new List<NineReleaseEffect>();
}
