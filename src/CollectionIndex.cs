using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One picture of the collection book: its pieces, background and the filter that opens it.
/// </summary>
public class CollectionIndex : MonoBehaviour
{
	//ピース
	public List<Peaces> peacesList;
	//背景
	public UISprite backGround;
	//フィルター
	public GameObject filter;
}
