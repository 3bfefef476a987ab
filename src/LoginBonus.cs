/*
 * Login bonus popup for the title scene. Start sends the utility-flags request with the device id
 * and lower-case country code, after hiding the window and clearing the logo alpha. If the reply
 * has bonus_flg 1, InitLoginBonus updates the streak and total login counters and labels. It then
 * builds a grid of bonus cells from bonusBase, marks today's cell and grants its item, and Open
 * activates the window. Update then fades the logo in; at full alpha ResultFadeFinish opens the
 * inner window and shows the particle if a real item was granted. ResultFadeFinish uses the
 * particle that InitLoginBonus looks up, so InitLoginBonus must run before the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;

using ObveZa.MonoBehaviour.WWW.Json;

public class LoginBonus : MonoBehaviour {

	/// <summary>
	/// The day count goes between each pair of parts, e.g. "Day " + 5 + " total login." gives "Day
	/// 5 total login."
	/// </summary>
	const string totalText1Jp = "通算ログイン";
	const string totalText2Jp = "日目";
	const string totalText1En = "Day ";
	const string totalText2En = " total login.";
	const string continueText1Jp = "連続ログイン";
	const string continueText2Jp = "日目";
	const string continueText1En = "Day ";
	const string continueText2En = " consecutive login.";

	public UISprite loginBonusLogo;								//ウィンドウが開いたときにフェードインするロゴ(Bg1 Add)
	public bool loginBonusLogoFade;								//ロゴのフェードインさせるフラグ

	public Window        window;                                //ウィンドウ(ResourcesAssets/Prefab/Window)
	public GameObject    Filter;                                //フィルター(ResourcesAssets/Prefab/Filter)

	public UILabel totalLabel;
	public UILabel continueLabel;

	private LoginBonusFlag loginBonusFlag;
	private JsonOperation loginBonusOperation;

	//ボーナスフラグ、 連続フラグ
	int bonusFlag;
	int continueFlag;

	//紙吹雪パーティクル
	GameObject particle;									//ボーナスパーティクル

	/// <summary>
	/// The enum values index spriteItemNames, e.g. Heart (1) selects "life"; None has no sprite and
	/// its icon is hidden.
	/// </summary>
	public enum Items{            //プレゼントアイテムの種類
			None,            //何もなし
			Heart,            //ハート
			Continue,          //コンティニュー
			Star,            //スター
	};

	public GameObject bonusBase;

	List<GameObject> bonusList = new List<GameObject>();									//表示させるボーナスの数
	/// <summary>
	/// The order must match the Items enum, since the cast value is used as the index.
	/// </summary>
	List<string> spriteItemNames = new List<string>(){string.Empty,"life","continue","result_star_1"};			//プレゼントアイテムの画像

	public Vector3 offsetPos;
	/// <summary>
	/// Row count of the grid; the column count is items.Count / bonusTotalY in integer division, so
	/// 7 items in 2 rows give 3 columns.
	/// </summary>
	public int bonusTotalY;																	//縦に何列表示させるか

	public int ContinuDay;																	//連続ログインの日付
	Vector3 pos;

	bool particleFlag;

	public List<Items> items;
	public List<Vector2> spriteScls;

	void Awake () {
	}

	// Use this for initialization
	void Start () {
		InitOpenAnimation();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateOpenAnimation();
	}

	//ウィンドウを開いて閉じる初期化処理
	public void InitOpenAnimation ()
	{
		if(this.gameObject.activeSelf) {
			this.gameObject.SetActive(false);
			Filter.gameObject.SetActive(false);
		}
		loginBonusLogo.alpha = 0.0f;

		loginBonusLogoFade = false;

		window.Init();

		// The failure callback does nothing, so on a failed request the window stays hidden and no
		// counters change.
		loginBonusOperation = JsonManager.Create(URL.UtilFlags,
		                                         LoginBonusFlagSuccess,
		                                         LoginBonusFlaggFailure,
		                                         "device_id",
		                                         Global.deviceId,
		                                         "country_code",
		                                         Global.country.ToLower()
		);
		loginBonusOperation.Start();
	}

	//ウィンドウを開いて閉じる処理
	void UpdateOpenAnimation ()
	{
		if( loginBonusLogoFade ){											//ロゴ表示
			// Alpha rises by deltaTime each frame, so the fade takes about one second.
			loginBonusLogo.alpha += Time.deltaTime;							//不透明度
			if( loginBonusLogo.color.a >= 1.0f ) {							//ロゴのフェードイン処理
				loginBonusLogoFade = false;									//フェードインが100%になったら
				ResultFadeFinish();											//リザルトフェードインを終了する
			}
		}
	}

	//ログインボーナスフラグ取得成功
	void LoginBonusFlagSuccess()
	{
		loginBonusFlag = loginBonusOperation.GetJson<LoginBonusFlag>();

		bonusFlag = loginBonusFlag.bonus_flg;
		continueFlag = loginBonusFlag.is_renzoku;

		// Any value other than 1 leaves the window hidden and the saved counters untouched.
		if(bonusFlag == 1){
			InitLoginBonus();
			Open();
		}
	}

	//ログインボーナスフラグ取得失敗
	void LoginBonusFlaggFailure()
	{
	}

	//開く処理
	public void Open ()
	{
		// A second Open during the fade returns early instead of restarting it.
		if( loginBonusLogoFade ) {										//再生中に呼ばれたら無効
			return;
		}
		loginBonusLogoFade = true;

		if(!this.gameObject.activeSelf){
			this.gameObject.SetActive(true);
		}
		if(!Filter.gameObject.activeSelf){
			Filter.gameObject.SetActive(true);
		}
	}

	//ウィンドウを開くアニメーション終了処理
	void ResultFadeFinish ()
	{
		window.Open();

		if( particle.activeSelf == false && particleFlag == true) {
			particle.SetActive(true);
		}
	}

	public void InitLoginBonus(){


		int Count = 0;
		int bonusTotalX = items.Count / bonusTotalY;
		particleFlag = false;

		// is_renzoku 1 extends the streak and any other value resets it to 1; the total count goes
		// up once per granted bonus.
		if(continueFlag == 1){
			SaveData.instance.data.continueLoginTotal++;
			ContinuDay = SaveData.instance.data.continueLoginTotal;
		}
		else{
			SaveData.instance.data.continueLoginTotal = 1;
			ContinuDay = 1;
		}

		SaveData.instance.data.totalLoginDay ++;

		if(Global.country == "JP"){
			continueLabel.text = continueText1Jp + SaveData.instance.data.continueLoginTotal.ToString() + continueText2Jp;
			totalLabel.text = totalText1Jp + SaveData.instance.data.totalLoginDay.ToString() + totalText2Jp;
		}
		else{
			continueLabel.text = continueText1En + SaveData.instance.data.continueLoginTotal.ToString() + continueText2En;
			totalLabel.text = totalText1En + SaveData.instance.data.totalLoginDay.ToString() + totalText2En;
		}

		//大当たりパーティクル
		particle = this.gameObject.transform.FindChild("Window").gameObject.transform.FindChild("BonusParticle").gameObject;	//パーティクルを探す

		for(int y = 0; y < bonusTotalY; y++){

			for (int x = 0;x < bonusTotalX ; x++) {

				bonusList.Add((GameObject)Instantiate(bonusBase));

				// Cells are numbered row by row, matching the order of items.
				Count = x + y * bonusTotalX;

				pos = Vector3.zero;

				//プレファブ生成の親と子の座標を計算
				pos.x = (float)(offsetPos.x * (x - System.Math.Floor(bonusTotalX/2.0f))) + bonusBase.transform.localPosition.x;
				pos.y = (float)(offsetPos.y * -(y - System.Math.Floor(bonusTotalY / 2.0f))) + bonusBase.transform.localPosition.y;
				pos.z = offsetPos.z;

				bonusList[Count].transform.parent = bonusBase.transform.parent;
				bonusList[Count].transform.localScale = bonusBase.transform.localScale;
				bonusList[Count].transform.localRotation = bonusBase.transform.localRotation;

				bonusList[Count].transform.localPosition = pos;

				bonusList[Count].name = "bonus_" + x + "_" + y;

				//プレゼント内容のアイコン
				GameObject bonusIcon = bonusList[Count].transform.FindChild("BonusIcon").gameObject;

				// Today's cell is (ContinuDay-1) % items.Count, e.g. day 9 with 7 items gives
				// index 1. Later cells lose their filter, check and breathing motion; earlier
				// cells keep filter and check and lose only the breathing motion.
				if(Count > (ContinuDay-1) % items.Count){			//コマの番号が、連続ログインのカウントの1を引いてプレゼント数で割った余りより大きいと暗転

					//アイコンの影と、後でチェック表示を出すためのアイコンを消す
					GameObject BonusFilter = bonusList[Count].transform.FindChild("BonusFilter").gameObject;
					GameObject BonusCheck = bonusList[Count].transform.FindChild("BonusCheck").gameObject;
					if(BonusFilter.activeSelf){
						BonusFilter.SetActive(false);
					}
					if(BonusCheck.activeSelf){
						BonusCheck.SetActive(false);
					}
					//獲得したアイテムだけ点滅させる
					Destroy(bonusIcon.gameObject.GetComponent<BreathMove>());

				}
				//アイテム獲得した時のコマだけ、明るくする
				//獲得したプレゼントの時は、後でチェックを出すためのイメージを消しておく
				else if(Count == (ContinuDay - 1) % items.Count){		

					//獲得したプレゼントアイコンをだけを表示（アイコンの影と、後で出すチェックを消す）
					GameObject BonusFilter = bonusList[Count].transform.FindChild("BonusFilter").gameObject;
					GameObject BonusCheck = bonusList[Count].transform.FindChild("BonusCheck").gameObject;

					if(BonusFilter.activeSelf){
						BonusFilter.SetActive(false);
					}
					if(BonusCheck.activeSelf){
						BonusCheck.SetActive(false);
					}

					//獲得したプレゼント付近は光っている見た目にする（今の日付）
					GameObject bonusFrame = bonusList[Count].transform.FindChild("BonusFrame").gameObject;
					// Only today's cell gets the bright frame, and the particle moves onto it at z
					// -100.
					bonusFrame.GetComponent<UISprite>().spriteName = "login_bonus_frame_2";

					//プレゼントのパーティクルをアイコンの位置にずらす
					pos = bonusList[Count].transform.localPosition;
					pos.z = -100;				//Z座標奥の方に出さないと見えないです。
					particle.transform.localPosition = pos;

					//プレゼントする
					presentBonus(items[Count]);

					//プレゼントが形式表示するときは、パーティクルを出す。
					if(items[Count] != Items.None){
						particleFlag = true;
					}

				}
				else{
					Destroy (bonusIcon.gameObject.GetComponent<BreathMove>());
				}

				if(Count < items.Count){

					//プレゼントアイコンちがったものをだす
					if(items[Count] == Items.None){
						//ハズレはアイコンを消す
						if(bonusIcon.activeSelf){
							bonusIcon.SetActive(false);
						}
					}else{
						if(!bonusIcon.activeSelf){
							bonusIcon.SetActive(true);
						}
						bonusIcon.GetComponent<UISprite>().spriteName = spriteItemNames[(int)items[Count]];

					}
				}
			}
		}
		// The template is hidden only after cloning, so clones made while it was active are not
		// hidden with it.
		if(bonusBase.activeSelf){											//見えないようにしておく
			bonusBase.SetActive(false);
		}
	}

	void close(){
		if(this.gameObject.activeSelf){
			this.gameObject.SetActive(false);
		}

		if(Filter.gameObject.activeSelf){
			Filter.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Each case changes its counter by one, and None grants nothing. Star lowers expenseStar, as
	/// the gift window's ExpenseStar case does, but with no clamp here.
	/// </summary>
	void presentBonus(Items item){

		switch(item)
		{
			case Items.Continue:	//（＋１）コンティニューチケット
				SaveData.instance.data.continuePoint ++;
				break;

			case Items.Heart:		//（＋１）ハート
				SaveData.instance.data.chancePoint ++;
				break;

			case Items.Star:		//（＋１）スタートークン
				SaveData.instance.data.expenseStar --;
				break;

		}


	}

	/// <summary>
	/// Flags parsed from the server reply; only bonus_flg and is_renzoku are read here.
	/// </summary>
	[System.Serializable]
	public class LoginBonusFlag
	{
		public int bonus_flg;
		public int is_renzoku;
		public bool eof;
	}
}
