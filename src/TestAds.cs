/*
 * A test screen that reports load results. While enabled, it listens to GBNHZinit and
 * LANRIDORCloud and shows the loading panel until they answer. OnLoad reads the "characters" sheet
 * for bookId and lists each row. The success flag chooses between the cloud message and the file
 * message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class TestAds : MonoBehaviour
{
	[SerializeField] GameObject loadingPanel;
	[SerializeField] Text charText;

	[SerializeField] string bookId;

	bool adsLoaded;
	bool balanceLoaded;

	void Start()
	{
		charText.text = "Загрузка данных..\n";	
	}

	void OnEnable()
	{
		loadingPanel.SetActive(true);
		// The listeners are removed in OnDisable, so each enable adds exactly one pair.
		GBNHZinit.AddOnLoadListener(OnAdsLoad);
		LANRIDORCloud.AddOnLoadListener(OnLoad);
	}

	void OnDisable()
	{
		GBNHZinit.RemoveOnLoadListener(OnAdsLoad);
		LANRIDORCloud.RemoveOnLoadListener(OnLoad);
	}

	void OnAdsLoad(bool ok)
	{
		charText.text += (!ok) ? "Не загружены данные по Crosspromo и Youtube\n" :
								 "Загружены данные по Crosspromo и Youtube\n";
		adsLoaded = true;
		loadingPanel.SetActive(false);
	}

	void OnLoad(string id, bool succsess)
	{
		// Callbacks for other sheet ids are ignored.
		if (id == bookId)
		{
			CharInfo[] chars = LANRIDORCloud.ReadSheet<CharInfo>(bookId, "characters");
			
			if (chars != null)
			{
				charText.text += (!succsess) ? "<color=red>Облако недоступно</color>\nЗагружены данные из <b>файла</b>\n" : 
											   "Облако доступно\nЗагружены данные из <b>облака</b>\n";
				for (int i = 0; i < chars.Length; i++)
					charText.text += i + " - " + chars[i].name + " (" + chars[i].age + ") <color=red>" + chars[i].health + "</color>\n";
			}
			else
				charText.text += (!succsess) ? "<color=red>Облако недоступно</color>\nДанных в файле нет\n" : 
											   "Облако доступно\nДанных нет\n";
			balanceLoaded = true;
			// The panel closes here only if the ads callback has already come in. Otherwise that
			// callback closes it.
			if (adsLoaded) loadingPanel.SetActive(false);
		}
	}

	public void Restart()
	{
		loadingPanel.SetActive(true);
		SceneManager.LoadScene(0);
	}

	public void Reward()
	{
		charText.text = "Reward\n";
	}


	/// <summary>
	/// A row of the characters sheet, with fields matching the columns that ReadSheet fills.
	/// </summary>
	[System.Serializable]
	public class CharInfo
	{
		public string name;
		public int age;
		public float health;
	}
}
