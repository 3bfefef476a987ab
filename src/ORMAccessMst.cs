using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;
#if UNITY_IPHONE
#endif

public class Mst_Collection {
	
	[PrimaryKey]
	public int Type { get; set; }
	public int No { get; set; }
	public int Stage { get; set; }
	public int Conditions { get; set; }
	public int ConditionsColor { get; set; }
	public int Value { get; set; }
	public int Conditions2 { get; set; }
	public int ConditionsColor2 { get; set; }
	public int Value2 { get; set; }
	public int Count {get; set; }
	public string Description { get; set; }
}

public class ORMAccessMst : MonoBehaviour {
	
    public TextAsset database;
    public SimpleSQLManager dbManager;
	const int DBver = 5;	// マスターデータベースのバージョン
	const string FileUnit = ".bytes";

    private static bool objCreated = false;
	
	void Awake() {
        if (!objCreated) {
			DontDestroyOnLoad(gameObject);
			objCreated = true;
        } else {
			Destroy(gameObject);
        }			
		
		if(PlayerPrefs.GetInt("DBVer", 1) < DBver)	// 通常時はこれに引っかからず通る。
		{
			string FilePath = Application.persistentDataPath + "/" + this.database.name + FileUnit;
			if(FileCopy(FilePath, this.database.bytes)) {
				PlayerPrefs.SetInt("DBVer", DBver);		// マスターデータベースのバージョンセット
			}
		}
    }
	
	public List<Mst_Collection> GetCollectionMstTypeCount() {

		string sql = " SELECT *, count(*) as Count FROM Mst_Collection GROUP BY Type order by Type asc ";
        List<Mst_Collection> returns = dbManager.Query<Mst_Collection>(sql);
		if(returns.Count >= 1) {
			return returns;
		}
		return null;
	}
	
	public List<Mst_Collection> GetCollectionMstType(int type) {
		
		string sql = " SELECT * FROM Mst_Collection where Type = ?";
        List<Mst_Collection> returns = dbManager.Query<Mst_Collection>(sql, type);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Mst_Collection>();
	}

	public Mst_Collection GetCollectionMstStage(int stage) {
		
		string sql = " SELECT * FROM Mst_Collection where Stage = ?";
        List<Mst_Collection> returns = dbManager.Query<Mst_Collection>(sql, stage);
		if(returns.Count >= 1) {
			return returns[0];
		}
		return null;
	}

	public Mst_Collection GetCollectionMstTypeno(string type, string no) {
		
		string sql = " SELECT * FROM Mst_Collection where Type = ? AND No = ?";
		List<Mst_Collection> returns = dbManager.Query<Mst_Collection>(sql, type, no);
		if(returns.Count >= 1) {
			return returns[0];
		}
		return null;
	}

	public bool FileCopy(string path, byte[] bytes)
	{
		try{     

					using System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
					fileStream.Write(bytes, 0, bytes.Length);
					fileStream.Close();
					return true;
		} 
		catch(System.Exception e)
		{
			Debug.Log(e);
			Debug.Log("データベース読み込み失敗");
			return false;
		}
	}
}
