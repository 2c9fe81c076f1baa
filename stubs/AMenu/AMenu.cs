// Stand-in for the publisher's menu SDK (AMenu, see README): plain; prints the prompts it is asked to show.
using UnityEngine;

public class AMenu
{
    public static AMenu mInstance = new AMenu();

    public void showRateCenter(int _id)
    {
        Debug.Log("AMenu: rate center " + _id);
    }
}
