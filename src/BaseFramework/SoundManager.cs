/*
 * Plays the game's sound. PlayClipAtPoint plays an effect on a temporary object when effects are
 * on (PlayerPrefs "sfxSoundOn", 1 = on, the default). ChangeBgMusic loops the music of that name,
 * loaded from Resources/Sounds/ as SoundPlayerScript loads sounds, or stops it for null, while
 * music is on ("SoundOn", same values); ChangeGameBgMusic picks the in-level music that SoundGame
 * names; ReGetSound re-reads both switches, stopping the music or resuming the current one.
 */
using UnityEngine;
using GameFramework;

namespace BaseFramework
{
    public class SoundManager : Singleton<SoundManager>
    {
        private AudioSource musicSource;
        private string musicName;
        private bool musicOn;
        private bool sfxOn;

        protected override void Initialize()
        {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            ReadSwitches();
        }

        public AudioSource PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (!sfxOn || clip == null)
            {
                return null;
            }
            // Like AudioSource.PlayClipAtPoint, but the source is returned to the caller.
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = Mathf.Clamp(volume, 0f, 1f);
            source.Play();
            Destroy(go, clip.length);
            return source;
        }

        public void ChangeBgMusic(string name)
        {
            musicName = name;
            PlayMusic();
        }

        public void ChangeGameBgMusic()
        {
            SoundGame soundGame = SoundGame.GetInstance();
            string name = soundGame.music_gamebgm01Name;
            if (UiManager.model == 1)
            {
                // The bonus run has its own music.
                name = soundGame.music_boundxbgmName;
            }
            else if (GameController.Instance != null && GameController.Instance.lel != null)
            {
                // One track per level background: 1 forest, 2 desert, 3 castle.
                if (GameController.Instance.lel.backgroundPic == 2)
                {
                    name = soundGame.music_gamebgm02Name;
                }
                else if (GameController.Instance.lel.backgroundPic == 3)
                {
                    name = soundGame.music_gamebgm03Name;
                }
            }
            ChangeBgMusic(name);
        }

        public void ReGetSound()
        {
            ReadSwitches();
            PlayMusic();
        }

        private void ReadSwitches()
        {
            musicOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
            sfxOn = PlayerPrefs.GetInt("sfxSoundOn", 1) == 1;
        }

        private void PlayMusic()
        {
            if (!musicOn || string.IsNullOrEmpty(musicName))
            {
                musicSource.Stop();
                return;
            }
            AudioClip clip = Resources.Load("Sounds/" + musicName, typeof(AudioClip)) as AudioClip;
            if (clip == null)
            {
                Debug.Log("SoundManager: no music named " + musicName);
                musicSource.Stop();
                return;
            }
            // The same track keeps playing when it is asked for again.
            if (musicSource.clip == clip && musicSource.isPlaying)
            {
                return;
            }
            musicSource.clip = clip;
            musicSource.Play();
        }
    }
}
