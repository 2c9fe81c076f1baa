/*
 * Resolves the next level by its scene name for the WaitForNextLevel base class, which polls
 * readiness and download progress through these overrides and then calls the load, empty-level and
 * unload hooks. Each load is skipped when the scene is already open and AllowToReloadCurrentScene
 * is false.
 */
namespace GameLibrary.Core.App.Utils
{
  using UnityEngine;
  using UnityEngine.SceneManagement;

  // You have to add all the scenes to the level manager (File > Build Settings...).
  public sealed class WaitForNextLevelName : WaitForNextLevel
  {
    // Level to load once its download is complete:
    public string WaitForLevelName = string.Empty;

    // Default level to load when needed:
    public string EmptyLevelName = string.Empty;


    // Public properties:
    public override int LevelIndex { get { return SceneManager.GetSceneByName(WaitForLevelName).buildIndex; } }

    /// <summary>
    /// True only when one of the currently open scenes has exactly the name WaitForLevelName.
    /// </summary>
    public override bool IsSceneLoaded
    {
      get
      {
        for (int i = 0; i < SceneManager.sceneCount; ++i)
        {
          if (SceneManager.GetSceneAt(i).name == WaitForLevelName)
            return true;
        }

        return false;
      }
    }

    public override bool CanLevelBeLoaded()
    {
      return Application.CanStreamedLevelBeLoaded(WaitForLevelName);
    }


    // Base class implementations:
    protected override float GetNextLevelDownloadProgress()
    {
      return Application.GetStreamProgressForLevel(WaitForLevelName);
    }

    protected override AsyncOperation DoLoadLevelAdditiveAsync()
    {
      // Returning null makes the base coroutine skip its progress loop and raise the finished
      // event at once.
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
      {
        return SceneManager.LoadSceneAsync(WaitForLevelName, LoadSceneMode.Additive);
      }

      return null;
    }

    protected override AsyncOperation DoLoadLevelAsync()
    {
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
      {
        return SceneManager.LoadSceneAsync(WaitForLevelName);
      }

      return null;
    }

    protected override void DoLoadLevelAdditive()
    {
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
        SceneManager.LoadScene(WaitForLevelName, LoadSceneMode.Additive);
    }

    /// <summary>
    /// Single mode replaces all open scenes with EmptyLevelName before a non-additive load.
    /// </summary>
    protected override void DoLoadEmptyLevel()
    {
      SceneManager.LoadScene(EmptyLevelName, LoadSceneMode.Single);
    }

    protected override void DoLoadLevel()
    {
      if (AllowToReloadCurrentScene || !IsSceneLoaded)
        SceneManager.LoadScene(WaitForLevelName);
    }


    /// <summary>
    /// Null tells the unload coroutine to stop without raising any progress or finished event.
    /// </summary>
    protected override AsyncOperation DoUnloadLevelAsync()
    {
      // We can only unload scenes when it is loaded...
      if (IsSceneLoaded)
        return SceneManager.UnloadSceneAsync(WaitForLevelName);

      return null;
    }
  }

}
