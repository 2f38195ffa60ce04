/*
 * Fills the image to value over max, so 30 of 120 fills a quarter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progressbar : MonoBehaviour
{
    [SerializeField] private Image image;

    public void UpdateProgressBar(float value, float maxValue)
    {
        image.fillAmount = value / maxValue;
    }
}
