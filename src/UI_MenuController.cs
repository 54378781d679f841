/*
 * Switches the main menu between the menu, shop and difficulty screens. Each Panel lists the
 * objects for one state, and SetGameState turns on only the objects whose panel matches. A loading
 * canvas stays up until GBNHZinit reports a load, and the listener is removed on destroy.
 */
using System;
using UnityEngine;

public class UI_MenuController : MonoBehaviour { 
	
	public GameState state;
	
	public enum GameState
	{
		menu,
		shop,
		difficult
	}
	
	
	[Serializable]
	public class Panel
	{
		public GameState state;

		public GameObject[] gameObjects;

		public Vector2 initialSize;
	}

	public Panel[] panels;

	[SerializeField] private GameObject canvasLoading;

	private void Awake()
	{
		canvasLoading.SetActive(true);
		GBNHZinit.AddOnLoadListener(OnLoad);
		SetGameState(GameState.menu);
	}

	private void OnLoad(bool loaded)
	{
		canvasLoading.SetActive(false);
	}

	private void OnDestroy()
	{
		GBNHZinit.RemoveOnLoadListener(OnLoad);
	}
	
	public void OpenShop()
	{
		SetGameState(GameState.shop);
	}

	public void OpenMenu()
	{
		SetGameState(GameState.menu);
	}

	public void OpenDifficult()
	{
		SetGameState(GameState.difficult);
	}

	public void SetGameState(GameState _state)
	{
		state = _state;
		foreach (var p in panels)
		{
			foreach (var go in p.gameObjects)
			{
				// Null entries are skipped. An object listed in several panels ends with the
				// setting from the last panel that lists it.
				if(go != null)
					go.SetActive(p.state == state);
			}
		}
		
	}
	
	
}
