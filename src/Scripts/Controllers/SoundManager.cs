/*
 * Plays the game's sound effects and its background loop from clips set on the component. Each
 * effect call adds a new AudioSource to this GameObject, plays the clip and schedules that
 * source's destruction after the clip's length, so overlapping effects each get their own source.
 * The background loop instead reuses one source, created on first use, and switching between day
 * and night replaces its clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip fireClip;
	public AudioClip taskClip;
	public AudioClip lowEnergyClip;
	public AudioClip gameOverClip;
	public AudioClip battleStartClip;
	public AudioClip levelUpClip;
	public AudioClip dayBackgroundClip;
	public AudioClip nightBackgroundClip;
	public AudioClip familyClip;
	public AudioClip bossClip;
	public AudioClip youWonClip;
	public AudioClip eatClip;
	
	AudioSource backgroundSource;
	
	#region Sounds
	public void PlayFireSound()
	{
		PlaySound(fireClip);
	}
	
	//
	// Plays the given task clip, or the common one
	//
	public void PlayTaskSound(AudioClip clip)
	{
		PlaySound(clip != null ? clip : taskClip);
	}
	
	public void PlayLowEnergySound()
	{
		PlaySound(lowEnergyClip);
	}
	
	public void PlayGameOverSound()
	{
		PlaySound(gameOverClip);
	}
	
	public void PlayBattleStartSound()
	{
		PlaySound(battleStartClip);
	}
	
	public void PlayLevelUpSound()
	{
		PlaySound(levelUpClip);
	}
	
	public void PlayFamilySound()
	{
		PlaySound(familyClip);
	}
	
	public void PlayBossSound()
	{
		PlaySound(bossClip);
	}
	
	public void PlayYouWonSound()
	{
		PlaySound(youWonClip);
	}
	
	public void PlayEatSound()
	{
		PlaySound(eatClip);
	}
	
	//
	// Loops the day or the night background sound
	//
	public void PlayBackgroundSound(bool isDay)
	{
		if(backgroundSource == null)
			backgroundSource	= gameObject.AddComponent<AudioSource>();
		
		// Calling again restarts the loop from the beginning, even when the clip is the same.
		backgroundSource.clip	= isDay ? dayBackgroundClip : nightBackgroundClip;
		backgroundSource.loop	= true;
		backgroundSource.Play();
	}
	#endregion
	
	void PlaySound(AudioClip clip)
	{
		AudioSource source		= gameObject.AddComponent<AudioSource>();
		source.clip				= clip;
		source.playOnAwake		= false;
		
		source.Play();
		// Only the AudioSource component is destroyed, after the clip's length in seconds; the
		// GameObject stays.
		Destroy(source, clip.length);
	}
}
