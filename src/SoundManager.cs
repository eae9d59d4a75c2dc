/*
 * Plays background music on one looping AudioSource and sound effects on a growing pool of
 * AudioSources, all on an "AudioRoot_" object created in the constructor. Switches and volumes are
 * read from PlayerPrefs at construction. Switches are written back when toggled, but volumes are
 * saved only by SaveVolume. Effects reuse any idle pooled source, while "single" effects keep one
 * source per name so the same sound does not overlap. The current music name is remembered even
 * while music is off, so turning music on starts that track.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 声音管理类
/// </summary>
public class SoundManager : ISingleton<SoundManager>
{
		const string AUDIO_PATH = "Audio/";
		GameObject AudioRoot_;
		AudioSource BackgroundAudio_;
		List<AudioSource> AudioList_ = new List<AudioSource>();
		Dictionary<string, AudioSource> AudioSaveList_ = new Dictionary<string, AudioSource>();
		int VolumeCount;
		public bool IsOpenBackground_ = true;
		public bool IsOpenEffect_ = true;

		public SoundManager()
		{
			AudioRoot_ = new GameObject("AudioRoot_");
			// Needs a main camera at construction; without one, Camera.main is null and this line
			// throws.
			AudioRoot_.transform.position = Camera.main.transform.position;
			BackgroundAudio_ = AudioRoot_.AddComponent<AudioSource>();
			BackgroundAudio_.loop = true;
			BackgroundAudio_.playOnAwake = false;

			// Always 0 here, since the pool is still empty.
			VolumeCount = AudioList_.Count;
			// A default of 1 turns music and effects on for a first run.
			IsOpenBackground_ = PlayerPrefs.GetInt("Music", 1) == 1;
			IsOpenEffect_ = PlayerPrefs.GetInt("Effie", 1) == 1;

			_fMusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1);
			_fEffectVolume = PlayerPrefs.GetFloat("EffectVolume", 1);
		}

		public void Initdata()
		{
			// 保证机器在没有初始化之前开机两次声音的问题
			IsOpenBackground_ = true;
			IsOpenEffect_ = true;
		}

		/// <summary>
		/// 播放音效
		/// </summary>
		public void PlayAudio(string name, bool isSingle = false, bool isReadText = true)
		{
			// Returns before loading anything, so disabled effects load no clip.
			if (!IsOpenEffect_) return;

			AudioClip clip;
			// isReadText chooses the asset bundle; otherwise the clip comes from the Resources
			// "Sound/" folder.
			if(isReadText)
			{
                clip = ISingleton<GameResourceManager>.Instance().GetAudioAssetBundleObj(name) as AudioClip;
			}
			else
			{
			    clip = Resources.Load("Sound/" + name) as AudioClip;
			}
			if (clip == null) return;

			AudioSource audio = null;
			// For single effects, a named source that is still playing yields null, and the sound
			// is skipped.
			if (!isSingle) audio = GetAudioSource();
			else audio = GetAudioSource(name);

			if (audio == null) return;
			
			audio.volume = _fEffectVolume;
			audio.PlayOneShot(clip);
		}

        // 专门播放场景，转场的背景音乐，记录当前播放的背景音乐
        private string strCurrPlayBackGroundAudio_ = string.Empty;

		/// <summary>
		/// 播放背景音效
		/// </summary>
		public void PlayBackgroundAudio(string name, bool isReadTxt = true)
		{
            // The same track already playing is not restarted; the name is recorded before the
            // on/off check so SetBackgroundOnOrOff can start it later.
            if (BackgroundAudio_.isPlaying && name == strCurrPlayBackGroundAudio_)
			{
				return;
			}

            strCurrPlayBackGroundAudio_ = name;

            if (!IsOpenBackground_)
			{
				return;
			}

			if (BackgroundAudio_.isPlaying)
			{
				// Stops first; if the new clip fails to load, music stays silent.
				BackgroundAudio_.Stop();
			}

			AudioClip clip;
			if(!isReadTxt)
			{
			    clip = Resources.Load("Sound/" + name) as AudioClip;
			}
			else
			{
                clip = ISingleton<GameResourceManager>.Instance().GetAudioAssetBundleObj(name) as AudioClip;
			}
			if (clip == null) return;

			BackgroundAudio_.clip = clip;
			BackgroundAudio_.playOnAwake = false;
			BackgroundAudio_.loop = true;
			BackgroundAudio_.volume = _fMusicVolume;
			BackgroundAudio_.Play();
		}
		/// <summary>
		/// 打开或关闭背景音乐
		/// </summary>
		/// <param name="isopen"></param>
		public void SetBackgroundOnOrOff(bool isopen)
		{
			if (IsOpenBackground_ == isopen) return;
			IsOpenBackground_ = isopen;
			if (IsOpenBackground_)
			{
				//打开声音
				PlayBackgroundAudio(strCurrPlayBackGroundAudio_);
				PlayerPrefs.SetInt("Music", 1);
			}
			else
			{
				PlayerPrefs.SetInt("Music", 0);
				BackgroundAudio_.Stop();
			}
		}

		/// <summary>
		/// 暂停或播放背景音乐
		/// </summary>
		public void SetBackgroundPause()
		{
			// While music is switched off, this neither pauses nor resumes.
			if (!IsOpenBackground_) return;
			if (BackgroundAudio_.isPlaying)
			{
				BackgroundAudio_.Pause();
			}
			else
			{
				BackgroundAudio_.Play();
			}
		}

		/// <summary>
		/// 打开背景音乐
		/// </summary>
		public void SetBackgroundOpen()
		{
			if (!IsOpenBackground_) return;
			BackgroundAudio_.Play();
		}
		/// <summary>
		/// 打开或关闭音效
		/// </summary>
		/// <param name="isopen"></param>
		public void SetEffieOnOrOff(bool isopen)
		{
			if (IsOpenEffect_ == isopen) return;
			IsOpenEffect_ = isopen;
			if (IsOpenEffect_)
			{
				//打开声音
				PlayerPrefs.SetInt("Effie", 1);
			}
			else
			{
				PlayerPrefs.SetInt("Effie", 0);
			}
			Logger.i(PlayerPrefs.GetInt("Effie"));
			// Toggling either way stops every pooled effect source.
			foreach (AudioSource audio in AudioList_)
			{
				audio.Stop();
			}
		}

		private float _fMusicVolume = 1f;		// 背景音乐音量
		private float _fEffectVolume = 1f;		// 音效音量

		/// <summary>
		/// 设置音乐的声音大小
		/// </summary>
		/// <param name="volume"></param>
		public void SetMusicVolume(float volume)
		{
			// Applies to the music at once; the value is persisted only by SaveVolume.
			if(_fMusicVolume != volume)
			{
				_fMusicVolume = volume;
				BackgroundAudio_.volume = _fMusicVolume;
			}
		}

		/// <summary>
		/// 设置音效的声音大小
		/// </summary>
		/// <param name="volume"></param>
		public void SetEffectVolume(float volume)
		{
			if(_fEffectVolume != volume)
			{
				_fEffectVolume = volume;
				// Updates pooled sources; PlayAudio also sets the volume on each play.
				foreach(AudioSource itemSource in AudioList_)
				{
					itemSource.volume = _fEffectVolume;
				}
			}
		}

		/// <summary>
		/// 获取音乐的大小
		/// </summary>
		/// <returns>The music volume.</returns>
		public float GetMusicVolume()
		{
			return _fMusicVolume;
		}

		/// <summary>
		/// 获取音效的大小
		/// </summary>
		/// <returns>The effect volume.</returns>
		public float GetEffectVolume()
		{
			return _fEffectVolume;
		}

		/// <summary>
		/// 保存音量
		/// </summary>
		public void SaveVolume()
		{
			PlayerPrefs.SetFloat("MusicVolume", _fMusicVolume);
			PlayerPrefs.SetFloat("EffectVolume", _fEffectVolume);
		}

		/// <summary>
		/// 清理组件
		/// </summary>
		public void ClearAudioSource()
		{
			foreach (AudioSource audio in AudioList_)
			{
				// Destroys the components themselves; the name map holds the same sources, so it
				// is cleared too.
				GameObject.Destroy(audio);
			}
			AudioList_.Clear();
			AudioSaveList_.Clear();
			VolumeCount = 0;
		}

		public AudioSource GetAudioSource()
		{
			AudioSource audio = null;
			// Reuses the first idle source; otherwise a new component is added, so the pool grows
			// to the largest number of effects playing at once.
			for (int i = 0; i < AudioList_.Count; ++i)
			{
				if (!AudioList_[i].isPlaying)
				{
					audio = AudioList_[i];
					break;
				}
			}

			if (audio == null)
			{
				audio = AudioRoot_.AddComponent<AudioSource>();
				AudioList_.Add(audio);
			}
            
			return audio;
		}
		public AudioSource GetAudioSource(string name)
		{
			AudioSource audio = null;
			if (AudioSaveList_.ContainsKey(name))
			{
				if (AudioSaveList_[name].isPlaying) return null;
				else return AudioSaveList_[name];
			}
			// Above 20 names, idle entries leave the map, but their sources stay in AudioList_ for
			// reuse.
			if (AudioSaveList_.Count > 20)
            {
				List<string> removeKeys = new List<string>();
				foreach (KeyValuePair<string, AudioSource> source in AudioSaveList_)
				{
					if(!source.Value.isPlaying)
					{
						removeKeys.Add(source.Key);
					}
				}
				foreach (string key in removeKeys)
				{
					AudioSaveList_.Remove(key);
				}
            }

			for (int i = 0; i < AudioList_.Count; ++i)
			{
				if (!AudioList_[i].isPlaying)
				{
					audio = AudioList_[i];
					break;
				}
			}
			if (audio == null)
			{
				audio = AudioRoot_.AddComponent<AudioSource>();
				AudioList_.Add(audio);
			}
			// The chosen source also stays in AudioList_, so unnamed effects can use it while it
			// is idle.
			AudioSaveList_.Add(name, audio);
			return audio;
		}
}
