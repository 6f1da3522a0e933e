/*
 * Plays background music and one-shot effects by key. Awake reads a text table that maps each key
 * to one or more clip names, and loads every clip under the Audio resources folder into a lookup
 * by name. GetAudioClip joins the two. Effects share openAudioSource and monster sounds share
 * monsterSAudioSource. isMusic gates only background music; the one-shot methods ignore it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public bool isMusic = true;
    public AudioSource spinSoundAudio;
    public AudioSource bgAudioSource;
    public AudioSource openAudioSource;
    public AudioSource monsterSAudioSource;

    /// <summary>
    /// 音乐
    /// key:音乐key value:文本 默认"1|2|3|4"
    /// </summary>
    private Dictionary<string, string[]> m_dictText = new Dictionary<string, string[]>();

    /// <summary>
    /// 音效
    /// key:音效Clip名称 value:音效Clip
    /// </summary>
    private Dictionary<string, AudioClip> m_dictAudioClip = new Dictionary<string, AudioClip>();

    void Awake()
    {
        instance = this;

        LoadMusicInfo();
    }

    /// <summary>
    /// Each non-empty line must read key:name|name|..., for example "Hit:hit1|hit2". Carriage
    /// returns are stripped, so lines ending in \r\n still match their keys. A line without a colon
    /// throws, and a repeated key or a repeated clip name makes Dictionary.Add throw.
    /// </summary>
    private void LoadMusicInfo()
    {
        //加载音效文本
        string[] strText = Resources.Load<TextAsset>("Audio/MusicData").text.Split('\n');
        for (int i = 0; i < strText.Length; i++)
        {
            if (string.IsNullOrEmpty(strText[i].Replace("\r", string.Empty))) { continue; }
            string[] strKeyText = strText[i].Split(':');
            if (!string.IsNullOrEmpty(strKeyText[1]))
            {
                string[] strVoice = strKeyText[1].Replace("\r", string.Empty).Split('|');
                m_dictText.Add(strKeyText[0].Replace("\r", string.Empty), strVoice);
            }
            else
            {
                // A key with nothing after the colon is stored with null, which GetAudioClip
                // treats as having no clip.
                m_dictText.Add(strKeyText[0].Replace("\r", string.Empty), null);
            }
        }

        //加载音效文件
        m_dictAudioClip.Clear();
        AudioClip[] audioClips = Resources.LoadAll<AudioClip>("Audio/");
        foreach (var item in audioClips)
        {
            m_dictAudioClip.Add(item.name, item);
        }
    }

    /// <summary>
    /// 播放转盘声音
    /// </summary>
    public void PlaySpinSound()
    {
        spinSoundAudio.Play();
    }

    public void SetSoundTimes(float _value = 1)
    {
        // Pitch is clamped to 0 through 2, so a value of 3 plays at 2.
        spinSoundAudio.pitch = Mathf.Clamp(_value, 0, 2);
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBgMusic(string _key, bool _isLoop = true, bool _isForce = true)
    {
        PlayBgSound(bgAudioSource, _key, _isLoop, _isForce);
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    private void PlayBgSound(AudioSource _audioSource, string _key, bool _isLoop, bool _isForce = true)
    {
        if (string.IsNullOrEmpty(_key)) { return; }
        if (isMusic)
        {
            // With _isForce false, a track already playing is left alone. When the clip is
            // missing, the current music also keeps playing.
            if (!_isForce && _audioSource.isPlaying)
            {
                return;
            }

            AudioClip clip = GetAudioClip(_key, 0);
            if (clip == null) { return; }

            _audioSource.Stop();
            _audioSource.clip = clip;
            _audioSource.loop = _isLoop;
            _audioSource.Play();
            // Only the key "BGM" gets volume 0.9; every other key plays at 1.
            _audioSource.volume = _key == "BGM" ? 0.9f : 1.0f;
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlayOpenSound(string _key, bool _isClear = false)
    {


        PlaySoundOneShot(openAudioSource, _key, _isClear);
    }

    /// <summary>
    /// 播放游戏音效
    /// </summary>
    public void PlayGameSound(string _key, bool _isClear = false, int _index = 0)
    {
        PlaySoundOneShot(openAudioSource, _key, _isClear, _index);
    }

    public void StopGameSound()
    {
        openAudioSource.Stop();
    }


    /// <summary>
    /// 播放怪物音效
    /// </summary>
    public void PlayMonsterSound(string _key, bool _isClear = false, int _index = 0, float _volume = 1.0f)
    {
        PlayMonsterOneShot(monsterSAudioSource, _key, _isClear, _index, _volume);
    }


    /// <summary>
    /// 播放怪物物音效
    /// </summary>
    public void PlayMonsterOneShot(AudioSource _audioSource, string _key, bool _isClear, int _index = 0, float _volume = 1.0f)
    {
        // Stopping happens before the key check, so an empty key with _isClear still silences the
        // source.
        if (_isClear)
        {
            _audioSource.Stop();
        }

        if (string.IsNullOrEmpty(_key)) { return; }

        if (_index >= 0)
        {
            var clip = GetAudioClip(_key, _index);
            if (clip == null) { return; }

            _audioSource.PlayOneShot(clip);

            // The volume set here stays on monsterSAudioSource for later one-shots until another
            // call changes it.
            _audioSource.volume = _volume;
        }
    }


    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySoundOneShot(AudioSource _audioSource, string _key, bool _isClear = false, int _index = 0)
    {
        if (_isClear)
        {
            _audioSource.Stop();
        }

        if (string.IsNullOrEmpty(_key)) { return; }

        if (_index >= 0)
        {
            var clip = GetAudioClip(_key, _index);
            if (clip == null) { return; }
            _audioSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// The index is clamped to the last name, so with names hit1 and hit2 an index of 5 gives hit2;
    /// the callers pass only 0 or above. Null comes back for an unknown key, an empty or null list,
    /// an empty name, or a name with no loaded clip.
    /// </summary>
    public AudioClip GetAudioClip(string key, int index = 0)
    {
        if (m_dictText.ContainsKey(key) &&
            m_dictText[key] != null &&
            m_dictText[key].Length > 0)
        {
            var voiceFile = m_dictText[key][Mathf.Min(index, m_dictText[key].Length - 1)];
            if (string.IsNullOrEmpty(voiceFile)) { return null; }
            if (m_dictAudioClip.ContainsKey(voiceFile))
            {
                return m_dictAudioClip[voiceFile];
            }
            return null;
        }
        return null;
    }
}
