/*
 * A singleton set in Awake. The three handlers each play their fixed clip at the origin, at full
 * volume, with no loop and no delay, through Play.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the menu's sounds through the SFX mixer group on pooled sources under this object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioMixerGroup mixerGroupBGM, mixerGroupSFX;
    public AudioClip acButtonClick, acToggleClick, acOpenGate;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Audio settings are refreshed from the config once, at Start.
        ConfigManager.RefreshAudio();
    }

    public void OnButtonClick()
    {
        this.Play(this.acButtonClick, false, Vector3.zero, 1f, 0f);
    }

    public void OnToggleClick(bool isOn)
    {
        this.Play(this.acToggleClick, false, Vector3.zero, 1f, 0f);
    }

    public void OnOpenGate()
    {
        this.Play(this.acOpenGate, false, Vector3.zero, 1f, 0f);
    }

    /// <summary>
    /// Reuses an idle source, else adds one.
    /// </summary>
    public AudioSource Play(AudioClip clip, bool loop, Vector3 position, float volume, float delay)
    {
        AudioSource source = null;
        // Inactive children are included too. The first source that is not playing is reused.
        foreach (AudioSource s in this.GetComponentsInChildren<AudioSource>(true))
        {
            if (!s.isPlaying)
            {
                source = s;
                break;
            }
        }
        if (source == null)
        {
            // A new source is parented here, so later calls can find and reuse it.
            GameObject go = new GameObject("Sound");
            go.transform.SetParent(this.transform);
            source = go.AddComponent<AudioSource>();
        }
        source.transform.position = position;
        source.clip = clip;
        source.loop = loop;
        source.volume = volume;
        // Every source, whatever its clip, is routed to the SFX group.
        source.outputAudioMixerGroup = this.mixerGroupSFX;
        source.PlayDelayed(delay);
        return source;
    }
}
