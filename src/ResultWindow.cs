/*
 * Shows the stage result in two stages. Open activates the window and filter, may show one
 * full-screen ad and starts a logo fade that Update advances each frame. When the logo is opaque,
 * ResultFadeFinish writes the score, opens the inner Window and may enable icon ads chosen slot by
 * slot from server ad flags. Awake calls InitOpenAnimation so the object starts hidden with a
 * transparent logo.
 */
using UnityEngine;
using System.Collections.Generic;


using ObveZa.Android;
using ObveZa.Android.Ad;
using ObveZa.MonoBehaviour.Singleton;

public class ResultWindow : MonoBehaviour {
	public Score score;
    public UILabel scoreLabel;
    public UISprite resultLogo;
    public bool resultLogoFade;
	public bool rankingSendFlag;
    public Window window;
    public GameObject Filter;
    public TouchMessage retryButton;
    public UISprite retryLogo;

	public List<AsterTarget> asterTargets;
	public List<DirectTapIconTarget> directTapTargets;
	public List<NendAdIconTarget> nendAdIconTarget;
	public List<GameObject> gameFeatAdIconTarget;


    // Use this for initialization
    void Awake(){
        InitOpenAnimation();
    }
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        UpdateOpenAnimation();
	}

    public void InitOpenAnimation(){
        if (gameObject.activeSelf){
            gameObject.SetActive(false);
            Filter.gameObject.SetActive(false);
        }
        resultLogo.alpha = 0;
        resultLogoFade = false;
        window.Init();
    }

    void UpdateOpenAnimation(){
        if(resultLogoFade){
            resultLogo.alpha += Time.deltaTime;
            // Alpha rises by Time.deltaTime, so the fade takes about one second. The flag is
            // cleared before ResultFadeFinish so that it runs only once.
            if (resultLogo.color.a >= 1){
                resultLogoFade = false;
                ResultFadeFinish();
            }
        }
    }

    public void Open(){
        // Returns while a fade is running, so a repeated call does not roll for ads again.
        if (resultLogoFade){
            return;
        }
        resultLogoFade = true;

        if (!gameObject.activeSelf){
            gameObject.SetActive(true);
        }
        if (!Filter.gameObject.activeSelf){
            Filter.gameObject.SetActive(true);
        }
		MainManager.instance.OpenInformationDialog((int)MainManager.IncentiveParamsType.StageResultRate);

		// Each ad type gets a fresh roll whose range shrinks by the earlier types' percentages.
		// With flag 5 at 30 and flag 9 at 20, a roll of 0–99 below 30 shows the interstitial.
		// Otherwise a roll of 0–69 below 20 shows the exchanger. Flags 9, 11 and 25, if missing,
		// count as 0.
		MainManager.AdList.Ad adData = MainManager.instance.GetAdFlag (5) ;
		if (adData != null) {
			if (DontDestroySingleton<InterstitialAdManager> .Instance != null ){
				int per = Random.Range(0,100) ;
				if (per < adData.percentage ){

					DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
				} else {
					per = Random.Range (0, 100 - adData.percentage)  ;
					int percentage = MainManager.instance.GetAdFlag(9)?.percentage ?? 0 ;

					if (per < percentage) {
						ExchangerPluginAndroid.ShowFullScreen (false, false);
					} else {
					
						percentage = MainManager.instance.GetAdFlag(11)?.percentage ?? 0 ;


						per = Random.Range (0, 100 
							- adData.percentage 
							- (MainManager.instance.GetAdFlag(9)?.percentage ?? 0))  ;
						if (per < percentage) {
							AppExTradeManager.Show ();
						} else {
							percentage = MainManager.instance.GetAdFlag(25)?.percentage ?? 0 ;

							per = Random.Range (0, 100 
								- adData.percentage 
								- (MainManager.instance.GetAdFlag(9)?.percentage ?? 0)
							    - (MainManager.instance.GetAdFlag(11)?.percentage ?? 0)) ;
							if (per < percentage) {
								// For flag 25, Japan uses ImobileInterstitialAdManager. Elsewhere
								// that flag's state01 picks 1 for the interstitial manager or 2
								// for the exchanger.
								if (UserDataManager.GetCountry().ToLower() == "jp" ){
									ImobileInterstitialAdManager.Create(true, false, true);
								}else{
									if (MainManager.instance.GetAdFlag (25).state01 == 1) {
										DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
									} else if (MainManager.instance.GetAdFlag (25).state01 == 2) {
										ExchangerPluginAndroid.ShowFullScreen (false, false);

									}
								}
							} 
						}
					}
				}
			}
		} else {
			// Without flag 5, a fixed 25 of 100 rolls show the interstitial.
			int adPercentage = 25;
			int percentage = 0;
			if (DontDestroySingleton<InterstitialAdManager> .Instance != null ){
				int per = Random.Range(0,100) ;
				if (per < adPercentage ){
					DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
				} else {
					per = Random.Range (0, 100 - adPercentage)  ;
					if (per < percentage) {
						ExchangerPluginAndroid.ShowFullScreen (false, false);
					} 
				}
			}
		}

        // Restores normal time scale, which the Time.deltaTime-driven fade needs in order to
        // advance.
        Time.timeScale = 1;
    }

    void ResultFadeFinish(){

        if (scoreLabel != null)
		scoreLabel.text = score.currentValue.ToString();

		if (rankingSendFlag)
		{


		
		}

        window.Open();
		bool JPN_Check = UserDataManager.GetCountry().ToLower() == "jp";
		MainManager.AdList.Ad adData = MainManager.instance.GetAdFlag (13) ;
		if (adData != null){
			// Random.Range(0,100) yields 0–99 and the test is <=, so a percentage of 10 passes on
			// 11 of 100 rolls.
			if ( Random.Range(0,100) <= adData.percentage ){
				// show is declared before it is assigned so the lambda can call itself. state
				// picks the ad kind and index picks the slot in that kind's list.
				System.Action<int, int> show = null;
				show = (state, index) =>{
					switch(state){
					case 0:
						break;
					case 1:
						if (asterTargets != null
							&& 0 < asterTargets.Count
							&& index <= (asterTargets.Count-1)
							&& asterTargets[index] != null
						){
							asterTargets[index].Create();
						}
						break;

					case 2:
						if (directTapTargets != null
							&& 0 < directTapTargets.Count
							&& index <= (directTapTargets.Count-1)
							&& directTapTargets[index] != null
						){
							directTapTargets[index].enabled = true ;
						}
						break;
				
					case 3:
						if (nendAdIconTarget != null
							&& 0 < nendAdIconTarget.Count
							&& index <= (nendAdIconTarget.Count-1)
							&& nendAdIconTarget[index] != null
						){
							if (JPN_Check == true) {
								nendAdIconTarget [index].enabled = true;
							} else {
								// Outside Japan, a Nend slot falls back to the DirectTap icon at
								// the same index.
								show(2, index) ;
							}
						}
						break;
					case 4:
						if (gameFeatAdIconTarget != null
							&& 0 < gameFeatAdIconTarget.Count
							&& index <= (gameFeatAdIconTarget.Count-1)
							&& gameFeatAdIconTarget[index] != null

						){
							gameFeatAdIconTarget[index].SetActive(true) ;
						}
						break;
					default:
						break;
					}
				} ;

				// The six slots come from state01–state06. Every list access is bounds-checked, so
				// a slot past a list's count does nothing.
				show (adData.state01, 0);
				show (adData.state02, 1);
				show (adData.state03, 2);
				show (adData.state04, 3);
				show (adData.state05, 4);
				show (adData.state06, 5);

			}
		}
    }
}
