namespace GameLibrary.Core.App.Utils
{
  using UnityEngine;
  using UnityEngine.SceneManagement;

  // You have to add all the scenes to the level manager (File > Build Settings...).
  public sealed class WaitForNextLevelIdx : WaitForNextLevel
  {
    // Level to load once its download is complete:
    public int WaitForLevelIdx = -1;

    // Default level to load when needed:
    public int EmptyLevelIdx = -1;


    // Public properties:
    public override int LevelIndex { get { return WaitForLevelIdx; } }

    /// <summary>
    /// True when any open scene has this build index, including the scene holding this component.
    /// </summary>
    public override bool IsSceneLoaded
    {
      get
      {
        for (int i = 0; i < SceneManager.sceneCount; ++i)
        {
          if (SceneManager.GetSceneAt(i).buildIndex == WaitForLevelIdx)
            return true;
        }

        return false;
      }
    }

    public override bool CanLevelBeLoaded()
    {
      // The index is the scene's position in Build Settings, so the scene must be listed there.
      return Application.CanStreamedLevelBeLoaded(WaitForLevelIdx);
    }


    // Base class implementations:
    protected override float GetNextLevelDownloadProgress()
    {
      return Application.GetStreamProgressForLevel(WaitForLevelIdx);
    }

    protected override AsyncOperation DoLoadLevelAdditiveAsync()
    {
      // With AllowToReloadCurrentScene false, an open scene is not loaded again. Returning null
      // tells the base coroutine that nothing was started.
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
      {
        return SceneManager.LoadSceneAsync(WaitForLevelIdx, LoadSceneMode.Additive);
      }

      return null;
    }

    protected override AsyncOperation DoLoadLevelAsync()
    {
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
      {
        return SceneManager.LoadSceneAsync(WaitForLevelIdx);
      }

      return null;
    }

    protected override void DoLoadLevelAdditive()
    {
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
        SceneManager.LoadScene(WaitForLevelIdx, LoadSceneMode.Additive);
    }

    protected override void DoLoadEmptyLevel()
    {
      // Single mode replaces every open scene, including the one holding this component.
      SceneManager.LoadScene(EmptyLevelIdx, LoadSceneMode.Single);
    }

    protected override void DoLoadLevel()
    {
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
        SceneManager.LoadScene(WaitForLevelIdx);
    }


    protected override AsyncOperation DoUnloadLevelAsync()
    {
      // We can only unload scenes when it is loaded...
      if (IsSceneLoaded)
        return SceneManager.UnloadSceneAsync(WaitForLevelIdx);

      // Null tells the base coroutine there is nothing to unload, so it raises no events.
      return null;
    }
  }

}
