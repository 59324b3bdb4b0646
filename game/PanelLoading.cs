/*
 * Drives a loading panel's fill bar, percentage text and light marker in one of two modes, chosen
 * by beLoadGamePool. In scene mode a caller runs the LoadScene coroutine. It first animates a
 * preload to about 98%, then starts an async level load, moves the bar toward the reported
 * progress, and finishes at 100%. In pool mode SetLoadGamePool arms Update, which steps
 * loadprogress each frame, starts loading the "Data" level near 12%, holds at 95% while that load
 * runs, and at 100% hides the panel and opens the chapter goal UI. updateParticleLoad keeps
 * lightTf in step with the fill, using offsets cached in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PanelLoading : MonoBehaviour
{
    public Image progressImg;
    public Text progressNum;
    public Transform lightTf;
    public Transform particle_load;
    public Transform particle_end;

    /// <summary>
    /// Local-space offset from particle_load to particle_end, set in Start; updateParticleLoad
    /// scales its x by the fill amount.
    /// </summary>
    private Vector3 disPoint;
    private Vector3 initPoint;

    /// <summary>
    /// Set by ShowPreloadProgress once the preload reaches 0.98; StartLoadScene waits on it before
    /// any real loading starts.
    /// </summary>
    bool isStartLoad;
    float ProgressShow;

    /// <summary>
    /// Selects Update's path: true runs LoadGameObjectPool each frame, false routes to LoadLevel.
    /// </summary>
    bool beLoadGamePool = false;
    /// <summary>
    /// Pool-mode progress from 0 to 1, stepped by 0.01 per frame and reset to 0 by SetLoadGamePool.
    /// </summary>
    private float loadprogress;
    /// <summary>
    /// Handle for the "Data" level load started by StartLoadPool; while it is not done, pool
    /// progress is held at 0.95.
    /// </summary>
    private AsyncOperation SceneAsyncOperation_loadpool;

    void Awake()
    {

    }

    void OnEnable()
    {
        // Resets the bar whenever the panel is shown again, so a previous run's fill does not
        // linger.
        progressImg.fillAmount = 0;
        progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";
    }

    void Start()
    {
        initPoint = new Vector3(particle_load.position.x, particle_load.position.y, particle_load.position.z);
        // Example: with particle_load at local x -300 and particle_end at 300, the offset x is
        // 600, so a 50% fill puts lightTf at x 0.
        disPoint = particle_end.localPosition - particle_load.localPosition;
    }

    void Update()
    {
        if(beLoadGamePool)
        {
            LoadGameObjectPool();
        }
        else
        {
            LoadLevel();
        }
    }

    public void openPanel()
    {
        gameObject.SetActive(true);
        progressImg.fillAmount = 0;
        progressNum.text = "0%";
        gameObject.SetActive(true);
    }

    public void exitPanel()
    {
    }
    public IEnumerator LoadScene(string sceneStr)
    {
        // Turns pool mode off so Update does not step loadprogress and overwrite the bar while
        // this coroutine drives it.
        beLoadGamePool = false;
        yield return StartCoroutine(StartLoadScene(sceneStr));
    }

    public IEnumerator StartLoadScene(string sceneStr)
    {
        isStartLoad = false;
        ProgressShow = 0f;
        // Preload phase: the fill rises 0.02 per frame, about 49 frames to reach 0.98, before the
        // level load is started.
        while (!isStartLoad)
        {
            ShowPreloadProgress();
            yield return null;
        }
        float DisplayProgress = 0f;
        float ToProgress = 0f;
        // Lets the current frame finish before the level load begins.
        yield return new WaitForEndOfFrame();
        AsyncOperation SceneAsyncOperation = new AsyncOperation();
        SceneAsyncOperation = Application.LoadLevelAsync(sceneStr);

        while (!SceneAsyncOperation.isDone)
        {
            ToProgress = SceneAsyncOperation.progress;
            // The display value climbs toward the reported progress by 0.01 per frame, so the bar
            // moves smoothly; DisplayProgress restarts at 0, so the bar drops back from the
            // preload's 98% to the real progress.
            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.01f;
                progressImg.fillAmount = DisplayProgress;
                updateParticleLoad();
                progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";
                yield return null;
            }
            yield return null;
        }

        // After isDone, the bar is completed toward 1 at 0.02 per frame, twice the earlier rate.
        ToProgress = 1;

        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.02f;
            progressImg.fillAmount = DisplayProgress;
            updateParticleLoad();
            progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";
            yield return null;
        }

        // Only the "Clear" scene moves the game state to role selection.
        if(sceneStr == "Clear")
        {
            GameManager.Instance.gamestate = GameState.ChooseRole;
        }

        exitPanel();
        
    }

    private void ShowPreloadProgress()
    {
        if(!isStartLoad)
        {
            ProgressShow += 0.02f;
            progressImg.fillAmount = ProgressShow;
            updateParticleLoad();
            progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";
            if (ProgressShow >= 0.98f)
            {
                isStartLoad = true;
            }
        }
    }

    /// <summary>
    /// 进度条加载
    /// </summary>
    private void LoadLevel()
    {
        // Returns at once whenever pool mode is off, so in scene mode Update does no per-frame
        // work here.
        if(!beLoadGamePool)
        {
            return;
        }
   

        if (loadprogress <= 0.1f)
        {
            loadprogress += 0.01f;
        }
        else if (loadprogress <= 0.11f)
        {
            loadprogress += 0.01f;
        }
        else if (loadprogress <= 0.12f)
        {
            loadprogress += 0.01f;

            // The band is one step wide, so the pool level load starts on the frame that progress
            // passes 0.11.
            StartCoroutine(StartLoadPool());
        }
        else if(loadprogress <= 0.95f)
        {
            loadprogress += 0.01f;
            if (SceneAsyncOperation_loadpool != null && !SceneAsyncOperation_loadpool.isDone)
            {
                if (loadprogress > 0.95f)
                {
                    loadprogress = 0.95f;
                }
            }
            else
            {

            }
        }
        else if (loadprogress <= 1)
        {
            loadprogress += 0.01f;
            if (loadprogress >= 1)
            {
                exitPanel();
            }
        }
        progressImg.fillAmount = loadprogress;
        progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";

        
    }
    private void updateParticleLoad()
    {
        // Sets lightTf's local x to particle_load's local x plus the fill fraction of disPoint.x.
        Tool.SetLocalPositionX(lightTf, particle_load.localPosition.x + disPoint.x * progressImg.fillAmount);
    }

    public void SetLoadGamePool()
    {
        beLoadGamePool = true;
        // Progress is reset before activation; activating also runs OnEnable, which zeroes the
        // visible bar.
        this.loadprogress = 0f;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Per-frame pool loading steps: 0.01 per frame through the early bands, starting the "Data"
    /// load just past 0.11, then climbing to 0.95 and holding there while the load is unfinished.
    /// </summary>
    private void LoadGameObjectPool()
    {
        if (!beLoadGamePool)
        {
            return;
        }


        if (loadprogress <= 0.1f)
        {
            loadprogress += 0.01f;
        }
        else if (loadprogress <= 0.11f)
        {
            loadprogress += 0.01f;
        }
        else if (loadprogress <= 0.12f)
        {
            loadprogress += 0.01f;

            StartCoroutine(StartLoadPool());
        }
        else if (loadprogress <= 0.95f)
        {
            loadprogress += 0.01f;
            // If the load is still running, progress is clamped to 0.95 on each frame, so it stays
            // there; once it is done, the clamp is skipped and progress moves into the last band.
            if (SceneAsyncOperation_loadpool != null && !SceneAsyncOperation_loadpool.isDone)
            {
                if (loadprogress > 0.95f)
                {
                    loadprogress = 0.95f;
                }
            }
            else
            {

            }
        }
        else if (loadprogress <= 1)
        {
            loadprogress += 0.01f;
            if (loadprogress >= 1)
            {
                // Leaving pool mode and deactivating stop further steps before the next panel is
                // opened.
                beLoadGamePool = false;
                gameObject.SetActive(false);
                
                Singleton<UIManager>.mInstance.OpenUI(EnumUIType.PanelChapterGoal);
            }
        }


        // The bar is written on every call, including the frame that hides the panel.
        progressImg.fillAmount = loadprogress;
        progressNum.text = ((int)(progressImg.fillAmount * 100)).ToString() + "%";
    }

    public IEnumerator StartLoadPool()
    {
        // Waits for the frame to end, then starts loading "Data" and keeps the handle for the 0.95
        // hold.
        yield return new WaitForEndOfFrame();
        SceneAsyncOperation_loadpool = new AsyncOperation();
        SceneAsyncOperation_loadpool = Application.LoadLevelAsync("Data");
    }
}
