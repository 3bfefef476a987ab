/*
 * Switches between scene objects held under one manager rather than between Unity scenes. At start
 * every registered object is parented here and hidden, then a change is requested for the
 * configured scene, or for the development scene when the develop flag is on. SceneChange only
 * records the target and starts the load manager's fade-out. FinishFadeOut then activates the
 * matching object and starts the fade-in, and FinishFadeIn hides the load manager. current holds
 * the one active scene object.
 */
using System;
using UnityEngine;

public class SceneManager : MonoBehaviour {
	/// <summary>
	/// 起動時のシーン
	/// </summary>
	public const Scene INIT_SCENE = Scene.Title;

	/// <summary>
	/// 開発用設定
	/// </summary>
	public Develop develop;

	/// <summary>
	/// 各シーンごとのオブジェクト
	/// </summary>
	public SceneObject[] sceneObject;

	/// <summary>
	/// 現在のシーン
	/// </summary>
	public Scene scene;

	/// <summary>
	/// 読み込みマネージャ
	/// </summary>
	public LoadManager load;

	/// <summary>
	/// 現在のシーン
	/// </summary>
	GameObject current;

	/// <summary>
	/// Set in Awake so the instance is in Global.scene before any Start runs.
	/// </summary>
	void Awake() {
		// 実体へのポインタ取得
		Global.scene = gameObject.GetComponent<SceneManager>();
	}

	void Start() {
		InitSceneObject();
	}

	/// <summary>
	/// シーンオブジェクトの初期化
	/// </summary>
	void InitSceneObject() {
		if (sceneObject == null) {
			return;
		}

		// 全シーンオブジェクトを子にして非表示にする
		for (int i = 0; i < sceneObject.Length; i++) {
			if (sceneObject[i] != null) {
				// Every scene object is reparented here and hidden first, so only the one SetScene
				// picks later becomes active.
				sceneObject[i].gameObject.transform.parent = this.transform;
				sceneObject[i].gameObject.SetActive(false);
			}
		}

		// シーンの状態に応じて、シーンを変更する
		if (develop != null && !develop.isDevelop) {
			// None falls back to Title. In development mode develop.scene is used instead, and
			// when develop is null neither branch requests a change.
			if (scene == Scene.None) {
				scene = Scene.Title;
			}
			SceneChange(scene);
		} else
		if (develop != null && develop.isDevelop) {
			if (develop.scene == Scene.None) {
				develop.scene = Scene.Title;
			}
			SceneChange(develop.scene);
		}
	}

	/// <summary>
	/// シーンを変更する
	/// </summary>
	public void SceneChange(Scene scene) {
		// Without a load manager the request is dropped and scene keeps its old value.
		if (load == null) {
			return;
		}

		// フェードアウト
		load.gameObject.SetActive(true);
		load.StartFadeOut();
		// Only the target is stored here. The swap happens in SetScene, called from FinishFadeOut,
		// while the screen is faded.
		this.scene = scene;
	}

	void SetScene() {
		if (sceneObject == null) {
			return;
		}
		// シーン名に該当するオブジェクトを実行
		for (int i = 0; i < sceneObject.Length; i++) {
			if (sceneObject[i] != null) {
				// The first entry whose scene equals the target wins; if none matches, the current
				// object stays shown.
				GameObject temp = sceneObject[i].IsChange(scene);
				if (temp != null) {
					ChangeSceneObject(temp);
					scene = sceneObject[i].scene;
					return;
				}
			}
		}
	}

	/// <summary>
	/// シーンオブジェクトを変更する
	/// </summary>
	void ChangeSceneObject(GameObject gameObject) {
		// 現在のオブジェクトを隠す
		if (current != null) {
			// The outgoing object returns under the manager at 0.0001 scale and is deactivated.
			// The incoming one is detached to the scene root at scale 1.
			current.transform.parent = this.transform;
			current.transform.localScale = Vector3.one * 0.0001f;
			current.SetActive(false);
		}

		// 次のシーンを実行する
		gameObject.transform.parent = null;
		gameObject.transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		current = gameObject;
	}

	/// <summary>
	/// フェードイン終了
	/// </summary>
	public void FinishFadeIn() {
		load.gameObject.SetActive(false);
	}

	/// <summary>
	/// フェードアウト終了
	/// </summary>
	public void FinishFadeOut() {
		// The objects are swapped while the screen is faded out, before the fade-in starts.
		SetScene();
		load.StartFadeIn();
	}

	/// <summary>
	/// 各シーン識別
	/// </summary>
	[Serializable]
	public enum Scene {
		None,
		Main,			// メインシーン
		Title,			// タイトルシーン
		Game,			// ゲームシーン
		Ranking,		// ランキングイベントシーン
	}

	/// <summary>
	/// シーンオブジェクト
	/// </summary>
	[Serializable]
	public class SceneObject {
		public Scene scene;
		public GameObject gameObject;

		public SceneObject(GameObject gameObject, Scene scene) {
			this.gameObject = gameObject;
			this.scene = scene;
		}

		/// <summary>
		/// シーンが変更すべき時、オブジェクトが返される
		/// </summary>
		public GameObject IsChange(Scene scene) {
			if (this.scene != scene) {
				return null;
			}
			return gameObject;
		}
	}

	/// <summary>
	/// 開発用設定
	/// </summary>
	[Serializable]
	public class Develop {
		public bool isDevelop;
		public Scene scene;

		public Develop(bool isDevelop, Scene scene) {
			this.isDevelop = isDevelop;
			this.scene = scene;
		}
	}

}
