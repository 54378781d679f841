using UnityEngine;

public class MusicToggler : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		// Plays the "music" clip at volume 0.7.
		AudioManager.PlayMusic("music", 0.7f);
	}
}
