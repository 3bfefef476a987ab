using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Effect shown where a block changes type. One pool for every board; BlockEffectManager fills it
/// from the original.
/// </summary>
public class TypeChangeEffect : MonoBehaviour
{
	public static TypeChangeEffect original;
	public static List<TypeChangeEffect> effectList = new List<TypeChangeEffect>();
}
