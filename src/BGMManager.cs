/*
 * Keeps one AudioSource alive across scenes and switches it between intro, looping and result
 * clips. Each switch honours a saved music on/off flag and a saved volume. Awake keeps only the
 * first instance and restores the volume. Each Play method swaps the clip, sets looping and
 * volume, and starts playback. StopMusic and ContinueMusic stop and restart whichever clip is
 * loaded.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour 
{
	public static BGMManager instance;
	
	public AudioClip GameintroClip;
	public AudioClip ManiLoop;
	public AudioClip SethuLoop;
	public AudioClip HomeLoop;
	public AudioClip ResultClip;

	/// <summary>
	/// This is the last volume applied. It is copied onto the source whenever a clip starts, so a
	/// new clip keeps the chosen level.
	/// </summary>
	private float myVol=1;
	
	/// <summary>
	/// Kept across scene loads; the first instance becomes the shared one and a later one is destroyed.
	/// </summary>
	void Awake () 
	{
		if (instance == null) 
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(this);

		myVol=PlayerPrefs.GetFloat("PREFS_BGM_VOL", 1f);

		SetVolume(myVol);
	}
	
	public void PlayGameIntroOnce()
	{
		// A missing music flag counts as on. When the flag is 0, the call does nothing and any
		// current clip keeps playing.
		if(PlayerPrefs.GetInt(GameData.PREFS_MUSIC_STATE, 1)==1)
		{
			GetComponent<AudioSource>().clip=GameintroClip;
			
			GetComponent<AudioSource>().loop=false;
			
			GetComponent<AudioSource>().volume=myVol;
			
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void PlayHomeLoop()
	{
		if(PlayerPrefs.GetInt(GameData.PREFS_MUSIC_STATE, 1)==1)
		{
			GetComponent<AudioSource>().clip=HomeLoop;
			
			GetComponent<AudioSource>().loop=true;
			
			GetComponent<AudioSource>().volume=myVol;
			
			GetComponent<AudioSource>().Play();
		}
	}
	
	public void PlayManiLoop()
	{
		if(PlayerPrefs.GetInt(GameData.PREFS_MUSIC_STATE, 1)==1)
		{
			GetComponent<AudioSource>().clip=ManiLoop;

			GetComponent<AudioSource>().loop=true;

			GetComponent<AudioSource>().volume=myVol;

			GetComponent<AudioSource>().Play();
		}
	}
	
	public void PlaySethuLoop()
	{
		if(PlayerPrefs.GetInt(GameData.PREFS_MUSIC_STATE, 1)==1)
		{
			GetComponent<AudioSource>().clip=SethuLoop;
			
			GetComponent<AudioSource>().loop=true;
			
			GetComponent<AudioSource>().volume=myVol;
			
			GetComponent<AudioSource>().Play();
		}
	}

	public void PlayResultClip()
	{
		if(PlayerPrefs.GetInt(GameData.PREFS_MUSIC_STATE, 1)==1)
		{
			GetComponent<AudioSource>().clip=ResultClip;

			GetComponent<AudioSource>().loop=false;

			GetComponent<AudioSource>().volume=myVol;

			GetComponent<AudioSource>().Play();
		}
	}

	public void SetVolume(float vol)
	{
		GetComponent<AudioSource>().volume=vol;

		myVol=vol;
	}

	public void StopMusic()
	{
		GetComponent<AudioSource>().Stop();
	}

	/// <summary>
	/// Play starts the loaded clip from its beginning, not from where StopMusic halted it.
	/// </summary>
	public void ContinueMusic()
	{
		GetComponent<AudioSource>().Play();
	}
}
