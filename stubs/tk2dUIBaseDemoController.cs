// A replacement of 2D Toolkit's tk2dUIBaseDemoController: showing a window shows its object, hiding it hides it.
using UnityEngine;

public class tk2dUIBaseDemoController : MonoBehaviour
{
    public void ShowWindow(Transform window)
    {
        window.gameObject.SetActive(true);
    }

    public void HideWindow(Transform window)
    {
        window.gameObject.SetActive(false);
    }
}
