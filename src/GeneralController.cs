/*
 * Holds the shared game state: the camera and player objects, the dialog texts and events parsed
 * from two XML assets, two random input codes, and the time played. Init creates the camera and
 * keeps it across scene loads. InitData must run before any text lookup, because it fills both
 * dictionaries and then writes the codes into three dialog lines.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogText
{
	public string id = "";
	public string talker = "";
	public string[] lines;

	public DialogText(string id, string talker, string linesString)
	{
		this.id = id;
		this.talker = talker;

		// ReadData joins line elements with '#', so splitting restores one entry per line, and a
		// line that itself contains '#' would be split too.
		lines = linesString.Split('#');
	}
}

public class GeneralController : MonoBehaviour
{
	public GameState state;
	public Player player;
	public GameObject playerPrefab;
	public Cam camera;
	public GameObject cameraPrefab;
	public TextAsset textsXML;
	public TextAsset eventsXML;
	public Dictionary<string, DialogText> dialogTexts;
	public Dictionary<string, MyEvent> events;
	public int[] inputNumbers;
	public float playTime;
	
	public void Init()
	{
		// Camera instantiation and initialization.
		var camObject = Instantiate(cameraPrefab);
		camObject.name = "CamObject";
		camera = camObject.GetComponent<Cam>();
		DontDestroyOnLoad(camera.gameObject);
		// Add to this section what you want to only happen when on the development environment.
		if (Application.isEditor)
			InitData();
	}

	public void InitData()
	{
		// ReadData must come first because the lines below index into dialogTexts. Random.Range
		// excludes its integer maximum, so code A is 1000 to 1499 and code B always has seven
		// digits.
		ReadData();
		// Initialize input numbers.
		inputNumbers = new int[2]
		{
			Random.Range(1000, 1500), // Input box code A.
			Random.Range(1000000, 10000000) // Input box code B.
		};
		// Replace X in certain texts by the actual input numbers determined above.
		dialogTexts["BookshelfSpecial7"].lines[0] = dialogTexts["BookshelfSpecial7"].lines[0].Insert(10, inputNumbers[0].ToString());
		// Insert puts the code at a fixed character index, so these indices must fit the wording
		// in the texts asset, and an index past the line's length throws.
		dialogTexts["BookshelfSpecialOngoing1"].lines[1] = dialogTexts["BookshelfSpecialOngoing1"].lines[1].Insert(4, inputNumbers[0].ToString());
		dialogTexts["PhoneBook6"].lines[1] = dialogTexts["PhoneBook6"].lines[1].Insert(1, inputNumbers[1].ToString());
	}

	void Update()
	{
		// Time counts only during events or free play, and only in the Level scene.
		if (state == GameState.Event || state == GameState.Ingame)
		{
			if (SceneManager.GetActiveScene().name == "Level")
				playTime += Time.deltaTime;
		}
	}
	
	public void CreatePlayer(Vector3 position)
	{
		var playerObject = Instantiate(playerPrefab);
		playerObject.name = "Player";
		player = playerObject.GetComponent<Player>();
		player.SetPosition(position, Direction.Down);
	}

	public void Quit()
	{
		Application.Quit();
	}

	private void ReadData()
	{
		XmlDocument xmlDocument = new XmlDocument();
		// With no resolver, external entities and DTDs are not fetched.
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(textsXML.text);
		dialogTexts = new Dictionary<string, DialogText>();
		foreach (XmlNode dialogText in xmlDocument.GetElementsByTagName("dialog-text"))
		{
			string textString = "";
			foreach (XmlNode line in dialogText.ChildNodes)
			{
				if (line.Name == "line")
				{
					// Only line elements are joined, with '#' between them, so lines 'Hi' and
					// 'Bye' become 'Hi#Bye'.
					if (textString != "")
						textString += "#";
					textString += line.InnerText;
				}
			}
			
			// For a repeated id, the first text is kept and the repeat is only logged.
			if (!dialogTexts.ContainsKey(dialogText.Attributes["id"].Value))
			{
				dialogTexts.Add(dialogText.Attributes["id"].Value, new DialogText(dialogText.Attributes["id"].Value, dialogText.Attributes["talker"].Value, textString));
			}
			else
				print(dialogText.Attributes["id"].Value + " already exists!");
		}

		xmlDocument.LoadXml(eventsXML.text);
		events = new Dictionary<string, MyEvent>();
		foreach (XmlNode myEvent in xmlDocument.GetElementsByTagName("event"))
		{
			MyEvent description = new MyEvent();
			foreach (XmlNode action in myEvent.ChildNodes)
			{
				description.actions.Add(new MyEventAction((MyEventActionType)System.Enum.Parse(typeof(MyEventActionType), action.Attributes["type"].Value), action.InnerText));
			}

			// Unlike dialog texts, a duplicate event id throws here.
			events.Add(myEvent.Attributes["id"].Value, description);
		}
	}
}
