/*
 * Holds sound-effect settings and plays them through a pool of reusable AudioSources, alongside
 * one looping background source. Awake keeps the first AudioContainer as the static instance and
 * destroys any later ones. The surviving instance creates five pooled sources and starts the
 * background clip. PlaySound picks the next clip of a type in round-robin order, limits how often
 * each type can play, and reuses an idle source before creating a new one. volumeSettings scales
 * every playing source and the background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

[System.Serializable]
public class MyAudioClip {
	[SerializeField]
	public AudioClip audioClip;
	[SerializeField, Range(0.0f, 5.0f)]
	public float playDelay;
	[SerializeField, Range(0f, 1f)]
	public float volume;
	[SerializeField, Range(-3f, 3f)]
	public float pitch;

	/// <summary>
	/// Volume and pitch default to 1 so a new entry plays unchanged.
	/// </summary>
	public MyAudioClip() {
		volume = 1.0f;
		pitch = 1.0f;
	}
}

[System.Serializable]
public class MyAudioList {
	[SerializeField]
	public List<MyAudioClip> list = new List<MyAudioClip>();
	[SerializeField, Range(0.0f, 2f)]
	public float delayTime;
	private int lastPlayIndex;

	public MyAudioList() {
		list = new List<MyAudioClip>();
	}

	public void ResetIndex(){
		lastPlayIndex = 0;
	}

	/// <summary>
	/// Returns the current index and advances it, wrapping at Count. For a list of three clips,
	/// calls return 0, 1, 2, 0. NextClip therefore needs a non-empty list.
	/// </summary>
	private int GetClipIndex() {
		int i = lastPlayIndex;
		lastPlayIndex++;
		lastPlayIndex = lastPlayIndex >= list.Count ? 0 : lastPlayIndex;
		return i;
	}

	public MyAudioClip NextClip() {
		return list[GetClipIndex()];
	}
}

public class AudioContainer : MonoBehaviour {

	private static AudioContainer _Instance;
	[SerializeField]
	public MyAudioList[] soundTypeByName;
	[SerializeField]
	public string[] SoundTypesNames = System.Enum.GetNames(typeof(SoundType));
	[SerializeField]
	private AudioClip backgroundClip_0;
	[SerializeField]
	private AudioClip backgroundClip_1;
	[SerializeField]
	private AudioClip backgroundClip_2;
	[SerializeField]
	private AudioClip backgroundClip_3;
	[SerializeField, Range(0f, 1f)]
	public float backgroundVolume = 0.02f;
	private AudioSource backgoundAudioSource;

	public GameObject AudioSource;
	public List<AudioSource> sounds = new List<AudioSource>();

	/// <summary>
	/// Holds, per sound type, the earliest Time.time at which the type may play again. The zeros
	/// mean every type may play immediately at first.
	/// </summary>
	private float[] soundsStartTime = new float[System.Enum.GetNames(typeof(SoundType)).Length];
	private float _volumeSettings = 1.0f;

	public static AudioContainer Instance{ get{ return _Instance; } }
	public float volumeSettings{
		get {
			return _volumeSettings;
		}
		// Rescales sources that are already playing. It divides by the old setting before
		// _volumeSettings is overwritten, so the order matters. Example: a clip at volume 0.8
		// under setting 0.5 plays at 0.4; setting 1.0 turns it into 0.4 / 0.5 × 1.0 = 0.8.
		set {

			for(int i = 0; i < sounds.Count; i++){
				AudioSource audioSource = sounds[i];

				if(audioSource.isPlaying){
					float volume = 0.0f;
					if(_volumeSettings != 0.0f){
						float currentVolumeFactor = audioSource.volume / _volumeSettings;
						volume = currentVolumeFactor * value;
					} else {
						string soundName = audioSource.clip.name;
						MyAudioClip audioClip = soundTypeByName.SelectMany(q => q.list).First(a => a.audioClip.name == soundName);
						volume = audioClip.volume * value;
					}
					audioSource.volume = volume;
				}
			}

      _volumeSettings = value;
			backgoundAudioSource.volume = backgroundVolume * volumeSettings;
		}
	}

	public void ResetIndex(SoundType type){
		soundTypeByName[(int)type].ResetIndex();
	}

	/// <summary>
	/// Returns null when no instance exists yet, so callers must handle a missing source.
	/// </summary>
	public static AudioSource PlaySound(SoundType type){
		if(Instance) {
			return Instance.PrivatePlaySound(type);
		}
		return null;
	}

	public AudioSource PrivatePlaySound(SoundType type) {
		int type_i = (int)type;
		float startTime = type_i < soundsStartTime.Length ? soundsStartTime[type_i] : 0.0f;
		// Throttles each type. With delayTime 0.5, a play at t=10 makes requests before t=10.5
		// return null.
		if(startTime <= Time.time){
			MyAudioList audioList = soundTypeByName[type_i];
			soundsStartTime[type_i] = Time.time + audioList.delayTime;
			MyAudioClip audioClip = audioList.NextClip();
			return PlayClip(audioClip.audioClip, audioClip.volume, audioClip.playDelay, audioClip.pitch);
		}
		return null;
	}

	private AudioSource CreateAudioSource() {
		GameObject go = Instantiate(AudioSource);
		go.transform.parent = this.transform;
		go.name = "Audio Source #" + sounds.Count;
		AudioSource audioSource = go.GetComponent<AudioSource>();
		sounds.Add(audioSource);
		return audioSource;
	}

	public void StopAll() {
    for(int i = 0; i < sounds.Count; i++){
      sounds[i].Stop();
    }
		backgoundAudioSource.Stop();
  }
  public void PauseAll() {
    for(int i = 0; i < sounds.Count; i++){
      sounds[i].Pause();
    }
		backgoundAudioSource.Pause();
  }

  public void ResumeAll() {
    for(int i = 0; i < sounds.Count; i++){
      AudioSource audioSource = sounds[i];
      // Restarts only sources paused partway through. Sources at time 0 or at the clip's end are
      // treated as idle.
      if(!Mathf.Approximately(audioSource.time, 0.0f) && !Mathf.Approximately(audioSource.clip.length, audioSource.time)){
        audioSource.Play();
      }
    }
    backgoundAudioSource.Play();
  }

	public void StopBackgroundSound() {
		backgoundAudioSource.Stop();
	}

	private AudioSource PlayClip(AudioClip clip, float volume, float playDelay, float pitch) {

		// The first source that isn't playing is reused; a new source is created only when all are
		// busy.
		int index = -1;
		for(int i = 0; i < sounds.Count; i++) {
			if (!sounds[i].isPlaying) {
				index = i;
				break;
			}
		}

		AudioSource audioSource = (index > -1) ? sounds[index] : CreateAudioSource();
		audioSource.loop = false;
		audioSource.time = 0;
		audioSource.pitch = pitch;
		audioSource.clip = clip;
		audioSource.volume = volume * volumeSettings;
		audioSource.Play();
		// AudioSource.time is the playback position. Setting it after Play starts the clip
		// playDelay seconds in, rather than waiting.
		audioSource.time = playDelay;
		return audioSource;
	}

	private void Awake() {
		if(Instance != null && Instance != this) {
			Destroy(this.gameObject);
		} else {
      // Pre-creates five pooled sources. The background source is created separately and kept out
      // of sounds, so PlayClip never takes it over.
      for(int i = 0; i < 5; i++){
        CreateAudioSource();
      }
			_Instance = this;
			InitBackgroundMusic();
		}
	}


	private void InitBackgroundMusic(){

		AudioClip[] audioBackgrounds = new AudioClip[4] {
			backgroundClip_0, backgroundClip_1, backgroundClip_2, backgroundClip_3
		};

		GameObject go = Instantiate(AudioSource);
		// Biome values above 2 fall back to 0. Example: biome 1 plays clip 2, and biome 4 plays
		// clip 1.
		int biomeClip = MenuManager.currentBiome > 2 ? 0 : MenuManager.currentBiome;

		backgoundAudioSource = go.GetComponent<AudioSource>();
		backgoundAudioSource.gameObject.name = "Background AudioSource";
		backgoundAudioSource.transform.parent = this.transform;
		backgoundAudioSource.volume = backgroundVolume;
		// Scene build index 0 always uses clip 0; other scenes use the biome clip shifted by one.
		if(SceneManager.GetActiveScene().buildIndex == 0){
			backgoundAudioSource.clip = audioBackgrounds[0];
		}else{
			backgoundAudioSource.clip = audioBackgrounds[biomeClip + 1];
		}
		// Unity treats lower priority numbers as more important, and 100 ranks above the default
		// of 128.
		backgoundAudioSource.priority = 100;
		backgoundAudioSource.loop = true;
		backgoundAudioSource.Play();
	}
}
