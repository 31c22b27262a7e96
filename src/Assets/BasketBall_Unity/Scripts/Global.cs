/*
 * Static state shared between scripts: the power slider, the swipe gate, the hoop target and a
 * particle reference. OnStart resets all four mode choices in PlayerPrefs to NotSelected, but only
 * while clearModes is true; UIManager.OnMenu sets it again.
 */
using UnityEngine;

public class Global
{

    public static UISlider POWER_SLIDER;
    public static bool CAN_SWIPE;
    public static Transform TARGET;
    public static Animation PARTICLE;
    public static bool clearModes = true;

    public static void OnStart()
    {
        if (clearModes == true)
        {
            PlayerPrefs.SetString("LivesRemain", "NotSelected");
            PlayerPrefs.SetString("UnderMin", "NotSelected");
            PlayerPrefs.SetString("UmissUloose", "NotSelected");
            PlayerPrefs.SetString("Tutorial", "NotSelected");
            clearModes = false;
        }
        
    }
}
