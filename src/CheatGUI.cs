/*
 * Destroys its own GameObject as soon as the component wakes.
 */
using UnityEngine;

public class CheatGUI : MonoBehaviour {
		
		private void Awake ()
		{
			Destroy (gameObject);
		}
	}
