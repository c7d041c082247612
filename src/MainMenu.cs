using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The hangar's controller on the main camera of scenes 1 (the learning hangar) and 2 (the
/// hangar): its sound, the sell dialog and the learning hints.
/// </summary>
public class MainMenu : MonoBehaviour
{
	[HideInInspector]
	public int scene;
	public AudioClip check;
	[HideInInspector]
	public GameObject itemsForSell;
	// 1-based position of itemsForSell in its list, for the sell dialog.
	[HideInInspector]
	public int numberForSell;
	public GameObject sellDialog;
	public GameObject weapon_learn;
	public GameObject arrow_learn;
	public GameObject back_learn;
	public GameObject arrow_learn_2;
	private AudioSource audSource;

	private void Awake()
	{
		scene = SceneManager.GetActiveScene().buildIndex;
		audSource = GetComponent<AudioSource>();
	}

	public void InstSound(AudioClip sound)
	{
		audSource.clip = sound;
		if (PlayerPrefs.GetString("Sound") == "yes")
		{
			audSource.volume = 1f;
		}
		else
		{
			audSource.volume = 0f;
		}
		audSource.Play();
	}

	public void OldItemsOpen(int number)
	{
		numberForSell = number;
		sellDialog.SetActive(true);
	}
}
