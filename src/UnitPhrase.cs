/*
 * A data asset holding one phrase: its audio clip, its text and its playback volume.
 */
using UnityEngine;
 
public class UnitPhrase : ScriptableObject
{
	public AudioClip sound;
	public string text;
    public float volume;
}
