using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player example does: a new one for each test, saving to a new folder.
/// </summary>
public class Game : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	GameObject scene;
	int placedButtons;

	public Game()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		ForgetSingletons();
		Console.SetOut(output);
	}

	/// <summary>As a new run of the program: the saved progress is read again on Load.</summary>
	protected static void ForgetSingletons()
	{
		foreach(Type type in new[] { typeof(GameData), typeof(HatChallenges), typeof(AdsManger), typeof(BillingManager), typeof(NativeShare) })
			type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Single(f => f.FieldType == type).SetValue(null, null);
	}

	protected void Start()
	{
		scene = new GameObject("scene");
		scene.AddComponent<GameStarter>();
		Run(0.1f);
	}

	protected static GameData Data => GameData.GetInstance();
	protected static DNGameState Top => DNStateManager.GetInstance().GetTopState();
	protected static Type[] States => DNStateManager.GetInstance().GetComponentsInChildren<DNGameState>().Select(s => s.GetType()).ToArray();
	protected static string Level => PlayState.GetInstance().transform.GetChild(0).GetChild(0).gameObject.name;
	protected static T Push<T>(string name) where T : DNGameState => (T)DNStateManager.GetInstance().PushState("prefabs/states/" + name);

	protected static void Run(float seconds)
	{
		for(int i = 0; i < Math.Round(seconds * 60); ++i)
			PlayerLoop.Frame();
	}

	protected static void Back()
	{
		Input.PressBack();
		Run(1 / 60f);
	}

	/// <summary>Places a button where the scene would (a 100 unit square in the top row), then taps it.</summary>
	protected void Press(Component button)
	{
		if(button.GetComponent<SpriteRenderer>() == null)
		{
			button.gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("white");
			button.transform.localScale = new Vector3(25, 25);
			button.transform.position = new Vector3(-450 + 110 * placedButtons++, 800);
		}
		Input.Tap(button.transform.position);
		Run(1 / 60f);
	}

	static object SaveData => typeof(GameData).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Data);
	protected static object Saved(string field) => SaveData.GetType().GetField(field).GetValue(SaveData);

	protected static void SetSaved(string field, object value)
	{
		object data = SaveData;
		data.GetType().GetField(field).SetValue(data, value);
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(DNStateManager.GetInstance().gameObject);
		if(scene)
			UnityEngine.Object.Destroy(scene);
	}
}
