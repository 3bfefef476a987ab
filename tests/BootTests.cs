using UnityEngine;
using Xunit;

public class BootTests {

	[Fact]
	public void StartLoadsTitleBehindTheFade() {
		using (TestGame game = new TestGame()) {
			Assert.Equal("Start", Application.loadedLevelName);
			UIPanel fade = SceneManager2.instance.fadeSprite;
			Assert.Equal(1f, fade.alpha);

			// The panel covers the screen when Title is activated, then fades back.
			Host.Frame();
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.Equal(1f, fade.alpha);
			// A second load while one is pending is ignored.
			SceneManager2.instance.Load("ModeSelect");
			game.Until(() => fade.alpha <= 0f);
			Host.Frames(30);
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.Equal(0f, fade.alpha);

			// A scene holding the manager again: the copy goes with its object and fade panel.
			SceneManager2 copy = Host.Build<SceneManager2>("SceneManager2Copy");
			Host.Frame();
			Assert.True(GameObject.Find("SceneManager2Copy") == null && copy.fadeSprite == null);
			Assert.True(fade == SceneManager2.instance.fadeSprite && fade != null);
		}
	}

	[Fact]
	public void SceneManagerShowsOnlyTheAskedSceneObject() {
		using (TestGame game = new TestGame()) {
			game.Until(() => Application.loadedLevelName == "Title");
			GameObject title = Host.Blank("TitleObject");
			GameObject ranking = Host.Blank("RankingObject");
			SceneManager scenes = Host.Build<SceneManager>("SceneManager", null, s => {
				s.develop = new SceneManager.Develop(false, SceneManager.Scene.None);
				s.sceneObject = new[] { new SceneManager.SceneObject(title, SceneManager.Scene.Title), new SceneManager.SceneObject(ranking, SceneManager.Scene.Ranking) };
			});
			scenes.load.scene = scenes;
			scenes.load.background = scenes.load.gameObject.AddComponent<UISprite>();
			Host.Frame();
			Assert.False(title.activeSelf);
			// None falls back to Title, shown after the fade out.
			game.Until(() => title.activeSelf);
			Assert.False(ranking.activeSelf);
			Assert.Equal(SceneManager.Scene.Title, scenes.scene);

			scenes.SceneChange(SceneManager.Scene.Ranking);
			game.Until(() => ranking.activeSelf);
			Assert.False(title.activeSelf);
			game.Until(() => !scenes.load.gameObject.activeSelf);

			// Without a load manager nothing changes.
			scenes.load = null;
			scenes.SceneChange(SceneManager.Scene.Title);
			Host.Frames(60);
			Assert.True(ranking.activeSelf);
			Assert.Equal(SceneManager.Scene.Ranking, scenes.scene);
		}
	}
}
