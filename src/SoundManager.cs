using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the clips of Resources/Sounds on one AudioSource kept across scenes.
/// </summary>
public class SoundManager : MonoSingletonBase<SoundManager>
{
	public static void PlaySoundFX(SoundFX fx, float delay = 0f)
	{
		PlaySoundFX(fx.ToString(), delay);
	}

	public static void PlaySoundFX(string name, float delay = 0f)
	{
		Instance.StartCoroutine(Instance.Play(Resources.Load<AudioClip>("Sounds/" + name), delay));
	}

	private IEnumerator Play(AudioClip clip, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
