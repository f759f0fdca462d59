/*
 * Plays audio through eight child AudioSource channels on one manager object, which are built
 * lazily the first time a stop or play method runs. Play checks the player's music and sound
 * settings and gets the clip from one of three places: a downloadable bundle, a name-keyed cache
 * filled from Resources, or a direct Resources load. It then hands the clip to PlayAudioClip,
 * which records the clip name per channel for IsPlaying. Downloaded clips arrive later through
 * dataLoaded, which caches them. ProcessDownLoadClip then starts playback for a panel registered
 * by PlayRegistPanel, if one of those panels is visible at that moment.
 */
using UnityEngine;
using System.Collections.Generic;
using DataMgr;
using System;
using Client.Data;
using Client;
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    /// <summary>
    /// Set by Initialize. The stop and play methods check it and build the channels on first use,
    /// while SetPitch and IsPlaying test the channel for null instead.
    /// </summary>
    bool init = false;
    /// <summary>
    /// Indexed by (int)ChannelName. Eight slots are created and the enum names seven, so index 7 is
    /// reached only by casting an int.
    /// </summary>
    AudioSource[] channels = new AudioSource[8];
    /// <summary>
    /// Starting volume for each channel index, applied once when Initialize creates the channels.
    /// </summary>
    float[] volumns = new float[] { 0.4f, 10f , 1.0f, 10f, 1.0f, 1.0f, 0.5f, 0.5f };
    /// <summary>
    /// Name passed to Play for the clip last started on each channel; IsPlaying compares against
    /// this, not against the clip object.
    /// </summary>
    string[] names = new string[8];
    /// <summary>
    /// Keyed by Resources path for pooled clips and by bundle name for downloaded ones.
    /// </summary>
    Dictionary<string, AudioClip> m_mapAudioClips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Clip name as given to Play, mapped to panel ID and then to that panel's channel and loop
    /// setting. A clip that finishes downloading later can then be played for whichever registered
    /// panel is visible.
    /// </summary>
    Dictionary<string, Dictionary<UI.PanelID, AudioRegeditPanel>> m_mapRegistPanels = new Dictionary<string, Dictionary<UI.PanelID, AudioRegeditPanel>>();
    /// <summary>
    /// Given to SkillSound and KOF clips as they start, and to an already playing SkillSound clip
    /// by SetPitch.
    /// </summary>
    float pitch = 1.0f;
    public enum ChannelName
    {
        BgMusic,
        Dialogue,
        Sound,
        Cutin,
        SkillSound,
        TiShi,
        KOF,
    }

    void Initialize()
    {
        // Every other listener in the scene is destroyed and one is added here, so this object is
        // where sound is heard from.
        AudioListener[] l = FindObjectsOfType<AudioListener>();
        foreach (var item in l)
        {
            GameObject.Destroy(item); 
        }
        gameObject.AddComponent<AudioListener>();
        for (int i = 0; i < 8; i++)
        {
            channels[i] = CreateChannel(i);
            channels[i].volume = volumns[i];
        }
        init = true;
        m_mapAudioClips.Clear();
        m_mapRegistPanels.Clear();
        // Registers dataLoaded so finished audio downloads are cached and routed to registered
        // panels.
        Singleton<ResourceDownManager>.me.addEvent(new ResourceDownManager.loadCompleteddelegate(dataLoaded));
    }
    public void StopAll()
    {
        if (!init)
        {
            Initialize();
        }
        foreach (AudioSource s in channels)
        {
            s.Stop();
        }
    }

    public void SetPitch(float pitch)
    {
        this.pitch = pitch;
        // Only a SkillSound clip that is already playing changes pitch now; KOF and later
        // SkillSound clips get the stored value when PlayAudioClip starts them.
        if (channels[(int)ChannelName.SkillSound] != null)
        {
            if (channels[(int)ChannelName.SkillSound].isPlaying)
            {
                channels[(int)ChannelName.SkillSound].pitch = pitch;
            }
        }
    }

    public void StopAllMusic()
    {
        if (!init)
        {
            Initialize();
        }
        // Pauses rather than stops, so playback position is kept; a paused source reports
        // isPlaying false, and IsPlaying then counts it as not playing.
        for (int i = 0; i < channels.Length; i++)
        {
            channels[i].Pause();
        }
    }

    public void StopChannel(ChannelName channel)
    {
        if (!init)
        {
            Initialize();
        }
        channels[(int)channel].Stop();
    }
    /// <summary>
    /// from Audios folder . play broasound or play sound effect
    /// </summary>
    public void Play(string name, ChannelName channel = ChannelName.BgMusic, bool loop = false, bool bIsUsePool = false)
    {
        if (!init)
        {
            Initialize();
        }
        // The player's settings apply only when no BattleClientDebug instance exists: the music
        // flag governs BgMusic and the sound flag governs every other channel.
        if (BattleClient.BattleClientDebug.GetInstance() == null)
        {
            if (!GameData.Ins.canMusicPlay && channel == ChannelName.BgMusic)
            {
                return;
            }
            else if (!GameData.Ins.canSoundPlay && channel != ChannelName.BgMusic)
            {
                return;
            }
        }
        // Checks the BgMusic channel whichever channel was requested, so asking again for a
        // background track that is already playing returns without restarting it.
        if (AudioManager.me.IsPlaying(AudioManager.ChannelName.BgMusic, name))
        {
            return;
        }
        AudioClip audioClip = null;
        string strBundleAudioName = string.Empty;
        // Bundle names go through the download path, pooled names through the cache, and
        // everything else is loaded from Resources on every call.
        if (IsDownLoadAudioName(name, out strBundleAudioName))
        {
            audioClip = GetClip(strBundleAudioName, true);
        }
        else if (bIsUsePool)
        {
            audioClip = GetClip(name, false);
        }
        else
        {
            audioClip = Resources.Load<AudioClip>(name);
        }
        PlayAudioClip(audioClip, channel, loop, name);
    }

    // <summary>
    // 播放(嵌套音乐的)界面的音效
    // </summary>
    public void PlayRegistPanel(string strName, UI.PanelID eID, ChannelName eChannel = ChannelName.BgMusic, bool loop = false)
    {
        Debuger.Log("PlayRegistPanel:eID(" + eID + ")");
        Dictionary<UI.PanelID, AudioRegeditPanel> mapAudioPanels = null;
        if (!m_mapRegistPanels.TryGetValue(strName, out mapAudioPanels))
        {
            mapAudioPanels = new Dictionary<UI.PanelID, AudioRegeditPanel>();
            m_mapRegistPanels.Add(strName, mapAudioPanels);
        }
        // Only the first registration for a name and panel is kept. A later call with a different
        // channel or loop still plays with those values now, but ProcessDownLoadClip keeps using
        // the stored ones.
        if (!mapAudioPanels.ContainsKey(eID))
        {
            AudioRegeditPanel pAudioPanel = new AudioRegeditPanel();
            pAudioPanel.m_ePanelID = eID;
            pAudioPanel.m_eChannel = eChannel;
            pAudioPanel.m_bLoop = loop;
            mapAudioPanels.Add(eID, pAudioPanel);
        }
        Play(strName, eChannel, loop);
    }
    void PlayAudioClip(AudioClip audioClip, ChannelName channel, bool loop, string clipName)
    {
        // A null clip, for example a download not yet ready, leaves the channel and its recorded
        // name untouched.
        if (audioClip == null)
        {
            return;
        }
        AudioSource audioSource = channels[(int)channel];
        // Stopped before the clip is swapped, so the new clip starts from its beginning on this
        // channel.
        audioSource.Stop();
        audioSource.clip = audioClip;
        audioSource.loop = loop;
        audioSource.Play();
        names[(int)channel] = clipName;
        if (channel == ChannelName.SkillSound || channel == ChannelName.KOF)
        {
            audioSource.pitch = pitch;
        }
    }

    public bool IsPlaying(ChannelName channel, string name)
    {
        if (channels[(int)channel] == null)
        {
            return false;
        }
        if (channels[(int)channel].clip == null)
        {
            return false;
        }
        if (!channels[(int)channel].isPlaying)
        {
            return false;
        }

        if (names[(int)channel].CompareTo(name) == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each channel lives on its own child object, named by its index and reset to the parent's
    /// origin.
    /// </summary>
    AudioSource CreateChannel(int channel)
    {
        GameObject gob = new GameObject();
        gob.name = channel.ToString();
        gob.transform.parent = transform;
        gob.transform.localScale = Vector3.one;
        gob.transform.localPosition = Vector3.zero;
        gob.transform.localRotation = Quaternion.identity;

        AudioSource source = gob.AddComponent<AudioSource>();
        return source;
    }

    /// <summary>
    /// With bundles enabled, a name built as prefix + "sub" + "/clip" (where "sub" is an entry of
    /// AUDIO_SUB_DIR_ARRAY) gives the bundle name "sub/clip". A name with a deeper path such as
    /// prefix + "sub/a/clip" is not treated as a download.
    /// </summary>
    bool IsDownLoadAudioName(string strAudioName, out string strAudioBundleName)
    {
        strAudioBundleName = string.Empty;
        if (!ResourceLoadConfig.IsUseBundle())
        {
            return false;
        }
        string strPrefix = ResourceLoadConfig.s_mapPrefix[ResourceLoadType.Audio];
        for (int i = 0; i < ResourceLoadConfig.AUDIO_SUB_DIR_ARRAY.Length; ++i)
        {
            string strBuffer = strPrefix + ResourceLoadConfig.AUDIO_SUB_DIR_ARRAY[i];
            if (strAudioName.StartsWith(strBuffer))
            {
                // The +1 skips the single separator character that follows the sub-directory.
                string strNoPrefixName = strAudioName.Substring(strBuffer.Length + 1);
                if (!strNoPrefixName.Contains("/"))
                {
                    strAudioBundleName = ResourceLoadConfig.AUDIO_SUB_DIR_ARRAY[i] + "/" + strNoPrefixName;
                    return true;
                }
            }
        }
        return false;
    }
    
    public AudioClip GetClip(string strName, bool bIsDownLoad)
    {
        AudioClip tempClip = null;
        if (!string.IsNullOrEmpty(strName))
        {
            m_mapAudioClips.TryGetValue(strName, out tempClip);
            // On a cache miss in the download path, tempClip stays null and null is returned. If
            // the resource is ready, dataLoaded caches the clip and may start playback for a
            // registered panel.
            if (tempClip == null)
            {
                if (bIsDownLoad)
                {
                    AudioResource audio = Singleton<ResourceDownManager>.me.getResource(ResourceLoadType.Audio, strName) as AudioResource;
                    if (audio.readyToUse())
                    {
                        dataLoaded(ResourceLoadType.Audio, strName);
                    }
                }
                else
                {
                    tempClip = Resources.Load<AudioClip>(strName);
                    // A failed load stores null, so the next lookup finds null and tries
                    // Resources.Load again.
                    AudioClipsAdd(strName, tempClip);
                }
            }
        }
        else
        {
            Debuger.LogWarning("getClip:strName(" + strName + ")");
        }
        return tempClip;
    }
    public void dataLoaded(ResourceLoadType type, string strName)
    {
        if (type == ResourceLoadType.Audio)
        {
            Debug.Log("AudioManager.dataLoaded:type(" + type + "),strName(" + strName + ")");
            AudioResource audio = Singleton<ResourceDownManager>.me.getResource(ResourceLoadType.Audio, strName) as AudioResource;
            // Reached from the download event and from GetClip; a resource with no clip only logs
            // a warning and nothing is cached.
            AudioClip clipAudio = audio.GetClip();
            if (clipAudio != null)
            {
                AudioClipsAdd(strName, clipAudio);
                ProcessDownLoadClip(clipAudio, strName);
            }
            else
            {
                Debug.LogWarning("Error AudioManager.dataLoaded:" + strName);
            }
        }
    }
    private void ProcessDownLoadClip(AudioClip clipAudio, string strName)
    {
        string strPrefix = ResourceLoadConfig.s_mapPrefix[ResourceLoadType.Audio];
        // strName is the bundle name here, so prefix + "sub/clip" rebuilds the full name that Play
        // and PlayRegistPanel were given.
        string strPreName = strPrefix + strName;
        if(m_mapRegistPanels.ContainsKey(strPreName))
        {
            Dictionary<UI.PanelID, AudioRegeditPanel> mapAudioPanels = m_mapRegistPanels[strPreName];
            foreach(AudioRegeditPanel pAudioPanel in mapAudioPanels.Values)
            {
                if(UI.PanelManage.me.getPanelById(pAudioPanel.m_ePanelID).IsVisible())
                {
                    Play(strPreName, pAudioPanel.m_eChannel, pAudioPanel.m_bLoop);
                    // Only the first visible registered panel triggers playback, so the clip
                    // starts once.
                    break;
                }
            }
        }
    }
    private void AudioClipsAdd(string strName, AudioClip tempClip)
    {
        if (m_mapAudioClips.ContainsKey(strName))
        {
            m_mapAudioClips[strName] = tempClip;
        }
        else
        {
            m_mapAudioClips.Add(strName, tempClip);
        }
    }
    /// <summary>
    /// Clears the clip cache only; panel registrations and channels stay in place.
    /// </summary>
    public void RemoveAll()
    {
        m_mapAudioClips.Clear();
    }
}
