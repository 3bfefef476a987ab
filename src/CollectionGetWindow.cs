using UnityEngine;

/// <summary>
/// Shown instead of the result window when the collection goal of stage stageNo is met: the
/// picture appears with the pieces already owned uncovered, the won piece's cover fades out, and
/// then the piece is saved and the result window opens.
/// </summary>
public class CollectionGetWindow : MonoBehaviour
{
	//クリアしたステージ番号
	public int stageNo;
	//図鑑
	public CollectionIndex collectionIndex;
	//リザルトウィンドウ
	public ResultWindow resultWindow;

	private Mst_Collection mst_Collection;

	public void PlayAnimation()
	{
		mst_Collection = SaveData.instance.oRMAccessMst.GetCollectionMstStage(stageNo);
		gameObject.SetActive(true);
		collectionIndex.backGround.spriteName = "bg_collection" + (((mst_Collection.Type - 1) % 4) + 1);
		for(int ii = 0; ii < collectionIndex.peacesList.Count; ++ii)
		{
			collectionIndex.peacesList[ii].getWindow = this;
			//獲得済みのピース
			if(SaveData.instance.oRMAccess.GetCollectionTypeNo(mst_Collection.Type, ii + 1) != null)
			{
				collectionIndex.peacesList[ii].backGroundOff();
			}
		}
		//獲得したピースを消す
		if(mst_Collection.No <= collectionIndex.peacesList.Count)
		{
			collectionIndex.peacesList[mst_Collection.No - 1].backGroundOffAnimation();
		}
		else
		{
			EndAnimation();
		}
	}

	public void EndAnimation()
	{
		//ピースを保存
		SaveData.instance.oRMAccess.UpdateCollection(mst_Collection.Type, mst_Collection.No);
		gameObject.SetActive(false);
		resultWindow.Open();
	}
}
