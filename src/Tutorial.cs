/*
 * Shows one tutorial object at a time under rootPanel. ShowTutorial calls cam.TimeSetNow(0) and
 * CloseTutorial calls TimeSetNow(1). Flags record which ids are showing now and which have already
 * been closed. The ids index tutorials, showingNow and alreadyShowedTutorials alike, so the three
 * arrays must be as long as the highest id used.
 */
using UnityEngine;
using System.Linq;

public class Tutorial : MonoBehaviour
{
	public static Tutorial instance;

	[SerializeField] private GameObject[] tutorials;
	[SerializeField] private bool[] alreadyShowedTutorials;
	[SerializeField] private bool[] showingNow;

	[SerializeField] GameObject rootPanel;
	
	[SerializeField] AS_ActionCamera cam;

	private void Awake()
	{
		instance = this;
	}

	public void ShowTutorial(int id)
	{
		rootPanel.SetActive(true);
		for (int i = 0; i < tutorials.Length; i++)
		{
			tutorials[i].SetActive(i == id);
		}
		showingNow[id] = true;

		cam.TimeSetNow(0);
	}

	public void CloseTutorial(int id)
	{
		showingNow[id] = false;
		for (int i = 0; i < tutorials.Length; i++)
		{
			tutorials[i].SetActive(false);
		}

		cam.TimeSetNow(1);
		rootPanel.SetActive(false);
		// Only closing a tutorial marks it as shown. MissionController.KillCivil reads this flag
		// to show tutorial 2 just once.
		alreadyShowedTutorials[id] = true;
	}

	public bool isTutorialAlreadyShowed(int id)
	{
		return alreadyShowedTutorials[id];
	}

	public bool isTutorialShowingNow(int id)
	{
		return showingNow[id];
	}

	public bool isAnyTutorialShowingNow()
	{
		return showingNow.Any(show => show == true);
	}
}
