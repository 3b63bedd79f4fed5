/*
 * Plays a one-shot sound effect for a soundsGame value by finding the scene's SoundController and
 * taking its clip in enum order.
 */
using UnityEngine;

public enum soundsGame
{
	background,
	best,
	touch,
}

public class SoundController : MonoBehaviour {

	// One clip for each soundsGame, in its order
	public AudioClip[] Sounds;

	public static void PlaySound(soundsGame sound){
		SoundController soundController = FindObjectOfType(typeof(SoundController)) as SoundController;
		// For example, touch casts to 2 and plays Sounds[2] on that object's AudioSource.
		soundController.GetComponent<AudioSource>().PlayOneShot(soundController.Sounds[(int)sound]);
	}
}
