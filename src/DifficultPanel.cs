/*
 * Each time the panel is enabled, it reads progress from PlayerPrefs to unlock difficulty buttons
 * and to show covers over locked ones. Picking a difficulty sends an analytics event, stores the
 * choice and loads the Game scene asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;

public class DifficultPanel : MonoBehaviour
{

    [SerializeField]
    private Button[] difficultButtons;

    [SerializeField]
    private GameObject[] CoverDifficultButtons;

    void OnEnable()
    {
        LoadPrefs();
    }

    private void LoadPrefs()
    {
        int tutorCompleted = PlayerPrefs.GetInt("tutorCompleted", 0);

        // Button 0 is never changed. The loop unlocks the rest once the tutorial is done, then
        // buttons 2 and 3 are overwritten by their own thresholds; both arrays need at least four
        // entries.
        for (int i = 1; i < difficultButtons.Length; i++)
        {
            difficultButtons[i].interactable = tutorCompleted > 0;
        }

        difficultButtons[1].interactable = PlayerPrefs.GetInt("tutorCompleted", 0) > 0;
        // For example, easyCompleted 4 keeps button 2 locked with its cover shown, while 5 unlocks
        // it and hides the cover.
        difficultButtons[2].interactable = PlayerPrefs.GetInt("easyCompleted", 0) >= 5;
        difficultButtons[3].interactable = PlayerPrefs.GetInt("mediumCompleted", 0) >= 10;

        CoverDifficultButtons[1].SetActive(PlayerPrefs.GetInt("tutorCompleted", 0) == 0);
        CoverDifficultButtons[2].SetActive(PlayerPrefs.GetInt("easyCompleted", 0) < 5);
        CoverDifficultButtons[3].SetActive(PlayerPrefs.GetInt("mediumCompleted", 0) < 10);
    }

    public void PlayDifficult(int dif)
    {
        LANRIDORFlurry.Instance.pSetEventKeyVal("Start Level N", dif.ToString());
        PlayerPrefs.SetInt("SelectedDifficult", dif);
        LoadingManager.Instance.LoadSceneAsync("Game");
    }
}
