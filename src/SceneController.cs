/*
 * Runs scene and part transitions as a small state machine driven by the camera fade, and collects
 * the Level scene's tagged parts, collision regions, doors, interactions and dynamic objects.
 * SwitchScene or SwitchPart starts a fade-out. Once Update sees the fade idling out, it either
 * moves the player into the destination door's part or loads the next scene. When the fade later
 * idles in, it hands control back and returns to Idling. OnSceneLoaded rebuilds the arrays that
 * the Get methods search by object name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
	public string lastScene = "";
	public SceneState state;
	public Part currentPart;
	public Part[] parts;
	public HitRegion[] collision;
	public Interaction[] interactions;
	public DynamicObject[] dynamicObjects;
	public Door[] doors;
	public GameObject trash;

	/// <summary>
	/// This is read only while switching scenes. The value 'Exit' quits the game instead of loading
	/// a scene.
	/// </summary>
	private string destinationScene = "";
	private float switchSceneDelay;
	private Door destinationDoor;
	
	void Start()
	{
		// The scene already active is handled directly, since this subscription comes after that
		// scene has loaded.
		OnSceneLoaded(SceneManager.GetActiveScene(), LoadSceneMode.Single);
		SceneManager.sceneLoaded += OnSceneLoaded;
	}
	
	void Update()
	{
		// Both kinds of switch wait on the camera: they act once the fade is fully out, and they
		// finish once it is fully in.
		if (state == SceneState.SwitchingPart || state == SceneState.SwitchingScene)
		{
			if (GameManager.General.camera.fadeState == FadeState.IdlingOut)
			{
				GameManager.Interface.menu.Hide();

				if (state == SceneState.SwitchingPart)
				{
					for (int i = 0; i < parts.Length; i++)
					{
						// Part boundaries use a downward y axis, so y is negated. A door at (300,
						// -80) in a part at (256, -64) tests the point (44, 16). The first part
						// containing the door wins.
						if (parts[i].boundaries.Contains(new Vector3(destinationDoor.transform.position.x - parts[i].transform.position.x, -(destinationDoor.transform.position.y - parts[i].transform.position.y))))
						{
							currentPart = parts[i];
							break;
						}
					}

					GameManager.General.player.SetPosition(destinationDoor.transform.position + (Vector3)destinationDoor.exitOffset, destinationDoor.exitDirection);
					GameManager.General.camera.FadeIn(0.25f, 1f);

					// Music on channel 0 restarts only when the new part uses a different track.
					if (GameManager.Audio.GetMusicName(0) != currentPart.music)
					{
						GameManager.Audio.StopMusic(0, true);
						GameManager.Audio.PlayMusic(0, currentPart.music, 1f);
					}
					
					if (currentPart.name == "Room6")
						GameManager.General.camera.StartShaking();
				}
				else if (state == SceneState.SwitchingScene)
				{
					// After 0.25 s, Quit is invoked on the general controller instead of loading a
					// scene.
					if (destinationScene == "Exit")
						GameManager.General.Invoke("Quit", 0.25f);
					else
						SceneManager.LoadScene(destinationScene);
				}
			}
			else if (GameManager.General.camera.fadeState == FadeState.IdlingIn)
			{
				// Back in Level, the game returns to Ingame unless an event is in progress.
				if (SceneManager.GetActiveScene().name == "Level")
				{
					if (!GameManager.Event.progress)
						GameManager.General.state = GameState.Ingame;
				}

				// A door used by an event action releases the event controller only after the
				// fade-in ends.
				if (GameManager.Event.currentActionType == MyEventActionType.UseDoor)
					GameManager.Event.busy = false;

				state = SceneState.Idling;
			}
		}
	}

	// This method should only deal with initializing game objects concerning the scene it is currently loaded.
	// For example - Finding parts, walls, doors, triggers, NPCs and FadeOnAppearances (for the current default scene, Level) here is obvious and okay!
	// Finding game objects like the camera or the player here definitely is NOT okay,
	// as it plays against the purpose of the (current) default scene to be in charge of the general 
	// game controlling (that is, on the entire area the GameManager exists).
	private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
	{
		// Basic camera initialization since that could change from scene to scene.
		GameManager.General.camera.transform.position = Vector3.zero;

		if (SceneManager.GetActiveScene().name == "Level")
		{
			// The player starts at (272, -64) on every Level load. currentPart becomes the last
			// part whose boundaries contain that point.
			GameManager.General.CreatePlayer(new Vector3(272, -64));

			var partGameObjects = GameObject.FindGameObjectsWithTag("Part");
			parts = new Part[partGameObjects.Length];
			for (int i = 0; i < partGameObjects.Length; i++)
				parts[i] = partGameObjects[i].GetComponent<Part>();
			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i].boundaries.Contains(new Vector3(GameManager.General.player.transform.position.x - parts[i].transform.position.x, -(GameManager.General.player.transform.position.y - parts[i].transform.position.y))))
					currentPart = parts[i];
			}
			
			var collisionGameObjects = GameObject.FindGameObjectsWithTag("Collision");
			collision = new HitRegion[collisionGameObjects.Length];
			for (int i = 0; i < collisionGameObjects.Length; i++)
				collision[i] = collisionGameObjects[i].GetComponent<HitRegion>();

			var doorGameObjects = GameObject.FindGameObjectsWithTag("Door");
			doors = new Door[doorGameObjects.Length];
			for (int i = 0; i < doorGameObjects.Length; i++)
				doors[i] = doorGameObjects[i].GetComponent<Door>();

			var interactionsGameObjects = GameObject.FindGameObjectsWithTag("Interaction");
			interactions = new Interaction[interactionsGameObjects.Length];
			for (int i = 0; i < interactionsGameObjects.Length; i++)
			{
				interactions[i] = interactionsGameObjects[i].GetComponent<Interaction>();
				// Each interaction and dynamic object is made ready as it is collected.
				interactions[i].SetReady();
			}

			var dynamicObjectsGameObjects = GameObject.FindGameObjectsWithTag("DynamicObject");
			dynamicObjects = new DynamicObject[dynamicObjectsGameObjects.Length];
			for (int i = 0; i < dynamicObjectsGameObjects.Length; i++)
			{
				dynamicObjects[i] = dynamicObjectsGameObjects[i].GetComponent<DynamicObject>();
				dynamicObjects[i].SetReady();
			}

			GameManager.General.camera.CenterToPlayer();
		}
		
		// This runs for every scene. switchSceneDelay stays 0 until SwitchScene sets it, so the
		// first scene fades in with a delay argument of 0.
		GameManager.General.camera.FadeIn(0.25f, switchSceneDelay);
	}

	public void SwitchScene(string scene, FadeColor color, float delay)
	{
		// A request made while any switch is running is dropped.
		if (state != SceneState.Idling)
			return;
		destinationScene = scene;
		lastScene = SceneManager.GetActiveScene().name;
		switchSceneDelay = delay;
		GameManager.General.state = GameState.Event;
		state = SceneState.SwitchingScene;
		GameManager.General.camera.FadeOut(0.25f, color);
	}

	public void SwitchPart(Door door)
	{
		destinationDoor = door;
		GameManager.General.state = GameState.Event;
		// Unlike SwitchScene, there is no idle check here. The fade starts 0.15 s later through
		// SwitchPartInvoke, which Invoke finds by name.
		Invoke("SwitchPartInvoke", 0.15f);
	}

	private void SwitchPartInvoke()
	{
		state = SceneState.SwitchingPart;
		GameManager.General.camera.FadeOut(0.25f, FadeColor.Black);
	}

	public Interaction GetInteraction(string name)
	{
		for (int i = 0; i < interactions.Length; i++)
		{
			// Matching is on the GameObject name. The first match wins, and null is returned when
			// nothing matches.
			if (interactions[i].name == name)
				return interactions[i];
		}

		return null;
	}

	public DynamicObject GetDynamicObject(string name)
	{
		for (int i = 0; i < dynamicObjects.Length; i++)
		{
			if (dynamicObjects[i].name == name)
				return dynamicObjects[i];
		}

		return null;
	}

	public Part GetPart(string name)
	{
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i].name == name)
				return parts[i];
		}

		return null;
	}
}
