/*
 * Runs one play session: it resets the block manager, the windows, the score and the time gauge,
 * and may show an interstitial ad. It hooks a bonus into the block manager's release callbacks
 * that adds score and time and plays an effect. Each frame, Escape opens the menu (unless the
 * result window is active) and pauses the blocks and the gauge; StopFinish restores the gauge's
 * earlier stop state. Init runs from both OnEnable and Start, so every step in it is written to be
 * safe to repeat.
 */
using System.Collections.Generic;
using ObveZa.Android.Ad;
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

/// <summary>
/// Game manager.
/// </summary>
public class GameManager : MonoBehaviour
{
    public BlockManager blockManager;

    public ResultWindow resultWindow;

    public UISprite resultLogo;

    public UISprite clearLogo;

    public UISprite gameOverLogo;

    public Window menuWindow;

    /// <summary>
    /// timeStopTemp keeps the gauge's stop state from before the pause; timeStopSaved marks that a
    /// value is being held.
    /// </summary>
    private bool timeStopTemp;

    private bool timeStopSaved;

    public TimeGauge timeGauge;

    public Score score;

    public Effect effect;

    /// <summary>
    /// Seconds added per released block and per combo step; see BlockReleaseBonus.
    /// </summary>
    public float timeBonus = 0.175f;

    private void OnEnable()
    {
        // Init runs here and again in Start on first activation; later re-enables run it only from
        // here.
        this.Init();
    }

    private void Start()
    {
        this.Init();
    }

    protected void Init()
    {
        this.InitBlockManager();
        this.InitWindow();
        this.InitBlockReleaseBonus();
        this.InitAdmob();
        MainManager.instance.OpenInformationDialog((int)MainManager.IncentiveParamsType.StageStartRate);
    }

    protected void Update()
    {
        this.UpdateMenuWindow();
    }

    #region Initialize

        private void InitBlockManager()
        {
            blockManager.Init();
        }

        private void InitWindow()
        {
            resultWindow.InitOpenAnimation();
            this.menuWindow.Init();
            if (!this.resultLogo.gameObject.activeSelf)
            {
                this.resultLogo.gameObject.SetActive(true);
            }
            if (!this.clearLogo.gameObject.activeSelf)
            {
                this.clearLogo.gameObject.SetActive(true);
            }
            if (!this.gameOverLogo.gameObject.activeSelf)
            {
                this.gameOverLogo.gameObject.SetActive(true);
            }

            // The logos are turned on but made fully transparent, so they are active yet invisible
            // until shown.
            this.resultLogo.alpha = 0f;
            this.clearLogo.alpha = 0f;
            this.gameOverLogo.alpha = 0f;
        }

        private void Stop()
        {
            this.blockManager.stopFlag = true;
            // The gauge's own stop state is saved so StopFinish restores it rather than always
            // resuming. A second Stop before StopFinish keeps the first saved value.
            if (!this.timeStopSaved)
            {
                this.timeStopTemp = this.timeGauge.stop;
                this.timeStopSaved = true;
            }
            this.timeGauge.stop = true;
        }

        private void StopFinish()
        {
            this.blockManager.stopFlag = false;
            this.timeGauge.stop = this.timeStopTemp;
            this.timeStopSaved = false;
        }

        void OnApplicationPause()
        {
        }

        /// <summary>
        /// Inits the block release bonus.
        /// </summary>
        private void InitBlockReleaseBonus()
        {
            // Removing before adding keeps exactly one registration, even though Init runs more
            // than once.
            blockManager.blockReleaseFuncs.Remove(BlockReleaseBonus);
            blockManager.blockReleaseFuncs.Add(BlockReleaseBonus);

            // initialize
            this.score.currentValue = 0;
            // The gauge starts stopped, so no time runs out until something else starts it.
            this.timeGauge.stop = true;
        }

        /// <summary>
        /// Blocks the release bonus.
        /// </summary>
        private void BlockReleaseBonus()
        {
            // Score grows with the square of the blocks released, times the combo. Example: 5
            // blocks at combo 2 gives 5 × 5 × 2 = 50 points, 5 × 0.175 × 2 = 1.75 seconds, and an
            // effect strength of 10.
            this.score.currentValue += blockManager.releaseTotal * blockManager.releaseTotal * blockManager.comboCount;
            this.timeGauge.AddTime(blockManager.releaseTotal * this.timeBonus * blockManager.comboCount);
            this.effect.TweenEffect(blockManager.releaseTotal * blockManager.comboCount);
        }

    #endregion

    private void UpdateMenuWindow()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While the result window is up, Escape still pauses the game but does not open the
            // menu.
            if (!resultWindow.gameObject.activeSelf)
            {
                this.menuWindow.Open();
            }
            this.Stop();
        }
    }

    /// <summary>
    /// Inits the admob.
    /// </summary>
    private void InitAdmob()
    {
        // Random.Range(0, 100) with ints returns 0 to 99, so percentage 30 means a 30% chance, 0
        // never shows an ad and 100 always does.
        MainManager.AdList.Ad ad = MainManager.instance.GetAdFlag(6);
        if (ad != null)
        {
            if (DontDestroySingleton<InterstitialAdManager>.Instance != null &&
               (UnityEngine.Random.Range(0, 100) < ad.percentage)
               )
            {
                DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
            }
        }
        else
        {
            // With no ad flag entry the percentage is 0, so the condition never holds and no ad is
            // created.
            int percentage = 0;
            if (DontDestroySingleton<InterstitialAdManager>.Instance != null &&
                UnityEngine.Random.Range(0, 100) < percentage)
            {
                DontDestroySingleton<InterstitialAdManager>.Instance.AutoShowCreate();
            }
        }
    }
}
