/*
 * Plays music and sound effects through seven audio sources on one instance, reached through
 * static methods: source 0 loops music, and sources 1 to 6 take effects. Start creates the sources
 * and loads the saved volumes. The static properties Music1 and Sound1 store a volume and push it
 * to the sources at once. SetSound(int) picks a clip from arClips by index, and
 * SetSound(AudioClip) starts it, running Start itself if it has not run yet.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
    [System.NonSerialized]
    private AudioSource[] _sources;
	public static float Music;

	public static float Sound;

	// Properties
	public static float Sound1
	{
		get { return Sound; }
		set 
		{
			Sound = value;
            // SetVolume reads the instance and its sources without checks, so this setter works
            // only after Start has created them.
            SetVolume(false);
		}
	}
	public static float Music1
	{
		get { return Music; }
		set 
		{
			Music = value;
            SetVolume(true);
		}
	}
	//------------


	public AudioClip[] arClips;
    private static SoundManager myThis;
    private bool InitComplete;

	void Awake()
	{
		myThis=this;
	}
	void Start()
	{
        if (!InitComplete)
        {
            GameObject Go = gameObject;
            _sources = new AudioSource[7]
                        {
                            Go.AddComponent<AudioSource>(),
                            Go.AddComponent<AudioSource>(),
                            Go.AddComponent<AudioSource>(),
                            Go.AddComponent<AudioSource>(),
                            Go.AddComponent<AudioSource>(),
                            Go.AddComponent<AudioSource>(),
                            Go.AddComponent<AudioSource>()
                        };
            // Volumes are loaded only after the sources exist, because the setters apply them to
            // the sources straight away.
            myThis._sources[0].loop = true;
            Music1 = BrameroSaveLoad.GetMusic();
            Sound1 = BrameroSaveLoad.GetSound();
            // The flag stops a second run, triggered from SetSound, from adding seven more
            // sources.
            InitComplete = true;
        }
	}
    
    public static void SetVolume(bool _isMusic)
    {
        if (_isMusic)
        {
            myThis._sources[0].volume = Music;
        }
        else
        {
            // The effects volume goes to every source except the music one.
            for (int i = 1; i < myThis._sources.Length; i++)
            {
                myThis._sources[i].volume = Sound;
            }
        }
    }

    //SetSounds
    /// <summary>
    /// Останавливает все воспроизводимые звуки
    /// </summary>
    public static void StopSound()
    {
        if (SoundManager.myThis != null)
        {
            if (myThis._sources != null)
            {
                for (int i = 0; i < myThis._sources.Length; i++)
                {
                    if (myThis._sources[i].isPlaying)
                        myThis._sources[i].Stop();
                }
            }
        }
        // Forgetting the last track lets the next music request play even the same index again.
        LastMusicIndex = -1;
    }
    private static int LastMusicIndex = -1;
    public static void SetSound(int _index,bool _isMusic = false)
    {
        if(myThis!=null)
        {
            // Effects always play, but a music index equal to the last one set is not restarted.
            if(!_isMusic)
                SetSound(myThis.arClips[_index], _isMusic);
            else 
                if(LastMusicIndex!=_index)
                {
                    LastMusicIndex=_index;
                    SetSound(myThis.arClips[_index], _isMusic);
                }
        }
    }
    //Играет музыку и звуки
    public static void SetSound(AudioClip _CurClip, bool _isMusic)
    {
        if (!myThis.InitComplete)
            myThis.Start();
            AudioSource Source = null;
            if (_isMusic)
                Source = myThis._sources[0];
            else
                Source = myThis.GetFreeSource();
            if (Source != null)//если все источники заняты, то ничего не проигрывается.
            {
                Source.clip = _CurClip;
                Source.Play();
            }
    }

    //Возвращает свободный источник звука
    public AudioSource GetFreeSource()
    {
        AudioSource FreeSource = null;
        // Starts at 1 so effects never take the music source; returns the first idle source, or
        // null when all are busy.
        for (int i = 1; i < _sources.Length; i++)
        {
            if (!_sources[i].isPlaying)
            {
                FreeSource = _sources[i];
                break;
            }
        }
        return FreeSource;
    }
}
