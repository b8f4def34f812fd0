/*
 * Plays looping background music and one-off clips through two AudioSources, Music and Sound,
 * loading the clips from Resources under "Music/". GetInstance returns the controller found in the
 * scene, or creates one on a new GameObject. Music and Sound are public fields and must be
 * assigned before any play, mute or pause call.
 */
using UnityEngine;
using System;
public class MusicControl : MonoBehaviour
{
    private static MusicControl _instance;
    private static string Path = "Music/";
    public static MusicControl GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (FindObjectOfType(typeof(MusicControl)) as MusicControl) ??
                            new GameObject("BackgroundMusicController").AddComponent<MusicControl>();

            }
            return _instance;
        }
    }

    public AudioSource Music;
    public AudioSource Sound;

    private AudioClip _gameMusic;
    private AudioClip _menuMusic;
    private AudioClip _soundClip;
    private AudioClip _musicClip;



    public void bgm_begin()
    {
        if (_menuMusic == null)
        {
            _menuMusic = (AudioClip)Resources.Load(Path + "menu_music");
        }
        // If the requested clip is already playing, return so the track does not restart; a
        // different clip is stopped and replaced.
        if (Music.isPlaying)
        {
            if (Music.clip == _menuMusic)
                return;
            else
                Music.Stop();
        }

        //将声音剪辑对象设置给Music
        Music.loop = true;
        Music.clip = _menuMusic;
        Music.Play();

    }


    public void game_begin()
    {
        if (_gameMusic == null)
        {
            _gameMusic = (AudioClip)Resources.Load(Path + "game_music");
        }
        if (Music.isPlaying)
        {
            if (Music.clip == _gameMusic)
                return;
            else
                Music.Stop();
        }

        //将声音剪辑对象设置给Music
        Music.loop = true;
        Music.clip = _gameMusic;
        Music.Play();

    }


    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="musciName">声音文件名</param>
    public void MusciPlay(string musciName)
    {
        // Unlike the menu and game clips, this clip is loaded anew on every call rather than
        // cached.
        _musicClip = (AudioClip)Resources.Load(Path + musciName);
        if (Sound.isPlaying)
        {
            Sound.Stop();
        }

        Sound.clip = _musicClip;
        Sound.Play();
    }


    /// <summary>
    /// 播放音效。
    /// </summary>
    /// <param name="musciName"></param>
    public void SoundPlay(string musciName)
    {
        _soundClip = (AudioClip)Resources.Load(Path + musciName);
        if (Sound.isPlaying)
        {
            Sound.Stop();
        }
        Sound.clip = _soundClip;
        Sound.Play();
    }

    public void Quite()
    {
        // Toggles each source between silent and full volume: any nonzero volume, such as 0.5,
        // becomes 0, and 0 becomes 1.
        Music.volume = 
            Math.Abs(Music.volume) > 0 ? 0 : 1;
        Sound.volume = 
            Math.Abs(Sound.volume) > 0 ? 0:1;
    }

    public void Pause()
    {
        // isPlaying is false both when paused and when stopped, so either state leads to Play.
        if (Music.isPlaying) { 
            Music.Pause();
        }
        else {
            Music.Play();
        }
    }
}
