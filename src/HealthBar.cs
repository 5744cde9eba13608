/*
 * Shows health on a UI Slider: setMaxhealth sets the range and fills it, and setHealth moves the
 * bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Slider slider;
    public void setHealth(int health)
    {
        slider.value = health;
    }
    public void setMaxhealth(int max)
    {
        slider.maxValue = max;
        slider.value = max;
    }
}
