/*
 * Runs the loading scene. After a short wait, if MainManager1 is not initialised, it loads
 * _MainStartData additively and waits for MainManager1 to report loaded. It then loads the scene
 * named in m_LoadindScene, unless TutorialManager.Check() returns less than 1. SwitchScene is the
 * entry point: it records the target and opens _LoadingScene, or it loads the target directly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace ZombieSlayer
{
    public class LoadingScene : MonoBehaviour
    {
        /// <summary>
        /// Static, so the target set by SwitchScene is still there after _LoadingScene replaces the
        /// current scene.
        /// </summary>
        public static string m_LoadindScene = "_Main_NonPlay";
        public ProgressCircular1 m_progress1;

        public static bool _isLoading;
        WaitForSeconds waitBeforeInit = new WaitForSeconds(0.05f);
        WaitForSeconds wait002 = new WaitForSeconds(0.02f);

        void Start()
        {
            // WaitForSeconds counts scaled time, so a timeScale of 0 left from a paused game would
            // keep ProcInit waiting.
            Time.timeScale = 1.0f;
            StartCoroutine(ProcInit());
            Time.timeScale = 1.0f;
        }

        IEnumerator ProcInit()
        {
            yield return waitBeforeInit;
            if (!MainManager1.isInit)
            {
                // init
                yield return StartCoroutine(ProcLoadScene("_MainStartData", LoadSceneMode.Additive));
                while (!MainManager1.isLoaded)
                {
                    yield return wait002;
                }
                // The target scene is not loaded here when TutorialManager.Check() returns less
                // than 1.
                if (TutorialManager.Check() < 1) yield break;
            }
            StartCoroutine(ProcLoadScene());
        }

        IEnumerator ProcLoadScene(string name = "", LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (name == string.Empty) name = m_LoadindScene;
            // Yielding the AsyncOperation waits for the load to finish; Single mode unloads the
            // current scenes.
            yield return SceneManager.LoadSceneAsync(name, mode);
        }

        public static void SwitchScene(string scene, string option = "", bool isNoLodingScene = false)
        {
            // Set before either load, so the next scene can read it.
            UIManager.option = option;
            if (isNoLodingScene)
            {
                SceneManager.LoadScene(scene);
            }
            else
            {
                m_LoadindScene = scene;
                SceneManager.LoadScene("_LoadingScene");
            }
        }

        void _Awake()
        {
            _isLoading = true;
        }

        IEnumerator _Init()
        {
            yield return waitBeforeInit;
            if (!MainManager1.isInit)
            {
                StartCoroutine(ProcLoadScene("_MainStartData"));
                yield break;
            }
            yield return StartCoroutine(ProcLoadScene());
            _isLoading = false;
        }

        void _Init1()
        {
            if (!MainManager1.isInit)
            {
                _LoadScene1("_MainStartData", LoadSceneMode.Additive);
            }
            _LoadScene1();
            _isLoading = false;
        }

        void _LoadScene1(string name = "", LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (name == string.Empty) name = m_LoadindScene;
            SceneManager.LoadScene(name, mode);
        }

    }
}
