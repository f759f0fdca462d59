/*
 * Settings panel with three on/off switches: background music, sound effects and push
 * notifications. Each click mirrors the switch's local x position and swaps its Guan/Kai markers.
 * The handler then reads the new state from the Guan marker (or from the push flag) and applies
 * it. Music and sound states are stored locally and restored in initPanel. The push state lives
 * only in _ShowJpushStatus and is not restored.
 */
using UnityEngine;
using JPush;

namespace UI
{
    /// <summary>
    /// 系统设置界面
    /// </summary>
    public class UISystemSet : PanelBase
    {
        const PanelID id = PanelID.UISystemSetPanel;
        GameObject MusicGuan;
        GameObject MusicKai;
        GameObject SoundGuan;
        GameObject SoundKai;
        GameObject JpushGuan;
        GameObject JpushKai;
        GameObject musicButton;
        GameObject soundButton;
        GameObject jpushButton;

        /// <summary>
        /// Push switch state, starting as on each time the panel is created, and flipped on every
        /// click.
        /// </summary>
        bool _ShowJpushStatus = true;
        public UISystemSet()
            : base()
        {

        }
        /// <summary>
        /// 获取id
        /// </summary>
        /// <returns></returns>
        public override PanelID GetPanelID() { return PanelID.UISystemSetPanel; }
        public override string GetResPath() { return "UiSystemSet.prefab"; }

        protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");//按钮
            musicButton = PanelTools.Find(Root, "Music/MusicButton");
            soundButton = PanelTools.Find(Root, "Sound/SoundButton");
            jpushButton = PanelTools.Find(Root, "TuiSong/MusicButton");
            UIEventListener.Get(musicButton).onClick = OnMusicClick;
            UIEventListener.Get(soundButton).onClick = OnSoundClick;
            UIEventListener.Get(jpushButton).onClick = OnJpushClick;
            MusicGuan = PanelTools.Find(Root, "Music/Guan");
            MusicKai = PanelTools.Find(Root, "Music/Kai");
            SoundGuan = PanelTools.Find(Root, "Sound/Guan");
            SoundKai = PanelTools.Find(Root, "Sound/Kai");
            JpushGuan = PanelTools.Find(Root, "TuiSong/Guan");
            JpushKai = PanelTools.Find(Root, "TuiSong/Kai");
            initPanel();

            SetVisible(false);
        }

        private void initPanel()
        {
            // Both flags default to true when nothing is stored, and are written back to GameData
            // before the switches are drawn.
            GameData.Ins.canMusicPlay = Singleton<PlayerPrefabManager>.me.GetFromLocalBool(PlayerPreName.SoundMusicBool, true);
            GameData.Ins.canSoundPlay = Singleton<PlayerPrefabManager>.me.GetFromLocalBool(PlayerPreName.SoundEffectBool, true);

            if (!GameData.Ins.canMusicPlay)
            {
                // The switches are set up in the on position, so a stored off value mirrors the
                // switch once and shows the Guan marker; running this again would flip it back.
                musicButton.transform.localPosition = new Vector3(musicButton.transform.localPosition.x * -1f, musicButton.transform.localPosition.y, musicButton.transform.localPosition.z);

                MusicGuan.SetActive(true);
                MusicKai.SetActive(false);
            }
            if (!GameData.Ins.canSoundPlay)
            {
                soundButton.transform.localPosition = new Vector3(soundButton.transform.localPosition.x * -1f, soundButton.transform.localPosition.y, soundButton.transform.localPosition.z);
                SoundGuan.SetActive(true);
                SoundKai.SetActive(false);
            }

        }

        void OnMusicClick(GameObject go)
        {
            // Mirroring x moves the switch to the other side; for example, an x of 30 becomes -30,
            // and a second click returns it to 30.
            go.transform.localPosition = new Vector3(go.transform.localPosition.x * -1f, go.transform.localPosition.y, go.transform.localPosition.z);
            MusicGuan.SetActive(!MusicGuan.activeSelf);
            MusicKai.SetActive(!MusicKai.activeSelf);
            // The Guan marker is now active when music was just turned off; music is then stopped,
            // or the main background track is started on a loop.
            if (MusicGuan.activeSelf)
            {
                GameData.Ins.canMusicPlay = false;
                SingletonMonoBehaviour<AudioManager>.me.StopAllMusic();
            }
            else
            { 
                GameData.Ins.canMusicPlay = true;
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/bgm/uibgm/main",
                         AudioManager.ChannelName.BgMusic, true);
            }
            // The new state is saved so that initPanel restores it next time.
            Singleton<PlayerPrefabManager>.me.SetToLocalBool(PlayerPreName.SoundMusicBool, GameData.Ins.canMusicPlay);
        }
        void OnSoundClick(GameObject go)
        {
            go.transform.localPosition = new Vector3(go.transform.localPosition.x * -1f, go.transform.localPosition.y, go.transform.localPosition.z);
            SoundGuan.SetActive(!SoundGuan.activeSelf);
            SoundKai.SetActive(!SoundKai.activeSelf);
            // Turning sound off only changes the flag; no sounds are stopped here.
            if (SoundGuan.activeSelf)
            {
                GameData.Ins.canSoundPlay = false;
            }
            else
            { GameData.Ins.canSoundPlay = true; }
            Singleton<PlayerPrefabManager>.me.SetToLocalBool(PlayerPreName.SoundEffectBool, GameData.Ins.canSoundPlay);
        }

        void OnJpushClick(GameObject go)
        {
            go.transform.localPosition = new Vector3(go.transform.localPosition.x * -1f, go.transform.localPosition.y, go.transform.localPosition.z);
            JpushGuan.SetActive(!JpushGuan.activeSelf);
            JpushKai.SetActive(!JpushKai.activeSelf);
            _ShowJpushStatus = !_ShowJpushStatus;
            // Resumes or stops the push service to match the flipped flag; this choice is not
            // saved.
            if (_ShowJpushStatus)
            {
                JPushBinding.resumeJPush();
            }
            else
            {
                JPushBinding.stopJPush();
            }
        }

        protected override void onShow()
        {
            base.onShow();

        }
    }
}
