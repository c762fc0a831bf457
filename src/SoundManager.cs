using UnityEngine;

/// <summary>
/// Hands the scene's button, dice and dismissal sounds to the scripts through static fields.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static AudioSource buttonAudioSource;
    public static AudioSource diceAudioSource;
    public static AudioSource dismissalAudioSource;

    public AudioSource buttonAudio;
    public AudioSource diceAudio;
    public AudioSource dismissalAudio;

    void Awake()
    {
        buttonAudioSource = buttonAudio;
        diceAudioSource = diceAudio;
        dismissalAudioSource = dismissalAudio;
    }
}
