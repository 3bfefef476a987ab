using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effect shown where an enemy takes damage. The board holds the prototype; BlockEffectManager
/// fills the prototype's pool.
/// </summary>
public class DamageEffect : MonoBehaviour
{
	public List<DamageEffect> effectList = new List<DamageEffect>();
}
