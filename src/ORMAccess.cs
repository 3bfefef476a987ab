using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;
#if UNITY_IPHONE
#endif
using Tapa.Common;
using Facebook.MiniJSON;

public class Tbl_Stage {
	
	[PrimaryKey]
	public int	Game_Mode { get; set; }
	public int	Stage_Id { get; set; }
	public int Stage_Data { get; set; }
}

public class Tbl_Data_Int {
	
	[PrimaryKey]
	public int	Id { get; set; }
	
	public int Data { get; set; }
}

public class Tbl_Data_Str {
	
	[PrimaryKey]
	public int	Id { get; set; }
	
	public string Data { get; set; }
}


public class Tbl_Score {
	
	public int	Score { get; set; }
	public string Name { get; set; }
	public string CountryCode { get; set; }
	public string InsertTime { get; set; }
}

public class Tbl_Collection {
	
	[PrimaryKey]
	public int	Type { get; set; }
	public int	No { get; set; }
}

public class ORMAccess : MonoBehaviour {
	
    public SimpleSQLManager dbManager;
	
    private static bool objCreated = false;
    void Awake() {
        if (!objCreated){
            DontDestroyOnLoad(gameObject);
            objCreated = true;
        }else{
            Destroy(gameObject);
        }				
	}

	public Tbl_Stage GetStage(int gamemode, int stageid) {
		
		string sql = " SELECT * FROM Tbl_Stage where Game_Mode = ? and Stage_id = ?";
        List<Tbl_Stage> returns = dbManager.Query<Tbl_Stage>(sql,gamemode, stageid);
		if(returns.Count >= 1) {
			return returns[0];
		}
		return new Tbl_Stage();
	}
	
	public List<Tbl_Stage> GetStageList(int gamemode) {
		
		string sql = " SELECT * FROM Tbl_Stage where Game_Mode = ?";
        List<Tbl_Stage> returns = dbManager.Query<Tbl_Stage>(sql, gamemode);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Stage>();
	}

	public void UpdateStage (int gamemode, int stage, int stagestatus) {

		string sql = " SELECT * FROM Tbl_Stage where Game_Mode = ? and Stage_Id = ? ";
        List<Tbl_Stage> returns = dbManager.Query<Tbl_Stage>(sql, gamemode, stage);
		if(returns.Count > 0) {
			sql = " Update Tbl_Stage set Stage_Data = ?  Where   Game_Mode = ? and Stage_Id = ?";
			dbManager.Execute(sql, stagestatus, gamemode, stage);
		} else {
			sql = " INSERT INTO Tbl_Stage VALUES(?, ?, ?);";
			dbManager.Execute(sql, gamemode, stage, stagestatus);
		}
	}
	
	public List<Tbl_Data_Int> GetDataInt() {
		
		string sql = " SELECT * FROM Tbl_Data_Int ";
        List<Tbl_Data_Int> returns = dbManager.Query<Tbl_Data_Int>(sql);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Data_Int>();
	}

	public Tbl_Data_Int GetDataInt(int id) {
		
		string sql = " SELECT * FROM Tbl_Data_Int Where ID = ?";
        List<Tbl_Data_Int> returns = dbManager.Query<Tbl_Data_Int>(sql, id);
		if(returns.Count >= 1) {
			return returns[0];
		}
		return new Tbl_Data_Int();
	}

	public void UpdateDataInt (int id, int data) {

		string sql = " SELECT * FROM Tbl_Data_Int where Id = ? ";
        List<Tbl_Data_Int> returns = dbManager.Query<Tbl_Data_Int>(sql, id);
		if(returns.Count > 0) {
			sql = " Update Tbl_Data_Int set Data = ?  Where Id = ?";
			dbManager.Execute(sql, data, id);
		} else {
			sql = " INSERT INTO Tbl_Data_Int VALUES(?, ?);";
			dbManager.Execute(sql, id, data);
		}
	}

	public List<Tbl_Data_Str> GetDataStr() {
		
		string sql = " SELECT * FROM Tbl_Data_Str ";
        List<Tbl_Data_Str> returns = dbManager.Query<Tbl_Data_Str>(sql);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Data_Str>();
	}

	public Tbl_Data_Str GetDataStr(int id) {
		
		string sql = " SELECT * FROM Tbl_Data_Str Where ID = ?";
        List<Tbl_Data_Str> returns = dbManager.Query<Tbl_Data_Str>(sql, id);
		if(returns.Count >= 1) {
			return returns[0];
		}
		return new Tbl_Data_Str();
	}
	
	public void UpdateDataStr (int id, string data) {

		string sql = " SELECT * FROM Tbl_Data_Str where Id = ? ";
        List<Tbl_Data_Str> returns = dbManager.Query<Tbl_Data_Str>(sql, id);
		if(returns.Count > 0) {
			sql = " Update Tbl_Data_Str set Data = ?  Where Id = ?";
			dbManager.Execute(sql, data, id);
		} else {
			sql = " INSERT INTO Tbl_Data_Str VALUES(?, ?);";
			dbManager.Execute(sql, id, data);
		}
	}
	
	public List<Tbl_Score> GetDataScore() {
		
		string sql = " SELECT * FROM Tbl_Score order by Score desc ";
        List<Tbl_Score> returns = dbManager.Query<Tbl_Score>(sql);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Score>();
	}

	public List<Tbl_Collection> GetCollection() {

		string sql = " SELECT * FROM Tbl_Collection order by Type asc";
        List<Tbl_Collection> returns = dbManager.Query<Tbl_Collection>(sql);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Collection>();
	}

	public List<Tbl_Collection> GetCollectionTypeNo() {
		
		string sql = " SELECT * FROM Tbl_Collection group by Type order by Type asc";
        List<Tbl_Collection> returns = dbManager.Query<Tbl_Collection>(sql);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Collection>();
	}

	public List<Tbl_Collection> GetCollectionType(int type) {
		
		string sql = " SELECT * FROM Tbl_Collection where Type = ?";
        List<Tbl_Collection> returns = dbManager.Query<Tbl_Collection>(sql, type);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Collection>();
	}

	public Tbl_Collection GetCollectionTypeNo(int type, int no) {
		
		string sql = " SELECT * FROM Tbl_Collection where Type = ? And No = ?";
        List<Tbl_Collection> returns = dbManager.Query<Tbl_Collection>(sql, type, no);
		if(returns.Count >= 1) {
			return returns[0];
		}
		return null;
	}

	public List<Tbl_Collection> GetCollectionType(int type ,int no) {
		
		string sql = " SELECT * FROM Tbl_Collection where Type = ? And No = ?";
        List<Tbl_Collection> returns = dbManager.Query<Tbl_Collection>(sql, type, no);
		if(returns.Count >= 1) {
			return returns;
		}
		return new List<Tbl_Collection>();
	}

	public void UpdateCollection (int type, int no) {

		string sql = " INSERT INTO Tbl_Collection VALUES(?, ?);";
		dbManager.Execute(sql, type, no);
	}

	public void UpdateDataScore (int score) {

		string sql = " INSERT INTO Tbl_Score VALUES(?, ?, ?, ?);";
		dbManager.Execute(sql,  score, SaveData.instance.data.userName, Global.country, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
	}
}
