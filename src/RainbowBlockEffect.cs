using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effect of a rainbow block. The board holds the prototype; BlockEffectManager fills the
/// prototype's pool.
/// </summary>
public class RainbowBlockEffect : MonoBehaviour
{
	public List<RainbowBlockEffect> effectList = new List<RainbowBlockEffect>();
}
