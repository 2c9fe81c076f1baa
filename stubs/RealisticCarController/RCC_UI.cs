// Stand-in for the RCC vehicle-physics asset's dashboard, touch button and demo menu (see README): plain; the fields the
// game sets, and the demo menu loads the chosen scene by its build index.
using UnityEngine;
using UnityEngine.SceneManagement;

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 carController;
}

public class RCC_UIController : MonoBehaviour
{
    public Sprite PressedSprite;
    public Sprite UnpressedSprite;
}

public class RCC_Demo : MonoBehaviour
{
    [SerializeField] int m_SelectedScene;

    public void SelectScene(int _index)
    {
        m_SelectedScene = _index;
    }

    public void ChangeScene()
    {
        SceneManager.LoadScene(m_SelectedScene);
    }
}
