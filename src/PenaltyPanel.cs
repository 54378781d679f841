/*
 * Shows a penalty message on a panel for showDuration seconds. ShowPenalty sets the text and the
 * close time, and Update hides the panel once Time.time passes that time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PenaltyPanel : MonoBehaviour
{
	public static PenaltyPanel instance;
	
	[SerializeField] private Text penaltyText;
	[SerializeField] private float showDuration = 3f;
	[SerializeField] private GameObject panel;
	float timeWhenClose;

	private void Awake()
	{
		instance = this;
		panel.SetActive(false);
	}

	public void ShowPenalty(string botType)
	{
		penaltyText.text = botType + " died" + "\nPenalty: 50G";
		// Time.time is scaled time, so a lowered timeScale stretches how long the panel stays up
		// in real time.
		timeWhenClose = Time.time + showDuration;
		panel.SetActive(true);

	}

	private void Update()
	{
		if (Time.time > timeWhenClose)
		{
			panel.SetActive(false);
		}
	}
}
