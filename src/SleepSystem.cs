/*
 * Clicking this object plays a sound and applies the configured sleep change through the player
 * manager, recorded as a Sleep action for the death screen.
 */
using UnityEngine;

public class SleepSystem : MonoBehaviour
{
    [SerializeField] private float soundVolume;
    [SerializeField] private AudioClip clip;
    [SerializeField] private StatsChange statsChange;

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Sleep()
    {
        SoundManager.PlayOneShot(clip, soundVolume);

        PlayerManager.Instance.ApplyStatsChange(statsChange, Action.Sleep);
    }

    private void OnMouseDown() => Sleep();
}
