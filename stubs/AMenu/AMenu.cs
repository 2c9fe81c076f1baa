// Stand-in for the publisher's menu SDK (AMenu, see README): plain; prints the prompts and toasts it is asked to show;
// no daily free-gold chance unless a test's own call gives some; starts and ends driving by loading the scenes the player names.
using UnityEngine;
using UnityEngine.SceneManagement;

public class AMenu
{
    public static AMenu mInstance = new AMenu();

    public string DrivingScene;
    public string ExitDrivingScene;

    private int m_chances;

    public void showRateCenter(int _id)
    {
        Debug.Log("AMenu: rate center " + _id);
    }

    public void showToast(string _text)
    {
        Debug.Log("AMenu: toast " + _text);
    }

    public bool hasChance()
    {
        return m_chances > 0;
    }

    public void addCounter()
    {
        m_chances = Mathf.Max(0, m_chances - 1);
        Debug.Log("AMenu: chance used, " + m_chances + " left");
    }

    public void startDriving()
    {
        LoadScene(DrivingScene);
    }

    public void exitDriving()
    {
        LoadScene(ExitDrivingScene);
    }

    private static void LoadScene(string _scene)
    {
        if (string.IsNullOrEmpty(_scene))
        {
            Debug.Log("AMenu: no scene named to load");
            return;
        }
        SceneManager.LoadScene(_scene);
    }

    /// A test's own call: the user has that many free-gold chances today.
    public void SetChancesForTest(int _chances)
    {
        m_chances = _chances;
    }
}
