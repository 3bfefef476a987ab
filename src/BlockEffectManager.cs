/*
 * Fills lists of effect objects in advance when the scene starts. Each list is filled by cloning a
 * template with Instantiate and parenting every clone under this object's transform. The
 * ReleaseEffect, EnemyExplosion and TypeChangeEffect lists are static: they are cleared first and
 * take their template from a cached original. The block-related lists belong to templates held by
 * blockManager and are added to without clearing.
 */
using UnityEngine;

public class BlockEffectManager : MonoBehaviour {
	public BlockManager blockManager;
	// Use this for initialization
	void Start () {
		// Size of most lists; the damage and enemy explosion lists use 5 instead.
		int effectMax = 99;
		//爆発エフェクト。
		ReleaseEffect.effectList.Clear();
		if (ReleaseEffect.original == null){
			// Taking element [0] throws if no ReleaseEffect exists, and the result is cached for
			// later Starts.
			ReleaseEffect.original= FindObjectsOfTypeIncludingAssets(typeof(ReleaseEffect))[0] as ReleaseEffect;
		}
		for (int i = 0; i < effectMax; i++){
			ReleaseEffect.effectList.Add(Instantiate(ReleaseEffect.original) as ReleaseEffect);
			// Indexing by i reaches the clone just added because the list was emptied above.
			ReleaseEffect.effectList[i].transform.parent = this.transform;
		}
		
		for (int i = 0; i < effectMax; i++){
			// The template's own list collects its clones, and indexing by i reaches the new clone
			// only when that list starts empty.
			blockManager.lineXReleaseEffect.effectList.Add(Instantiate(blockManager.lineXReleaseEffect) as LineReleaseEffect);
			blockManager.lineXReleaseEffect.effectList[i].transform.parent = this.transform;
		}

		for (int i = 0; i < effectMax; i++){
			blockManager.lineYReleaseEffect.effectList.Add(Instantiate(blockManager.lineYReleaseEffect) as LineReleaseEffect);
			blockManager.lineYReleaseEffect.effectList[i].transform.parent = this.transform;
		}

		for (int i = 0; i < effectMax; i++){
			blockManager.nineReleaseEffect.effectList.Add(Instantiate(blockManager.nineReleaseEffect) as NineReleaseEffect);
			blockManager.nineReleaseEffect.effectList[i].transform.parent = this.transform;
		}
		
		for (int i = 0; i < effectMax; i++){
			blockManager.rainbowBlockEffect.effectList.Add(Instantiate(blockManager.rainbowBlockEffect) as RainbowBlockEffect);
			blockManager.rainbowBlockEffect.effectList[i].transform.parent = this.transform;
		}
		for (int i = 0; i < 5; i++){
			blockManager.damageEffect.effectList.Add(Instantiate(blockManager.damageEffect) as DamageEffect);
			blockManager.damageEffect.effectList[i].transform.parent = this.transform;
		}

		
		//敵爆発エフェクト
		EnemyExplosion.effectList.Clear();
		if (EnemyExplosion.original == null){
			// Same lookup and caching as for ReleaseEffect.
			EnemyExplosion.original = FindObjectsOfTypeIncludingAssets(typeof(EnemyExplosion))[0] as EnemyExplosion;
		}
		for (int i = 0; i < 5; i++){
			EnemyExplosion.effectList.Add(Instantiate(EnemyExplosion.original) as EnemyExplosion);
			EnemyExplosion.effectList[i].transform.parent = this.transform;
		}
		
		
		//置き換わるエフェクト
		TypeChangeEffect.effectList.Clear();
		if (TypeChangeEffect.original == null){
			TypeChangeEffect.original= FindObjectsOfTypeIncludingAssets(typeof(TypeChangeEffect))[0] as TypeChangeEffect;
		}
		for (int i = 0; i < effectMax; i++){
			TypeChangeEffect.effectList.Add(Instantiate(TypeChangeEffect.original) as TypeChangeEffect);
			TypeChangeEffect.effectList[i].transform.parent = this.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
