/*
 * Plays the game's audio as a persistent singleton through two inspector-assigned AudioSources:
 * one for background music, started in Start, and one for sound effects. Each Play method fires
 * its own clip with PlayOneShot on the effects source, so effects can overlap each other. The two
 * volume setters let music and effects be set apart.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class AudioController : MonoBehaviour
{
    #region Variables
    public static AudioController Instance;

    [SerializeField] private AudioSource _backgroundMusicAudioSource;
    [SerializeField] private AudioSource _soundEffectsAudioSource;
    [SerializeField] private AudioClip _jumpAudioClip;
    [SerializeField] private AudioClip _hitWallAudioClip;
    [SerializeField] private AudioClip _splatAudioClip;
    [SerializeField] private AudioClip _deathAudioClip;
    [SerializeField] private AudioClip _coinAudioClip;
    [SerializeField] private AudioClip _buttonClickAudioClip;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        _backgroundMusicAudioSource.Play();
    }
    #endregion

    #region Volume
    /// <summary>
    /// Changes only the music source. AudioSource volume runs from 0 to 1.
    /// </summary>
    public void SetBackgroundMusicVolume(float volume)
    {
        _backgroundMusicAudioSource.volume = volume;
    }

    public void SetSoundEffectsVolume(float volume)
    {
        _soundEffectsAudioSource.volume = volume;
    }
    #endregion

    #region Sound Effects
    /// <summary>
    /// PlayOneShot sounds over whatever the effects source is already playing instead of replacing
    /// it.
    /// </summary>
    public void PlayJumpSoundEffect()
    {
        _soundEffectsAudioSource.PlayOneShot(_jumpAudioClip);
    }

    public void PlayHitWallSoundEffect()
    {
        _soundEffectsAudioSource.PlayOneShot(_hitWallAudioClip);
    }

    public void PlaySplatSoundEffect()
    {
        _soundEffectsAudioSource.PlayOneShot(_splatAudioClip);
    }

    public void PlayDeathSoundEffect()
    {
        _soundEffectsAudioSource.PlayOneShot(_deathAudioClip);
    }

    public void PlayCoinSoundEffect()
    {
        _soundEffectsAudioSource.PlayOneShot(_coinAudioClip);
    }

    public void PlayButtonClickSoundEffect()
    {
        _soundEffectsAudioSource.PlayOneShot(_buttonClickAudioClip);
    }
    #endregion
}
