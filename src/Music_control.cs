/*
 * A single shared audio controller with one looping music source and one effects source, which
 * loads clips by name from the Resources "Music/" folder. GetInstance returns the scene's existing
 * instance or creates an object holding a new one. Menu and game music are each loaded once and
 * are not restarted if already playing, while effects are reloaded on every call.
 */
using UnityEngine;
using System;

public class Music_control : MonoBehaviour {
	
	private static Music_control _instance;

	/// <summary>
	///音乐文件夹路径字符
	/// </summary>
	private static string Path="Music/";
	/// <summary>
	///音乐
	/// </summary>
	public AudioSource Music;	
	/// <summary>
	/// 音效
	/// </summary>
	public AudioSource Sound;
	/// <summary>
	///点击音效
	/// </summary>
	private AudioClip _click;
	/// <summary>
	/// 游戏内的音乐
	/// </summary>
	private AudioClip _gameMusic;
	/// <summary>
	///菜单音乐
	/// </summary>
	private AudioClip _menuMusic;
	/// <summary>
	/// 吃，躲避，格子到位音效
	/// </summary>
	private AudioClip _commentClip;
	/// <summary>
	/// music相关源
	/// </summary>
	public static Music_control GetInstance {
		get{
			if(_instance==null)
			{
				_instance=FindObjectOfType(typeof(Music_control)) as Music_control?? new GameObject("BackgroundMusicController").AddComponent<Music_control>();
			}
			return _instance;
		}
	}
	public void Awake(){
	}
	/// <summary>
	/// 菜单背景播放
	/// </summary>
	public void bgm_begin() {
		if(_menuMusic==null) {
			_menuMusic=Resources.Load(Path+"menu_music") as AudioClip;
			Debug.Log(_menuMusic);
		}
		if(Music.isPlaying)
		{
			// A clip that is already playing is left alone, and any other clip is stopped and
			// replaced.
			if(Music.clip==_menuMusic) {
				return;
			}
			else {
				Music.Stop();
			}
		}
		// Resets the volume to 1, so this undoes a mute from Quite.
		Music.volume=1;
		Music.loop=true;
		Music.clip=_menuMusic;
		Music.Play();
		Debug.Log("play!!");
		
	}
	/// <summary>
	/// 游戏背景播放
	/// </summary>
	public void game_begin() {
		if(_gameMusic==null) {
			_gameMusic=Resources.Load(Path+"game_music") as AudioClip;
			Debug.Log(_gameMusic);
		}
		if(Music.isPlaying)
		{
			if(Music.clip==_gameMusic) {
				return;
			}
			else {
				Music.Stop();
			}
		}
		Music.loop=true;
		Music.volume=1;
		Music.clip=_gameMusic;
		Music.Play();	
	}
	/// <summary>
	/// 播放指定音效
	/// </summary>
	/// <param name="musciName">指定音效名.</param>
	public void SoundPlay( string musciName)
	{
		_commentClip=Resources.Load(Path+musciName) as AudioClip;
		// Only one effect plays at a time, so a new one cuts off the previous one.
		if(Sound.isPlaying)
		{
			Sound.Stop();
		}
		Sound.clip=_commentClip;
		Sound.Play();
	}

	/// <summary>
	/// 音乐静音
	/// </summary>
	public void Quite()
	{
		// Any nonzero volume becomes 0 and 0 becomes 1, so a volume of 0.5 mutes rather than
		// restores.
		Music.volume=Math.Abs(Music.volume)>0?0:1;
		Sound.volume=Math.Abs(Sound.volume)>0?0:1;
	}
	
	/// <summary>
	/// 暂停背景音乐
	/// </summary>
	public void Pause()
	{
		if(Music.isPlaying){
			Music.Pause();
		}else{
			Music.Play();
		}
	}
}
