/*
 * Debug on-screen panel for driving the audio manager by hand. Text fields set the clip name,
 * channel index and loop flag, and buttons play, stop all channels, keep this object across scene
 * loads, load a battle scene or start the login resource preload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManagerTest :MonoBehaviour {
    int channel = 0;
    bool loop = false;
    string audioname = "Audios/bgm03";

    void OnGUI()
    {
        int i = 0;
        audioname = GUI.TextField(new Rect(0, 0, 100, 30), audioname);
        // Parsed on every GUI pass; the number is cast straight to ChannelName, so it selects the
        // channel array slot with that index.
        channel = int.Parse(GUI.TextArea(new Rect(0, 40, 100, 30), channel.ToString()));
        loop = bool.Parse(GUI.TextField(new Rect( 120,40, 100,30), loop.ToString()));
        if (GUI.Button(new Rect(i, 200, 100, 100), "play normal"))
        {
            AudioManager.me.Play(audioname, (AudioManager.ChannelName)channel, loop);
        }
        // Each button sits 100 pixels right of the previous one along the same row.
        i += 100;

        if (GUI.Button(new Rect(i, 200, 100, 100), "stop all"))
        {
            AudioManager.me.StopAll();
        }
        i += 100;

        if (GUI.Button(new Rect(i, 200, 100, 100), "Donot Destroythis"))
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }
        i += 100;

 
        if (GUI.Button(new Rect(i, 200, 100, 100), "SwitchScene"))
        {
            SceneManager.LoadSceneAsync("BattleScene019");
        }

        i += 100;
        if (GUI.Button(new Rect(i, 200, 100, 100), "download all"))
        {
            LoginResPreLoad.me.StartUp();
        }
    }
}
