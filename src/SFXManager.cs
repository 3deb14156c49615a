using UnityEngine;

public class SFXManager : MonoBehaviour 
{
	public static SFXManager instance;

	public AudioClip ButtonClip;
	public AudioClip CoinsClip;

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

		// Restores the saved volume, 1 when none is stored.
		myVol=PlayerPrefs.GetFloat(GameData.PREFS_SFX_VOL, 1f);

		SetVolume(myVol);
	}

	public void PlayButton()
	{
		// Sounds play only while the saved sound state is 1, which is the default.
		if(PlayerPrefs.GetInt(GameData.PREFS_SOUND_STATE, 1)==1)
		{
			GetComponent<AudioSource>().PlayOneShot(ButtonClip);
		}
	}

	public void PlayCoinsSound()
	{
		if(PlayerPrefs.GetInt(GameData.PREFS_SOUND_STATE, 1)==1)
		{
			GetComponent<AudioSource>().PlayOneShot(CoinsClip);
		}
	}

	public void SetVolume(float vol)
	{
		GetComponent<AudioSource>().volume=vol;

		myVol=vol;
	}
}
