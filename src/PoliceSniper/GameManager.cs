/*
 * Holds the current game state, the player's money and the UI panels for each state. SetGameState
 * activates the objects of every panel whose state matches and deactivates all others. Money is
 * read from PlayerPrefs on Awake and saved on each add or spend. Money earned during a level is
 * kept apart and is added to the total only in WinGame or LoseGame. Pause, win and lose set
 * timeScale to 0; RestartLevel, GenerateNewMission, MainMenu, ResumeGame and the bullet-state
 * returns set it back to 1.
 */
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace PoliceSniper
{
	public class GameManager : MonoBehaviour
	{
		///Текущий статус игры.
		public enum GameState
		{
			Game,
			Pause,
			Shop,
			DifficultSelect,
			Win,
			Lose,
			BulletFollow,
			SmartBullet
		}

		///Макет панели игры.
		[System.Serializable]
		public class Panel
		{
			public GameState state;
			public GameObject[] gameObjects;
			public Vector2 initialSize;
		}

		public GameState state;
		public Panel[] panels;

		/// <summary>
		/// Awake sets this to the most recent instance, and other scripts reach the money and state
		/// methods through it.
		/// </summary>
		public static GameManager instance;
		
		[SerializeField] private int adsVerisonStartMoney;
		
		[SerializeField] private int amazonVersionStartMoney = 10000;
		[SerializeField]private int money;
		private int earnedMoney;

		[SerializeField]private Text[] earnedMoneyCountTexts;
		[SerializeField]private Text[] moneyTexts;

		private float startTime;

		private void Awake()
		{
			startTime=Time.time;
			instance = this;
			// When no value has been saved, the starting money is adsVerisonStartMoney.
			money = PlayerPrefs.GetInt("money",adsVerisonStartMoney);
			RefreshMoneyTexts();
		}

		public void AddMoney(int amount)
		{
			money += amount;
			PlayerPrefs.SetInt("money",money);
			RefreshMoneyTexts();
		}

		public void EarnMoney(int amount)
		{
			// Only accumulates here; the total reaches the saved money only when WinGame or
			// LoseGame passes it to AddMoney.
			earnedMoney += amount;
		}

		public bool CheckMoney(int amount)
		{
			return money >= amount;
		}

		public void SpentMoney(int amount)
		{
			// Callers such as ShopManager call CheckMoney first; this method subtracts whatever it
			// is given and saves the result.
			money -= amount;
			PlayerPrefs.SetInt("money",money);
			RefreshMoneyTexts();
		}

		private void RefreshMoneyTexts()
		{
			for (int i = 0; i < moneyTexts.Length; i++)
			{
				if (moneyTexts[i] != null)
				{
					moneyTexts[i].text = money.ToString();
				}
			}
		}

		private void RefreshEarnedMoneyTexts()
		{
			for (int i = 0; i < earnedMoneyCountTexts.Length; i++)
			{
				if (earnedMoneyCountTexts[i] != null)
				{
					// A zero or negative total is shown as 0.
					if (earnedMoney > 0)
					{
						earnedMoneyCountTexts[i].text = earnedMoney.ToString();

					}
					else
					{
						earnedMoneyCountTexts[i].text = "0";

					}
				}
			}
		}

		public void RestartLevel()
		{
			Time.timeScale = 1;
			LoadingManager.Instance.ReloadScene();
		}

		public void GenerateNewMission()
		{
			//Если это была миссия, ведущая к Тур. Станции 2, но игрок ее пропустил, 
			//мы сдвигаем сложность вправо.
			if (MissionController.instance.isTutorial())
				PlayerPrefs.SetInt("SelectedDifficult", 1);
			
			Time.timeScale = 1;
			LoadingManager.Instance.ReloadScene();
		}

		public void MainMenu()
		{
			Time.timeScale = 1;
			LoadingManager.Instance.LoadSceneAsync(0);
			LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
		}

		public void ResumeGame()
		{
			Time.timeScale = 1;
			SetGameState(GameState.Game);

			LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
		}

		public void LoseGame()
		{	
			GBNHZshow.Instance.Show("winlose");
			if (earnedMoney > 0)
			{
				AddMoney(earnedMoney);
			}
			Time.timeScale = 0;
			SetGameState(GameState.Lose);
			LANRIDORFlurry.Instance.pSetEventStr("Lose");
		}

		public void OpenShop()
		{
			SetGameState(GameState.Shop);
		}

		public void OpenDifficultPanel()
		{
			SetGameState(GameState.DifficultSelect);
		}

		public void ClearPrefs()
		{
			PlayerPrefs.DeleteAll();
			LoadingManager.Instance.ReloadScene();
		}

		public void TryReturnToGame()
		{
			// Only the two bullet camera states go back to play and restart time. Every other
			// listed state is left unchanged, and any value outside the enum throws.
			switch (state)
			{
				case GameState.Game:
					break;
				case GameState.Pause:
					break;
				case GameState.Shop:
					break;
				case GameState.Win:
					break;
				case GameState.Lose:
					break;
				case GameState.BulletFollow:
					SetGameState(GameState.Game);
					Time.timeScale = 1;
					break;
				case GameState.SmartBullet:
					SetGameState(GameState.Game);
					Time.timeScale = 1;
					break;
				case GameState.DifficultSelect:
					break;
				default:
					throw new System.ArgumentOutOfRangeException();
			}
		}

		public void WinGame()
		{
			GBNHZshow.Instance.Show("winlose");
			// The texts are refreshed before the total is banked. Example: earning 300 during the
			// level shows 300 and raises money by 300.
			RefreshEarnedMoneyTexts();
			if (earnedMoney > 0)
			{
				AddMoney(earnedMoney);
			}
			Time.timeScale = 0;
			SetGameState(GameState.Win);
		}

		public void SmartBulletScreen()
		{
			SetGameState(GameState.SmartBullet);
		}

		public void BulletFollowScreen()
		{
			SetGameState(GameState.BulletFollow);
		}

		public void PauseGame()
		{
			Time.timeScale = 0;
			SetGameState(GameState.Pause);
		}
		
		public void SetGameState(GameState _state)
		{
			state = _state;
			foreach (var panel in panels)
			{
			    foreach (var obj in panel.gameObjects)
			    {
			        if (obj != null)
			        {
			            // Example: after SetGameState(Pause), the objects of a Pause panel turn on
			            // and those of every other panel turn off. An object listed under two
			            // panels ends in whatever state the last panel visited gives it.
			            obj.SetActive(panel.state==state);
			        }
			    }
			}
		}
	}
}
