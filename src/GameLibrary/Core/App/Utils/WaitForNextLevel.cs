namespace GameLibrary.Core.App.Utils
{
  using System.Collections;

  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.SceneManagement;

  using GameLibrary.Core.Utils;
  using GameLibrary.Core.Utils.CustomYields;

  using GameLibrary.Core.Addons;
  using GameLibrary.Core.Addons.Interfaces;
  using GameLibrary.OnLine.Time.Addons;

  // Request Unity to load another level:
  public abstract class WaitForNextLevel : MonoBehaviour
  {
    // Set this flag to true to auto-load the next level as soon as is possible:
    public bool AutoLoadLevelOnStart = false;

    // Delay to load the next level once is possible to do it:
    public float DelayBeforeLevelLoad = 0.0f;

    // Configure the level loading option:
    public bool LoadLevelAsync = false;
    /// <summary>
    /// Additive loads keep the open scenes. A non-additive load replaces them, and goes through
    /// DoLoadEmptyLevel first when the target is not already open.
    /// </summary>
    public bool LoadLevelAdditive = false;

    // Automatically unload this level once the next level is loaded if this flag is true:
    public bool AutoUnLoadLevelOnDestroy = false;

    // Delay to start unloading the current level once the next level is loaded:
    public float DelayBeforeLevelUnLoad = 0.0f;

    // Time tracker addon to pause|resume the frame when necessary
    private TimeManagerBackendAddon m_timeAddon = null;


    // If TRUE it indicates that the application has been closed.
    // When the ability to check for this event was removed from Unity this flag is used to track some
    // things when closing the game. For example: Unload child scenes along with the parent scene.
    private bool m_appIsQuiting = false;


    // Abstract SCENE|LEVEL properties and functions:
    public abstract int LevelIndex { get; }

    public abstract bool IsSceneLoaded { get; }

    public abstract bool CanLevelBeLoaded();


    protected abstract float GetNextLevelDownloadProgress();

    protected abstract AsyncOperation DoLoadLevelAdditiveAsync();
    protected abstract AsyncOperation DoLoadLevelAsync();

    protected abstract void DoLoadLevelAdditive();
    protected abstract void DoLoadEmptyLevel();
    protected abstract void DoLoadLevel();

    protected abstract AsyncOperation DoUnloadLevelAsync();


    // Delegates to notify callbacks:
    [System.Serializable]
    public class ProgressEvent : UnityEvent<float> { }

    [System.Serializable]
    public class FinishedEvent : UnityEvent { }


    // Download Progress Events:
    [SerializeField]
    public ProgressEvent OnDownloadProgressEvent = new ProgressEvent();
    [SerializeField]
    public FinishedEvent OnDownloadFinishedEvent = new FinishedEvent();


    // Load Progress Events:
    [SerializeField]
    public ProgressEvent OnLoadProgressEvent = new ProgressEvent();
    [SerializeField]
    public FinishedEvent OnLoadFinishedEvent = new FinishedEvent();


    // UnLoad Progress Events:
    [SerializeField]
    public ProgressEvent OnUnLoadProgressEvent = new ProgressEvent();
    [SerializeField]
    public FinishedEvent OnUnLoadFinishedEvent = new FinishedEvent();


    // Other public configuration values:
    public float CheckInterval = 0.1f;
    public bool AllowToReloadCurrentScene = true;

    /// <summary>
    /// Polls the level every CheckInterval real seconds until it can be loaded, reporting download
    /// progress in between. It then waits DelayBeforeLevelLoad, raises the finished event and, with
    /// AutoLoadLevelOnStart, loads the level.
    /// </summary>
    private IEnumerator Start()
    {
      // Stays false when the level is loadable on the first poll, so no download events are raised
      // when no download was needed.
      bool downloadNeeded = false;

      while (true)
      {
        float downloadProgress = GetNextLevelDownloadProgress();

        if (CanLevelBeLoaded()) // Loaded 100%
        {
          // Ensures listeners see a final 1.0 when the last sample was below it at the moment the
          // level became loadable.
          if (downloadNeeded && !downloadProgress.Equals(1.0f)) // This happens to exist a single frame
            OnDownloadProgressEvent.Invoke(1.0f);

          // Wait for a while...
          if (DelayBeforeLevelLoad > 0.0f)
            yield return new Wait4SecondsRealtime(DelayBeforeLevelLoad);

          if (downloadNeeded)
            OnDownloadFinishedEvent.Invoke();

          if (AutoLoadLevelOnStart)
            yield return LoadNextLevelCoroutine();

          yield break;
        }
        else
        {
          // Beggining of the download
          if (!downloadNeeded)
          {
            // The first report of a download always starts at 0, so a progress bar does not begin
            // part-way.
            if (!downloadProgress.Equals(0.0f))  // Needed because of the band effect in the rendering
              OnDownloadProgressEvent.Invoke(0.0f);

            downloadNeeded = true;
          }

          // Download report
          OnDownloadProgressEvent.Invoke(downloadProgress);
        }

        // CheckInterval sets the sampling rate: 0.1 gives about ten progress reports per second.
        yield return new Wait4SecondsRealtime(CheckInterval);
      }
    }

    // ApplicationQuit event can be used to track this flag...
    private void OnApplicationQuit()
    {
      // Take control of the application quit event:
      m_appIsQuiting = true;
    }

    // If target level is destroyed, this level will be unloaded if the flag is set...
    private void OnDestroy()
    {
      // Unload child scene if apps is not quiting:
      if (AutoUnLoadLevelOnDestroy && !m_appIsQuiting)
        UnLoadNextLevel();

      // Try to resume game if paused:
      ResumeGame();
    }


    /// <summary>
    /// Does nothing for build index 0 or while the level cannot be loaded yet. The coroutine runs
    /// on the GameApp when one exists, so it keeps going after this object is destroyed by a Single
    /// load.
    /// </summary>
    public void LoadNextLevel()
    {
      // Horrible error... do nothing:
      if (LevelIndex == 0)
        return;

      if (CanLevelBeLoaded())
      {
        if (Singleton<GameApp>.IsInstanceValid)
          Singleton<GameApp>.Instance.StartCoroutine(LoadNextLevelCoroutine());
        else
          StartCoroutine(LoadNextLevelCoroutine());
      }
    }

    public void LoadNextLevel(float _overrideDelayBeforeLoad)
    {
      DelayBeforeLevelLoad = _overrideDelayBeforeLoad;

      LoadNextLevel();
    }


    /// <summary>
    /// OnDestroy calls this, so the coroutine is hosted on the GameApp when one exists; a coroutine
    /// on this destroyed object would stop.
    /// </summary>
    public void UnLoadNextLevel()
    {
      if (Singleton<GameApp>.IsInstanceValid)
        Singleton<GameApp>.Instance.StartCoroutine(UnLoadNextLevelCoroutine());
      else
        StartCoroutine(UnLoadNextLevelCoroutine());
    }

    public void UnLoadNextLevel(float _overrideDelayBeforeUnLoad)
    {
      // The new delay stays set for every later unload.
      DelayBeforeLevelUnLoad = _overrideDelayBeforeUnLoad;

      UnLoadNextLevel();
    }


    // Internal coroutines to manage the level:
    private IEnumerator LoadNextLevelCoroutine()
    {
      // Waits one frame before pausing and changing scenes.
      yield return null;

      // Paired with ResumeGame at the end. OnDestroy also resumes, so a loader destroyed mid-load
      // does not leave the game paused.
      PauseGame();

      // Load empty level if necessary
      if (!LoadLevelAdditive && !IsSceneLoaded)
        DoLoadEmptyLevel();

      if (LoadLevelAsync)
      {
        float loadProgress = 0.0f;

        OnLoadProgressEvent.Invoke(loadProgress);

        // Start async level loading process:
        AsyncOperation async = !LoadLevelAdditive ? DoLoadLevelAsync() : DoLoadLevelAdditiveAsync();

        // A null operation means the scene is already open and reloading is disallowed. The
        // coroutine then resumes and reports finished without loading.
        if (async != null)
        {
          // Activation is held back until progress reaches 0.9, where Unity stops an async load
          // while allowSceneActivation is false. Activation is then allowed and 1.0 reported.
          async.allowSceneActivation = false;

          while (!async.isDone)
          {
            loadProgress = async.progress;

            // A progress of 0 was already sent before the loop, and values between 0.9 and 1 are
            // not reported.
            if (loadProgress > 0.0f && loadProgress < 0.9f)
              OnLoadProgressEvent.Invoke(loadProgress);
            else if (loadProgress == 0.9f)
            {
              async.allowSceneActivation = true;
              OnLoadProgressEvent.Invoke(1.0f);
            }

            yield return null;
          }
        }
      }
      else
      {
        if (LoadLevelAdditive)
          DoLoadLevelAdditive();
        else
          DoLoadLevel();
      }

      ResumeGame();

      OnLoadFinishedEvent.Invoke();
    }


    private IEnumerator UnLoadNextLevelCoroutine()
    {
      float unloadProgress = 0.0f;

      // Wait for a while...
      if (DelayBeforeLevelUnLoad > 0.0f)
        yield return new Wait4SecondsRealtime(DelayBeforeLevelUnLoad);

      // Not valid level, there is nothing to do:
      AsyncOperation async = DoUnloadLevelAsync();
      // Nothing to unload: returns before pausing, so no progress or finished events are raised.
      if (async == null)
        yield break;

      OnUnLoadProgressEvent.Invoke(unloadProgress);

      // Pause current execution until async operation is done...
      PauseGame();

      while (!async.isDone)
      {
        unloadProgress = async.progress;

        // Zero is skipped because it was reported just before the loop.
        if (unloadProgress != 0.0f)
          OnUnLoadProgressEvent.Invoke(unloadProgress);

        yield return null;
      }

      // Ensures the last report is 1.0 even if the final sample was lower.
      if (unloadProgress != 1.0f)
        OnUnLoadProgressEvent.Invoke(1.0f);

      ResumeGame();

      OnUnLoadFinishedEvent.Invoke();
    }


    // Just in case I need to it later on:
    private bool CheckIfIsSceneLoaded(string _name)
    {
      for (int i = 0; i < SceneManager.sceneCount; ++i)
      {
        if (SceneManager.GetSceneAt(i).name == _name)
          return true;
      }

      return false;
    }


    // Control PAUSE + RESUME
    void PauseGame()
    {
      // Get addon instance if needed...
      if (m_timeAddon == null && Singleton<GameApp>.IsInstanceValid)
      {
        // The addon is looked up and paused only when none is held, so a second PauseGame before
        // ResumeGame does nothing.
        m_timeAddon =
          Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;

        if (m_timeAddon != null)
          m_timeAddon.PauseGame();
      }
    }

    void ResumeGame()
    {
      // Free time to resume...
      if (m_timeAddon != null)
      {
        m_timeAddon.ResumeGame(false);
        // Clearing the reference lets the next PauseGame pause again and makes a repeated
        // ResumeGame a no-op.
        m_timeAddon = null;
      }
    }
  }
}
