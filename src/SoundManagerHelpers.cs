/*
 * Two small helpers. One exposes an AudioSource's volume as a read/write property; the other
 * records a tag, an interval in seconds and a last-played time set at construction.
 */
using System;
using UnityEngine;

public class AudioSourceTweenHelper
{
	public AudioSource _audioSource;

	public AudioSourceTweenHelper(AudioSource audioSource)
	{
		this._audioSource = audioSource;
	}

	public float volumeProp
	{
		set
		{
			this._audioSource.volume = value;
		}
		get
		{
			return this._audioSource.volume;
		}
	}
}

public class BlockingSoundForIntervalEntry
{
	public string entryTag;

	public float secondsInterval;

	public DateTime lastPlayed;

	public BlockingSoundForIntervalEntry(string tag, float interval)
	{
		this.entryTag = tag;
		this.secondsInterval = interval;
		this.lastPlayed = DateTime.Now;
	}
}
