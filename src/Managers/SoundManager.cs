using UnityEngine;

namespace MTD.Managers
{
    /// <summary>
    /// Music and sound effects. There is no audio device here, so it keeps what would play:
    /// CurrentMusic and LastSound.
    /// </summary>
    public class SoundManager
    {
        private float? _musicVolume;

        public string CurrentMusic { get; private set; }

        public string LastSound { get; private set; }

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

        public void PlaySound(string soundName)
        {
            LastSound = soundName;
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
