using UnityEngine;

/// <summary>
/// Plays the game's sounds through the scene's one AudioSource; characters reach it through the
/// static methods.
/// </summary>
public class SoundPlayerScript : MonoBehaviour {

	private static SoundPlayerScript instance;

	[SerializeField]
	private AudioSource audioSource;

	[SerializeField]
	private AudioClip moveSound;

	[SerializeField]
	private AudioClip attackSound;

	[SerializeField]
	private AudioClip valChangeSound;

	void Awake ()
	{
		instance = this;
	}

	public static void PlayMoveSound()
	{
		instance.audioSource.PlayOneShot(instance.moveSound);
	}

	public static void PlayAttackSound()
	{
		instance.audioSource.PlayOneShot(instance.attackSound);
	}

	public static void PlayValChangeSound()
	{
		instance.audioSource.PlayOneShot(instance.valChangeSound);
	}
}
