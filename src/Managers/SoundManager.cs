using UnityEngine;

namespace MTD.Managers
{
    /// <summary>
    /// Music and sound effects. There is no audio device here: the music that would play is kept
    /// in CurrentMusic, and what would play is logged.
    /// </summary>
    public class SoundManager
    {
        private float? _musicVolume;

        public string CurrentMusic { get; private set; }

        public bool IsPaused { get; private set; }

        /// <summary>The playing volume; it starts from the saved "music_volume" setting.</summary>
        public float MusicVolume
        {
            get { return _musicVolume ?? PlayerPrefs.GetFloat("music_volume", 1f); }
            set { _musicVolume = value; }
        }

        public void PlayMusic(string musicName)
        {
            CurrentMusic = musicName;
            Debug.Log("music: " + musicName);
        }

        /// <summary>No sound plays while the "sound_volume" setting is off or the sounds are paused.</summary>
        public void PlaySound(string soundName)
        {
            if (!IsPaused && PlayerPrefs.GetFloat("sound_volume", 1f) > 0)
            {
                Debug.Log("sound: " + soundName);
            }
        }

        public void PlayButtonGeneral()
        {
            PlaySound("button_general");
        }

        public void PlayButtonClose()
        {
            PlaySound("button_close");
        }

        public void PlayOpenTowerGachaPanel()
        {
            PlaySound("open_tower_gacha_panel");
        }

        public void Pause()
        {
            IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }
    }
}
