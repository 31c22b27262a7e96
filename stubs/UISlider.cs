// A replacement of NGUI's UISlider: only the value that the game sets.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}
