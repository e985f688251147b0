using UnityEngine;

/// <summary>
/// The scene's root script: loads the progress and shows the main menu over the play field.
/// </summary>
public class GameStarter : MonoBehaviour
{
	void Start()
	{
		GameData.GetInstance().Load();
		GameData.GetInstance().OnVisitGame();
		gameObject.AddComponent<Hats>();
		DNStateManager.GetInstance().ChangeState("prefabs/states/playstate");
		DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
	}
}
