namespace GameLibrary.Core.App.Tools
{
  using UnityEngine;
  using UnityEngine.Events;
  using UnityEngine.SceneManagement;

  using GameLibrary.Core.Utils;

  using GameLibrary.Core.Data;

  using GameLibrary.Core.Addons;
  using GameLibrary.Core.Addons.Interfaces;

  using GameLibrary.Core.SaveGame.Data;

  // AppProxy:
  // Quick access to app useful information and events

  public sealed class GameAppProxy : MonoBehaviour
  {
    // Notify app state progress (_progress:0-1, _msg:systemtag)
    public GameApp.AppProgressEvent OnAppProgressEvent = new GameApp.AppProgressEvent();

    // Application ready to start
    public GameApp.AppReadyEvent OnAppReadyEvent = new GameApp.AppReadyEvent();

    // Notify data changes (new, loaded, saved)
    public GameApp.DataNewNotification OnGameNewEvent = new GameApp.DataNewNotification();
    public GameApp.DataLoadedNotification OnGameLoadedEvent = new GameApp.DataLoadedNotification();
    public GameApp.DataSavedNotification OnGameSavedEvent = new GameApp.DataSavedNotification();

    // Notify user changes
    public GameApp.NewUserNotification OnNewUserEvent = new GameApp.NewUserNotification();
    public GameApp.DelUserNotification OnDelUserEvent = new GameApp.DelUserNotification();

    // Notify hacker suspect
    public GameApp.HackerNotification OnHackerEvent = new GameApp.HackerNotification();

    // Notify slot changes
    public GameApp.NewSlotNotification OnNewSlotEvent = new GameApp.NewSlotNotification();
    public GameApp.DelSlotNotification OnDelSlotEvent = new GameApp.DelSlotNotification();

    // Used to notify AppProxy "the application needs to be updated"
    public GameApp.DataFutureNotification OnNeed2UpdateAppEvent = new GameApp.DataFutureNotification();

    // AppProxy auto-load the app level if this data is valid
    public int Level2LoadApp = -1;


    // ------------------------------
    // Unity MonoBehaviour functions
    // ------------------------------

    // Called right after the class has been created:
    private void Awake()
    {
      // When a GameApp instance exists, each of its events is relayed to the matching event here.
      // Scene objects can then bind to this component instead of the singleton.
      if (Singleton<GameApp>.IsInstanceValid)
      {
        GameApp _singInstance = Singleton<GameApp>.Instance;

        // Forward essential app events from GameApp app to AppProxy events
        _singInstance.OnAppProgressEvent.AddListener(OnAppProgressEventHandler);
        _singInstance.OnAppReadyEvent.AddListener(OnAppReadyEventHandler);

        _singInstance.OnGameNewEvent.AddListener(OnGameNewEventHandler);
        _singInstance.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);
        _singInstance.OnGameSavedEvent.AddListener(OnGameSavedEventHandler);

        _singInstance.OnNewUserEvent.AddListener(OnNewUserEventHandler);
        _singInstance.OnDelUserEvent.AddListener(OnDelUserEventHandler);

        _singInstance.OnHackerEvent.AddListener(OnHackerEventHandler);

        _singInstance.OnNewSlotEvent.AddListener(OnNewSlotEventHandler);
        _singInstance.OnDelSlotEvent.AddListener(OnDelSlotEventHandler);

        _singInstance.OnNeed2UpdateAppEvent.AddListener(OnNeed2UpdateAppEventHandler);

        // Awake leaves this at -1 after subscribing, and OnDestroy removes the listeners only
        // while it is still -1. Setting it to anything else afterwards leaves the listeners on the
        // GameApp.
        Level2LoadApp = -1;
      }
      else if (Level2LoadApp >= 0)
      {
        // If GameApp instance is not valid we load the app level
        SceneManager.LoadScene(Level2LoadApp);
      }
    }

    // Called when the object that this script is attached becomes destroyed:
    private void OnDestroy()
    {
      if (Singleton<GameApp>.IsInstanceValid)
      {
        // A non-negative value means Awake took the scene-loading branch and added no listeners.
        if (Level2LoadApp == -1)
        {
          GameApp _singInstance = Singleton<GameApp>.Instance;

          // Listeners are removed in reverse order of Awake. Removing them stops the singleton
          // from holding delegates to this destroyed component.
          _singInstance.OnNeed2UpdateAppEvent.RemoveListener(OnNeed2UpdateAppEventHandler);

          _singInstance.OnDelSlotEvent.RemoveListener(OnDelSlotEventHandler);
          _singInstance.OnNewSlotEvent.RemoveListener(OnNewSlotEventHandler);

          _singInstance.OnHackerEvent.RemoveListener(OnHackerEventHandler);

          _singInstance.OnDelUserEvent.RemoveListener(OnDelUserEventHandler);
          _singInstance.OnNewUserEvent.RemoveListener(OnNewUserEventHandler);

          _singInstance.OnGameSavedEvent.RemoveListener(OnGameSavedEventHandler);
          _singInstance.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
          _singInstance.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);

          _singInstance.OnAppReadyEvent.RemoveListener(OnAppReadyEventHandler);
          _singInstance.OnAppProgressEvent.RemoveListener(OnAppProgressEventHandler);
        }
      }
    }


    // Event: progress hook
    private void OnAppProgressEventHandler(float _progress, string _msg)
    {
      // Progress and tag are passed on unchanged; progress is expected in 0..1.
      OnAppProgressEvent.Invoke(_progress, _msg);
    }

    // Event: progress ready hook
    private void OnAppReadyEventHandler()
    {
      OnAppReadyEvent.Invoke();
    }


    // Event: Forward event - New game data
    private void OnGameNewEventHandler()
    {
      OnGameNewEvent.Invoke();
    }

    // Event: Forward event - Load game data
    private void OnGameLoadedEventHandler(bool success)
    {
      OnGameLoadedEvent.Invoke(success);
    }

    // Event: Forward event - Save game data
    private void OnGameSavedEventHandler(bool success)
    {
      OnGameSavedEvent.Invoke(success);
    }


    // Event: Forward event - New user
    private void OnNewUserEventHandler(UserData data)
    {
      OnNewUserEvent.Invoke(data);
    }

    // Event: Forward event - Removed user
    private void OnDelUserEventHandler(bool success, ShortGuid userId)
    {
      OnDelUserEvent.Invoke(success, userId);
    }

    // Event: Forward event - Hacker detected
    private void OnHackerEventHandler()
    {
      OnHackerEvent.Invoke();
    }


    // Event: Forward event - New slot
    private void OnNewSlotEventHandler(DataContainer data)
    {
      OnNewSlotEvent.Invoke(data);
    }

    // Event: Forward event - Removed slot
    private void OnDelSlotEventHandler(bool success, ShortGuid userId)
    {
      OnDelSlotEvent.Invoke(success, userId);
    }

    // Event: Forward event - New update notification
    private void OnNeed2UpdateAppEventHandler()
    {
      OnNeed2UpdateAppEvent.Invoke();
    }

  }

}
