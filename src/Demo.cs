using UnityEngine;

/// <summary>
/// The Demo scene: Game plays Info.demoLevel, and its win opens the Level scene.
/// </summary>
public class Demo : MonoBehaviour
{
	private Game game;

	void Start()
	{
		GameObject gameObj = Instantiate(Resources.Load<GameObject>("Game/Game"));
		gameObj.name = "Game";
		gameObj.transform.SetParent(transform, false);

		game = gameObj.GetComponent<Game>();
		game.OnWin += OnWin;
	}

	void OnWin()
	{
		ProfilesManager.currentProfile.demoCompleted = true;
		App.LoadScene(SceneType.Level);
	}
}
