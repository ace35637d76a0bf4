/*
 * Scene singleton holding sound effect clips and music track names assigned in the Inspector.
 * Other code reads them, as MonsterHealth does when it plays sfx_trample through SoundManager.
 */
using UnityEngine;
using BaseFramework;

namespace GameFramework
{
    public class SoundGame : Singleton<SoundGame>
    {
        public AudioClip sfx_win;
        public AudioClip sfx_winStar;
        public AudioClip sfx_lose;
        public AudioClip sfx_taptostart;
        public AudioClip sfx_buttonnormal;
        public AudioClip sfx_buttonrun;
        public AudioClip sfx_go;
        public AudioClip sfx_coinget;
        public AudioClip sfx_jump;
        public AudioClip sfx_trample;
        public AudioClip sfx_roll;
        public AudioClip sfx_climb;
        public AudioClip sfx_die;
        public AudioClip sfx_eagleshow;
        public AudioClip sfx_touchcoin;
        public AudioClip sfx_boxcrash;
        public AudioClip sfx_touchtop;
        public AudioClip sfx_unlocklevel;
        public AudioClip sfx_questionstone;
        public AudioClip sfx_countdown;
        public AudioClip sfx_openbox;

        public AudioClip sfx_goodjob;
        public AudioClip sfx_right_01;
        public AudioClip sfx_right_02;
        public AudioClip sfx_right_03;

        public AudioClip sfx_turorialdone;

        public AudioClip sfx_mushrom;
        public AudioClip sfx_bigjump;
        public AudioClip sfx_gem;
        public AudioClip sfx_heart;
        public AudioClip sfx_checkPoint;
        public AudioClip sfx_boundxbgm;
        public AudioClip sfx_bowshoot;

        /// <summary>
        /// Music is referenced by name strings, not clips.
        /// </summary>
        public string music_menuName;
        public string music_boundxbgmName;

        public string music_gamebgm01Name;
        public string music_gamebgm02Name;
        public string music_gamebgm03Name;

        /// <summary>
        /// Does nothing, so the fields keep their Inspector values.
        /// </summary>
        protected override void Initialize()
        {
        }
    }

}
