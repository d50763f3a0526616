using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The boot object, kept across scenes. It loads the game data and the profile, then opens the
/// demo until it is won, and the current level after that.
/// </summary>
public class App : MonoBehaviour
{
	public static App instance;
	public static SceneType currentScene;

	[HideInInspector] public bool isDebug;

	void Awake()
	{
		instance = this;
		isDebug = Debug.isDebugBuild;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		Info.Init();
		ProfilesManager.Init();
		LoadScene(ProfilesManager.currentProfile.demoCompleted ? SceneType.Level : SceneType.Demo);
	}

	public static void LoadScene(SceneType scene)
	{
		currentScene = scene;
		SceneManager.LoadScene(scene.ToString());
	}
}
