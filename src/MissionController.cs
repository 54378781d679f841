/*
 * Runs one mission's rules. Start first reads the saved difficulty, which sets the bullet budget.
 * It then looks up the terrorist, hostage and SWAT counts and the reward for that difficulty. Bots
 * report deaths through the On...Down methods and KillCivil. These update the counters and the HUD
 * text, and end the mission through GameManager. Update redraws the civilian and bullet counters
 * each frame. After bullets run out it waits 1.3 seconds and then loses the mission, unless Win
 * has already run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PoliceSniper;

public class MissionController : MonoBehaviour
{

	public enum Difficult
	{
		tutorial,
		easy,
		medium,
		hard
	}

	public Difficult curMissionDifficult = Difficult.easy;
	public static MissionController instance;

	[SerializeField]
	int[] rewardsForDifficult = {100,100,200,300};
	[SerializeField]
	int[] terroristsCountPerDifficult = { 3,4,6,8};
	[SerializeField]
	int[] hostagesCountPerDifficult = { 3,4,6,8};
	[SerializeField]
	int[] swatCountPerDifficult = { 1,2,3,4};

	[SerializeField] private Text terroristAliveText;
	BotGenerator botGenerator;
	[SerializeField] private Tutorial tutorial;

	public int terroristCount;
	public int terroristsKilled;
	public int hostagesCount;
	public int hostagesKilled;
	public int swatCount;
	public int swatKilled;

	public int bulletCount;
	public int bulletCountMax;
	public Text countBulletText;
	public int countCivil;
	public int cost;
	public Text countCivilText;
	bool isBulletNull;
	float time;
	bool isWin;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// LoadPrefs must run before bulletCount is filled and before SpawnMission, because both
		// use the loaded difficulty.
		LoadPrefs();
		bulletCount = bulletCountMax;
		botGenerator = FindObjectOfType<BotGenerator>();
		SpawnMission();
		// The tutorial difficulty matches none of these branches, so cost keeps its serialized
		// value.
		if (curMissionDifficult == Difficult.easy)
		{
			cost = 100;
		}
		else if(curMissionDifficult == Difficult.medium)
		{
			cost = 200;
		}
		else if(curMissionDifficult == Difficult.hard)
		{
			cost = 300;
		}
	}

	private void LoadPrefs()
	{
		int savedDifficult = PlayerPrefs.GetInt("SelectedDifficult", 0);
		// A saved value outside 0 to 3 leaves curMissionDifficult and bulletCountMax at their
		// serialized values.
		switch (savedDifficult)
		{
			case 0:
				curMissionDifficult = Difficult.tutorial;
				bulletCountMax = 20;
				break;
			
			case 1:
				curMissionDifficult = Difficult.easy;
				bulletCountMax = 10;
				break;
			
			case 2:
				curMissionDifficult = Difficult.medium;
				bulletCountMax = 5;
				break;
				
			case 3:
				curMissionDifficult = Difficult.hard;
				bulletCountMax = 3;
				break;

			}
	}

	public void KillCivil()
	{
		countCivil +=1;
		// The second civilian death calls Lose, and then the counter is set back to 1.
		if (countCivil >= 2)
		{
			Lose();
			countCivil = 1;
		}

		// The cost drops by 50 while it is still 0 or more. For example, 100 becomes 50, then 0,
		// then -50, and after that it stops changing.
		if (cost >= 0)
		{
			cost -= 50;
		}

		if(!Tutorial.instance.isTutorialAlreadyShowed(2))
		{
			Tutorial.instance.ShowTutorial(2);
		}
	}

	public void Win()
	{
		isWin = true;
		if(isTutorial())
		{
			PlayerPrefs.SetInt("tutorCompleted", 1);
		}
		// The key is built from the enum name, for example "hardCompleted", so each difficulty
		// keeps its own completion count.
		int missionsCompleted = PlayerPrefs.GetInt(curMissionDifficult.ToString() + "Completed", 0);
		PlayerPrefs.SetInt(curMissionDifficult.ToString() + "Completed", missionsCompleted + 1);
		GameManager.instance.WinGame();
	}

	public void Earn(int n)
	{
		GameManager.instance.EarnMoney(n);
	}

	public void SpawnMission()
	{
		terroristCount = terroristsCountPerDifficult[(int)curMissionDifficult];
		hostagesCount = hostagesCountPerDifficult[(int)curMissionDifficult];
		swatCount = swatCountPerDifficult[(int)curMissionDifficult];
		if(isTutorial())
		{
			Tutorial.instance.ShowTutorial(0);
		}
		terroristAliveText.text = terroristsKilled + "/" + terroristCount + "\nTerrorist's";
	}

	public void OnSwatDown()
	{
		swatKilled++;
		// This is an equality test, so the loss fires only on the kill that brings the remaining
		// count to exactly zero.
		if (swatCount - swatKilled == 0)
		{
			GameManager.instance.LoseGame();
			Debug.Log("Проиграл,все сваты убиты");
		}
	}

	public void Lose()
	{
		GameManager.instance.LoseGame();
	}

	public void OnTerroristDown()
	{
		terroristsKilled++;
		terroristAliveText.text = terroristsKilled + "/" + terroristCount + "\nTerrorist's";
		// When the last terrorist falls, this pays the difficulty reward, wins the game and does
		// the same PlayerPrefs bookkeeping as Win.
		if (terroristCount - terroristsKilled == 0)
		{
			GameManager.instance.EarnMoney(rewardsForDifficult[(int)curMissionDifficult]);
			GameManager.instance.WinGame();
			if(isTutorial())
			{
				PlayerPrefs.SetInt("tutorCompleted", 1);
			}
			int missionsCompleted = PlayerPrefs.GetInt(curMissionDifficult.ToString() + "Completed", 0);
			PlayerPrefs.SetInt(curMissionDifficult.ToString() + "Completed", missionsCompleted + 1);
		}
	}

	public void OpenLevel()
	{
		PlayerPrefs.SetInt("tutorCompleted",10);
		PlayerPrefs.SetInt("easyCompleted", 10);
		PlayerPrefs.SetInt("mediumCompleted", 10);

	}

	public void OnHostageDown()
	{
		hostagesKilled++;
		if (hostagesCount - hostagesKilled == 0)
		{
			GameManager.instance.LoseGame();
			Debug.Log("Проиграл,все заложники убиты");
		}
	}

	public bool isTutorial()
	{
		return curMissionDifficult == Difficult.tutorial;
	}
	
	void Update()
	{

		countCivilText.text = "CIVILS: " + countCivil.ToString() + "/2";
		countBulletText.text = "BULLETS: " + bulletCount.ToString()+" / "+ bulletCountMax.ToString();
		// Once set, the flag keeps the timer running even if bulletCount rises again before the
		// 1.3 seconds pass.
		if (bulletCount <= 0)
		{
			isBulletNull = true;
		}
		if (isBulletNull == true)
		{
			time += Time.deltaTime;
			if (time >= 1.3f && !isWin)
			{
				time = 0;
				isBulletNull = false;
				GameManager.instance.LoseGame();
				bulletCount = bulletCountMax;
			}
		}
	}
}
