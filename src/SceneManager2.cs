/*
 * Loads Unity scenes behind a fade panel and persists across loads as a single instance. Load
 * starts an asynchronous load that may not activate yet and switches Update to the fade-out step.
 * Once alpha reaches 1, the coroutine lets the scene activate, waits for it to finish, and
 * switches Update to fade-in.
 */
using UnityEngine;
using System.Collections;

public class SceneManager2 : MonoBehaviour {

	public UIPanel fadeSprite;
	public float fadeTime;
	float fadeTimer = 0;
	System.Action updateFunc = null;
	string nextSceneName = null;
	AsyncOperation asyncOperation = null;
	bool sceneChangeTiming = false;


	public static SceneManager2 instance {get; private set;}


	void Awake () 
	{
		// A second copy destroys its game object, with its fade panel, so no duplicate remains in
		// the new scene.
		if( instance != null ){
			Destroy( gameObject );
			return;
		}
		
		instance = this;
		DontDestroyOnLoad( gameObject );

		updateFunc = UpdateFadein;
		// Starting with a full timer and fade-in makes the first scene appear from behind a fully
		// opaque panel.
		fadeTimer = fadeTime;

		if( !fadeSprite ) {
			Debug.LogError( "fadeSprite" );
		}
	}

	void Start () 
	{
		//	nop
	}
	
	void Update () 
	{
		updateFunc();
	}

	void UpdateDummy () 
	{
		//	nop
	}

	void UpdateFadeout () 
	{
		fadeTimer += Time.deltaTime;
		// alpha is the timer over fadeTime, so 0.25 s into a 0.5 s fade gives 0.5.
		fadeSprite.alpha = fadeTimer / fadeTime;
		
		if( fadeTimer >= fadeTime ) {
			fadeTimer = fadeTime;

			updateFunc = UpdateDummy;
			sceneChangeTiming = true;
		}
	}

	void UpdateFadein () 
	{
		fadeTimer -= Time.deltaTime;
		fadeSprite.alpha = fadeTimer / fadeTime;
		
		if( fadeTimer <= 0 ) {
			fadeTimer = 0f;

			updateFunc = UpdateDummy;
		}
	}

	public void Load( string sceneName )
	{
		// nextSceneName stays set until the coroutine finishes, so any load requested in the
		// meantime is ignored.
		if( !string.IsNullOrEmpty( nextSceneName ) ) {
			return ;
		}

		// The fade advances by Time.deltaTime, which stays 0 while timeScale is 0.
		Time.timeScale = 1;

		nextSceneName = sceneName;
		StartCoroutine( LoadCoroutine() );

		updateFunc = UpdateFadeout;
	}
	
	public IEnumerator LoadCoroutine()
	{
		asyncOperation = Application.LoadLevelAsync( nextSceneName );
		asyncOperation.allowSceneActivation = false;
		while( !sceneChangeTiming ) {
			yield return null;
		}

		sceneChangeTiming = false;
		asyncOperation.allowSceneActivation = true;
		while( !asyncOperation.isDone ) {
			yield return null;
		}

		nextSceneName = null;
		updateFunc = UpdateFadein;
	}
}
