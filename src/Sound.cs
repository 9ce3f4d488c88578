/*
 * Plays one randomly chosen clip from a set through an AudioSource on its own GameObject, and
 * raises Finished once it sees the source stop. CreateAndPlayOneShot uses Finished to destroy the
 * object.
 */
using UnityEngine;

public class Sound : MonoBehaviour 
{
	public event System.Action Started;
	public event System.Action Finished;

	public float Volume
	{
		get
		{
			return AudioSource.volume;
		}
		set
		{
			AudioSource.volume = value;
		}
	}

	public float Pitch
	{
		get
		{
			return AudioSource.pitch;
		}
		set
		{
			AudioSource.pitch = value;
		}
	}

	/// <summary>
	/// Created in Initialize, so Volume and Pitch only work on instances made through Create.
	/// </summary>
	private AudioSource AudioSource;
	private AudioClip[] AudioClips;
	private int AudioClipsCount;
	
	private bool HasBeenStarted = false;

	public static Sound Create(params AudioClip[] audioClips)
	{
		GameObject obj = new GameObject("Sound");
		Sound returnSound = obj.AddComponent<Sound>();
		returnSound.Initialize(audioClips);
		return returnSound;
	}

	public static void CreateAndPlayOneShot(params AudioClip[] audioClips)
	{
		CreateAndPlayOneShot(1f, 1f, audioClips);
	}

	public static void CreateAndPlayOneShot(float volume, float pitch, params AudioClip[] audioClips)
	{
		Sound sound = Create(audioClips);
		// Survives scene loads so a one-shot isn't cut off mid-play.
		GameObject.DontDestroyOnLoad(sound.gameObject);
		sound.Volume = volume;
		sound.Pitch = pitch;
		sound.Play();

		// The handler is kept in a variable so the lambda can unsubscribe itself before destroying
		// the object.
		System.Action finishedListener = null;
		sound.Finished += finishedListener = () => 
		{
			sound.Finished -= finishedListener;
			GameObject.Destroy(sound.gameObject);
		};
	}

	public void Play()
	{
		if (AudioClips == null) return;

		HasBeenStarted = true;
		AudioSource.clip = GetRandomAudioClip();
		AudioSource.Play();
		OnStarted();
	}

	private void Update()
	{
		// Polled each frame, so Finished fires on the first frame the source isn't playing,
		// whether it ended or was stopped or paused elsewhere.
		if (HasBeenStarted && !AudioSource.isPlaying)
		{
			HasBeenStarted = false;
			OnFinished();
		}
	}

	private void Initialize(params AudioClip[] audioClips)
	{
		AudioClips = audioClips;
		AudioClipsCount = AudioClips.Length;

		AudioSource = gameObject.AddComponent<AudioSource>();
		// A spatial blend of 0 plays the sound fully in 2D.
		AudioSource.spatialBlend = 0;
	}

	private AudioClip GetRandomAudioClip()
	{
		// The integer Random.Range excludes its upper bound, giving an index from 0 to
		// AudioClipsCount - 1.
		return AudioClips[Random.Range(0, AudioClipsCount)];
	}

	private void OnStarted()
	{
		if (Started != null)
		{
			Started();
		}
	}

	private void OnFinished()
	{
		if (Finished != null)
		{
			Finished();
		}
	}
}
