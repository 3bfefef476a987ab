using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effect shown where an enemy explodes. One pool for every board; BlockEffectManager fills it from
/// the original.
/// </summary>
public class EnemyExplosion : MonoBehaviour
{
	public static EnemyExplosion original;
	public static List<EnemyExplosion> effectList = new List<EnemyExplosion>();
}
