/*
 * Plays cards dropped on it: it plays its sound, then passes its configured action and the card to
 * the player manager.
 */
using UnityEngine;

public class DropArea : MonoBehaviour
{
    [SerializeField] private float soundVolume;
    [SerializeField] private AudioClip clip;
    public Action action;

    public void DoAction(ScriptableCard card)
    {
        SoundManager.PlayOneShot(clip, soundVolume);
        PlayerManager.Instance.DoAction(action, card);
    }
}
