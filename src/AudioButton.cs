/*
 * Switches music or sound effects on and off, picked by Type. The Icon sprite it has at start
 * counts as the on state and OffStateSprite as the off state. Start shows the stored setting, and
 * Toggle flips it in AudioSettings, updates the icon and saves through Persistent.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioButton : MonoBehaviour 
{
	public enum AudioGroup
	{
		Music,
		Sfx
	}

	public AudioGroup Type;
	
	
	public Image Icon;
	public Sprite OffStateSprite;
	Sprite onStateSprite;
	
	void Start()
	{
		this.onStateSprite = Icon.sprite;
		
		if (Type == AudioGroup.Music)
		{
			UpdateIcon(AudioSettings.MusicEnabled);
		}
		else 
		{
			UpdateIcon(AudioSettings.SfxEnabled);	
		}
	}
	
	void UpdateIcon(bool newState)
	{
		if (newState)
		{
			Icon.sprite = onStateSprite;	
		}
		else 
		{
			Icon.sprite = OffStateSprite;
		}		
	}
	
	public void Toggle()
	{
		bool state;
		
		if (Type == AudioGroup.Music)
		{
			state = AudioSettings.MusicEnabled = !AudioSettings.MusicEnabled;
		}
		else 
		{
			state = AudioSettings.SfxEnabled = !AudioSettings.SfxEnabled;
		}
		
		UpdateIcon(state);	
		
		Dependencies.Get<Persistent>().Save();
	}
}
