using UnityEngine;
using UnityEngine.UI;

namespace MTD.Views
{
    /// <summary>
    /// Music and sound on or off, saved as the "music_volume" and "sound_volume" settings, and the
    /// language. The game pauses while it shows.
    /// </summary>
    public class SettingPanelView : BasePausePanelView
    {
        public Toggle MusicToggle;
        public Toggle SoundToggle;
        public Text LanguageText;

        public void Init()
        {
            MusicToggle.isOn = PlayerPrefs.GetFloat("music_volume", 1f) > 0;
            SoundToggle.isOn = PlayerPrefs.GetFloat("sound_volume", 1f) > 0;
            RefreshLanguage();
        }

        public override void RefreshLanguage()
        {
            LanguageText.text = UserService.GetUIText("LanguageText");
            base.RefreshLanguage();
        }

        #region UI Interaction

        /// <summary>
        /// The music changes at once, even while the pause has lowered it.
        /// </summary>
        public void OnMusicToggleChanged(bool isOn)
        {
            SoundManager.MusicVolume = isOn ? 1f : 0f;
            PlayerPrefs.SetFloat("music_volume", SoundManager.MusicVolume);
            PlayerPrefs.Save();
        }

        public void OnSoundToggleChanged(bool isOn)
        {
            PlayerPrefs.SetFloat("sound_volume", isOn ? 1f : 0f);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Each language button passes its code ("EN", "FR", ...). Every view that shows texts
        /// writes them again in the new language.
        /// </summary>
        public void OnLanguageButtonClick(string language)
        {
            SoundManager.PlayButtonGeneral();
            UserService.SetLanguage(language);
            ViewManager.RefreshLanguage();
        }

        #endregion
    }
}
