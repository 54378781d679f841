/*
 * When the screen is enabled, it stops the gun's turning and switches each button's interactable
 * flag off and back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmartBulletScreen : MonoBehaviour
{
	[SerializeField] private GunHanddle gunHandle;
	[SerializeField] private Button[] buttons;

	private void OnEnable()
	{
		gunHandle.StopTurning();
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].interactable = false;
			buttons[i].interactable = true;
		}
	}
}
