/*
 * Plays named clips on a pool of AudioSources on this object and fades them out. Each play path
 * ends in PlayClip, which reuses the first idle source or adds one, so the pool grows to the most
 * sounds heard at once. Stops and the Once checks match playing sources by clip name, and Update
 * drains the fades that the FadeStop calls record.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the inspector's clips by name, each sound on an AudioSource of its own (idle sources are
/// reused), and fades sounds out.
/// </summary>
public class SoundMgr : MonoBehaviour
{
	public AudioClip[]	clips;

	private List<AudioSource>	sources = new List<AudioSource>();
	// Fading sources with the volume they lose per second.
	private Dictionary<AudioSource, float> fades = new Dictionary<AudioSource, float>();

	private AudioClip FindClip( string name )
	{
		foreach ( AudioClip clip in clips )
		{
			if ( clip.name == name )
			{
				return clip;
			}
		}
		// The null makes PlayClip do nothing, so an unknown name only costs this warning.
		Debug.LogWarning( "SoundMgr: no clip named " + name );
		return null;
	}

	// The playing sources of the clip with this name.
	private List<AudioSource> Playing( string name )
	{
		return sources.FindAll( s => s.isPlaying && s.clip.name == name );
	}

	public void PlayClip( AudioClip clip, bool loop = false, float volume = 1, float pitch = 1 )
	{
		if ( clip == null )
		{
			return;
		}
		AudioSource source = sources.Find( s => !s.isPlaying );
		if ( source == null )
		{
			source = gameObject.AddComponent<AudioSource>();
			sources.Add( source );
		}
		// A reused source can still hold a fade left from a sound that ended or was stopped
		// mid-fade; without this the new sound would fade out too.
		fades.Remove( source );
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}

	public void PlayClipOnce( AudioClip clip, bool loop )
	{
		if ( Playing( clip.name ).Count == 0 )
		{
			PlayClip( clip, loop );
		}
	}

	public void PlaySound( string name, bool loop = false, float volume = 1, float pitch = 1 )
	{
		PlayClip( FindClip( name ), loop, volume, pitch );
	}

	public void PlaySoundOnce( string name, bool loop, float volume, float pitch = 1 )
	{
		if ( Playing( name ).Count == 0 )
		{
			PlaySound( name, loop, volume, pitch );
		}
	}

	public void PlayRandomSound( string[] names, bool loop, float volume, float pitch )
	{
		PlaySound( names[Random.Range( 0, names.Length )], loop, volume, pitch );
	}

	public void StopSound( string name )
	{
		foreach ( AudioSource source in Playing( name ) )
		{
			source.Stop();
		}
	}

	public void FadeStopSound( string name, float fadeTime )
	{
		foreach ( AudioSource source in Playing( name ) )
		{
			// A rate, not a time, so any start volume takes fadeTime to reach zero: 0.8 over 2
			// seconds loses 0.4 a second.
			fades[source] = source.volume / fadeTime;
		}
	}

	public void FadeStopAll( float fadeTime )
	{
		foreach ( AudioSource source in sources )
		{
			if ( source.isPlaying )
			{
				fades[source] = source.volume / fadeTime;
			}
		}
	}

	void Update()
	{
		// Finished fades are removed inside the loop, so the keys are copied first; removing while
		// enumerating the dictionary itself would throw.
		foreach ( AudioSource source in new List<AudioSource>( fades.Keys ) )
		{
			source.volume -= fades[source] * Time.deltaTime;
			if ( source.volume <= 0 )
			{
				source.Stop();
				fades.Remove( source );
			}
		}
	}
}
