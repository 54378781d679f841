/*
 * Loads scenes through an instance that is found on first use. Each load starts an asynchronous
 * scene load and, if a loading panel is assigned, shows it while the load runs. The loads by name
 * and by index set the time scale to 1 first, and the reload of the active scene leaves it as it
 * is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//я создал скрипт чтобы брать менеджер и вызывать с него скрипты>
//если хочешь чтобы при загрузке уровня/сцены была какая-то картинка то работай с ним.
namespace Managers
{
    public class LoadingManager : MonoBehaviour
    {
        [SerializeField]private GameObject loadingPanel;
        private static LoadingManager instance;
        public static LoadingManager Instance
        {
            get
            {
                if (instance == null)
                {

                    // Searched for in the scene on first access and cached after that.
                    instance = FindObjectOfType<LoadingManager>();
                }
                return instance;
            }
        }

        void OnDestroy()
        {
            // Clearing the cache makes the next access search the new scene again instead of
            // returning a destroyed object.
            instance = null;
        }

        public void LoadSceneAsync(string scene_name)
        {
            Time.timeScale = 1;
            SceneManager.LoadSceneAsync(scene_name);
            if (loadingPanel != null)
            {
                loadingPanel.SetActive(true);
            }
        }

        public void LoadSceneAsync(int buildIndex)
        {
            Time.timeScale = 1;
            SceneManager.LoadSceneAsync(buildIndex);
            if (loadingPanel != null)
            {
                loadingPanel.SetActive(true);
            }
        }

        public void ReloadScene()
        {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
            if (loadingPanel != null)
            {
                loadingPanel.SetActive(true);
            }
        }
    }
}
