/*
 * Runs scripted events as a queue of actions. Begin flattens an event and its sub-events into the
 * queue, and Update then executes actions from the front until one leaves busy set. When the queue
 * empties, the event ends. An action either finishes at once and clears busy, or keeps busy so the
 * queue waits for a Delay to run out or for another component, such as Cam, to clear the flag.
 * Most action values are comma-separated lists whose spaces are removed before parsing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventController : MonoBehaviour
{

	public List<MyEventAction> actions;
	/// <summary>
	/// True while an event runs; Begin does nothing while it is set.
	/// </summary>
	public bool progress;
	/// <summary>
	/// Holds the queue while set; a long action's own component clears it when that action ends.
	/// </summary>
	public bool busy;
	/// <summary>
	/// Seconds left of a Delay action; while it is above 0, Update only counts down.
	/// </summary>
	public float delay;
	[HideInInspector]
	public MyEventActionType currentActionType = MyEventActionType.Delay;

	private void Start()
	{
		actions = new List<MyEventAction>();
	}

	private void Update()
	{
		if (progress && !busy && delay == 0.0f)
		{
			if (actions.Count > 0)
			{
				// Actions that clear busy let this loop run several of them in one frame; the
				// first action that keeps busy ends the loop.
				while (actions.Count > 0 && !busy)
				{
					DoAction();
				}
			}
			else
			{
				progress = false;
				GameManager.General.state = GameState.Ingame;
			}
		}
		else if (delay > 0.0f)
		{
			// Example: a Delay of 0.5 at 60 fps counts down over about 30 frames. Reaching exactly
			// 0 clears busy so the next action can start.
			delay = Mathf.Max(delay - Time.deltaTime, 0.0f);
			if (delay == 0.0f)
			{
				busy = false;
			}
		}
	}

	private void DoAction()
	{
		// Busy is set by default; each branch for an action that completes at once clears it
		// again.
		busy = true;
		currentActionType = actions[0].type;
		if (currentActionType == MyEventActionType.DialogBox)
		{
			GameManager.Interface.ShowDialogBox(actions[0].value);
		}
		else if (currentActionType == MyEventActionType.DialogBoxSpecific)
		{
			GameManager.Interface.ShowDialogBox(actions[0].value, true);
		}
		else if (currentActionType == MyEventActionType.DialogBoxRandom)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			// Random.Range with int bounds excludes the maximum, so "a, b, c" picks index 0, 1 or
			// 2 with equal chance.
			int random = UnityEngine.Random.Range(0, actionValue.Length);
			GameManager.Interface.ShowDialogBox(actionValue[random]);
		}
		else if (currentActionType == MyEventActionType.DialogBoxMute)
		{
			GameManager.Interface.dialogBox.muteCloseSound = true;
			busy = false;
		}
		else if (currentActionType == MyEventActionType.InputBox)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			// The value fields are an int, an index into inputNumbers, and then three strings
			// passed through unchanged.
			GameManager.Interface.ShowInputBox(int.Parse(actionValue[0]), GameManager.General.inputNumbers[int.Parse(actionValue[1])], actionValue[2], actionValue[3], actionValue[4]);
		}
		else if (currentActionType == MyEventActionType.ShakePlayer)
		{
			GameManager.General.player.Shake(float.Parse(actions[0].value, System.Globalization.CultureInfo.InvariantCulture));
		}
		else if (currentActionType == MyEventActionType.StartShakePlayer)
		{
			// Starts a 1000-second shake and moves straight on to the next action.
			GameManager.General.player.Shake(1000.0f);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.StopShakePlayer)
		{
			GameManager.General.player.StopShaking();
		}
		else if (currentActionType == MyEventActionType.ChangePlayer)
		{
			busy = false;
			GameManager.General.player.SetSpriteFromExtras(int.Parse(actions[0].value));
		}
		else if (currentActionType == MyEventActionType.SetPlayerDirection)
		{
			busy = false;
			GameManager.General.player.SetDirection((Direction)Enum.Parse(typeof(Direction), actions[0].value));
		}
		else if (currentActionType == MyEventActionType.SetPlayerAnimation)
		{
			busy = false;
			GameManager.General.player.SetAnimation(actions[0].value);
		}
		else if (currentActionType == MyEventActionType.SetPlayerShape)
		{
			GameManager.General.player.Transform((PlayerShape)Enum.Parse(typeof(PlayerShape), actions[0].value));
		}
		else if (currentActionType == MyEventActionType.JumpPlayer)
		{
			GameManager.General.player.Jump((Direction)Enum.Parse(typeof(Direction), actions[0].value));
		}
		else if (currentActionType == MyEventActionType.JumpPlayer2)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.General.player.Jump2(new Vector3(int.Parse(actionValue[0]), int.Parse(actionValue[1])));
		}
		else if (currentActionType == MyEventActionType.MovePlayer)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.General.player.Move((Direction)Enum.Parse(typeof(Direction), actionValue[0]), int.Parse(actionValue[1]));
		}
		else if (currentActionType == MyEventActionType.MovePlayer2)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.General.player.Move2(int.Parse(actionValue[0]), int.Parse(actionValue[1]));
		}
		else if (currentActionType == MyEventActionType.MovePlayer3)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.General.player.Move3(int.Parse(actionValue[0]), int.Parse(actionValue[1]));
		}
		else if (currentActionType == MyEventActionType.Delay)
		{
			// The parsed seconds go into delay. Busy stays set until the countdown in Update
			// reaches 0.
			delay = float.Parse(actions[0].value, System.Globalization.CultureInfo.InvariantCulture);
		}
		else if (currentActionType == MyEventActionType.ShowObject)
		{
			try
			{
				GameManager.Scene.GetDynamicObject(actions[0].value).Show();
			}
			catch (Exception e)
			{
				// A missing or failing object is only logged; the queue goes on because busy is
				// cleared below.
				print("Object " + actions[0].value + " doesn't exist (" + e + ").");
			}
			busy = false;
		}
		else if (currentActionType == MyEventActionType.HideObject)
		{
			try
			{
				GameManager.Scene.GetDynamicObject(actions[0].value).Hide();
			}
			catch (Exception e)
			{
				print("Object " + actions[0].value + " doesn't exist (" + e + ").");
			}
			busy = false;
		}
		else if (currentActionType == MyEventActionType.MoveObject)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.Scene.GetDynamicObject(actionValue[0]).Move((Direction)Enum.Parse(typeof(Direction), actionValue[1]), int.Parse(actionValue[2]), float.Parse(actionValue[3], System.Globalization.CultureInfo.InvariantCulture));
		}
		else if (currentActionType == MyEventActionType.JumpObject)
		{
			GameManager.Scene.GetDynamicObject(actions[0].value).Jump();
		}
		else if (currentActionType == MyEventActionType.ShakeObject)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.Scene.GetDynamicObject(actionValue[0]).Shake(float.Parse(actionValue[1], System.Globalization.CultureInfo.InvariantCulture));
		}
		else if (currentActionType == MyEventActionType.StartShakeObject)
		{
			GameManager.Scene.GetDynamicObject(actions[0].value).Shake(1000.0f);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.StopShakeObject)
		{
			GameManager.Scene.GetDynamicObject(actions[0].value).StopShaking();
		}
		else if (currentActionType == MyEventActionType.MoveCamera)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.General.camera.Move((Direction)Enum.Parse(typeof(Direction), actionValue[0]), int.Parse(actionValue[1]), float.Parse(actionValue[2], System.Globalization.CultureInfo.InvariantCulture));
		}
		else if (currentActionType == MyEventActionType.PlaySound)
		{
			GameManager.Audio.PlaySound(actions[0].value);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.PlaySoundShot)
		{
			GameManager.Audio.PlaySoundShot(actions[0].value);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.StopSound)
		{
			GameManager.Audio.StopSound();
			busy = false;
		}
		else if (currentActionType == MyEventActionType.PlayMusic)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.Audio.PlayMusic(int.Parse(actionValue[0]), actionValue[1], float.Parse(actionValue[2], System.Globalization.CultureInfo.InvariantCulture));
			busy = false;
		}
		else if (currentActionType == MyEventActionType.PauseMusic)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			// String comparison is case-sensitive, so only the exact text "true" turns the fade
			// on; "True" or anything else means an immediate change.
			GameManager.Audio.PauseMusic(int.Parse(actionValue[0]), actionValue[1] == "true");
			busy = false;
		}
		else if (currentActionType == MyEventActionType.ResumeMusic)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.Audio.ResumeMusic(int.Parse(actionValue[0]), actionValue[1] == "true");
			busy = false;
		}
		else if (currentActionType == MyEventActionType.StopMusic)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.Audio.StopMusic(int.Parse(actionValue[0]), actionValue[1] == "true");
			busy = false;
		}
		else if (currentActionType == MyEventActionType.ChangePartMusic)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			// Only sets the part's music field; nothing is played here.
			GameManager.Scene.GetPart(actionValue[0]).music = actionValue[1];
			busy = false;
		}
		else if (currentActionType == MyEventActionType.FadeOut)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			GameManager.General.camera.FadeOut(float.Parse(actionValue[0], System.Globalization.CultureInfo.InvariantCulture), (FadeColor)Enum.Parse(typeof(FadeColor), actionValue[1]));
			busy = false;
		}
		else if (currentActionType == MyEventActionType.FadeIn)
		{
			GameManager.General.camera.FadeIn(float.Parse(actions[0].value, System.Globalization.CultureInfo.InvariantCulture), 0.0f);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.WaveIncrease)
		{
			GameManager.General.camera.SetWave(true);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.WaveDecrease)
		{
			GameManager.General.camera.SetWave(false);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.ShakeCam)
		{
			GameManager.General.camera.Shake(float.Parse(actions[0].value, System.Globalization.CultureInfo.InvariantCulture));
		}
		else if (currentActionType == MyEventActionType.StartShakeCam)
		{
			// Shake(0) sets no timed stop, so the camera shakes until a StopShakeCam action runs.
			GameManager.General.camera.Shake(0.0f);
			busy = false;
		}
		else if (currentActionType == MyEventActionType.StopShakeCam)
		{
			GameManager.General.camera.StopShaking();
		}
		else if (currentActionType == MyEventActionType.EnableInteraction)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			// Each comma-separated name is handled separately, so one missing interaction is
			// logged and the rest still change.
			for (int i = 0; i < actionValue.Length; i++)
			{
				try
				{
					GameManager.Scene.GetInteraction(actionValue[i]).gameObject.SetActive(true);
				}
				catch (Exception e)
				{
					print("Interaction " + actionValue[i] + " doesn't exist (" + e + ").");
				}
			}
			busy = false;
		}
		else if (currentActionType == MyEventActionType.DisableInteraction)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			for (int i = 0; i < actionValue.Length; i++)
			{
				try
				{
					GameManager.Scene.GetInteraction(actionValue[i]).gameObject.SetActive(false);
				}
				catch (Exception e)
				{
					print("Interaction " + actionValue[i] + " doesn't exist (" + e + ").");
				}
			}
			busy = false;
		}
		else if (currentActionType == MyEventActionType.SetInteractionState)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			try
			{
				GameManager.Scene.GetInteraction(actionValue[0]).SetState(int.Parse(actionValue[1]));
			}
			catch (Exception e)
			{
				print("Interaction " + actionValue[0] + " doesn't exist (" + e + ").");
			}
			busy = false;
		}
		else if (currentActionType == MyEventActionType.NextInteractionState)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			for (int i = 0; i < actionValue.Length; i++)
			{
				try
				{
					GameManager.Scene.GetInteraction(actionValue[i]).NextState();
				}
				catch (Exception e)
				{
					print("Interaction " + actionValue[i] + " doesn't exist (" + e + ").");
				}
			}
			busy = false;
		}
		else if (currentActionType == MyEventActionType.PreviousInteractionState)
		{
			string[] actionValue = actions[0].value.Replace(" ", "").Split(',');
			for (int i = 0; i < actionValue.Length; i++)
			{
				try
				{
					GameManager.Scene.GetInteraction(actionValue[i]).PreviousState();
				}
				catch (Exception e)
				{
					print("Interaction " + actionValue[i] + " doesn't exist (" + e + ").");
				}
			}
			busy = false;
		}
		else if (currentActionType == MyEventActionType.UseDoor)
		{
			for (int i = 0; i < GameManager.Scene.doors.Length; i++)
			{
				// The first door whose name matches is used. Busy stays set, so the queue waits
				// until something else clears it.
				if (GameManager.Scene.doors[i].name == actions[0].value)
				{
					GameManager.Scene.doors[i].OnInteract();
					break;
				}
			}
		}
		else if (currentActionType == MyEventActionType.GenerateDateDialogBox)
		{
			string text = "Today's date is#";
			try
			{
				DateTime dateTime = DateTime.Now;
				switch (dateTime.Month)
				{
					case 1:
						text += "January ";
						break;
					case 2:
						text += "February ";
						break;
					case 3:
						text += "March ";
						break;
					case 4:
						text += "April ";
						break;
					case 5:
						text += "May ";
						break;
					case 6:
						text += "June ";
						break;
					case 7:
						text += "July ";
						break;
					case 8:
						text += "August ";
						break;
					case 9:
						text += "September ";
						break;
					case 10:
						text += "October ";
						break;
					case 11:
						text += "November ";
						break;
					case 12:
						text += "December ";
						break;
				}
				// The text is "Today's date is#" followed by the month name, day, a comma, the
				// year and "!". Only in September is an extra '#' placed before the year.
				text += dateTime.Day + ", " + (dateTime.Month == 9 ? "#" : "") + dateTime.Year + "!";
			}
			catch (Exception e)
			{
				print(e);
				// If reading the clock throws, this fixed sentence replaces the partly built text.
				text = "Today's date is#unknown!";
			}
			// The generated text is stored under the action's value as its id, replacing the one
			// from an earlier look at the date.
			GameManager.General.dialogTexts[actions[0].value] = new DialogText(actions[0].value, "You", text);
			busy = false;
		}

		// The action is removed only after it has run, so throughout DoAction actions[0] is the
		// current action.
		actions.RemoveAt(0);
		if (!busy)
		{
			// Re-entering Update within the same frame starts the next action, or ends the event
			// if the queue is now empty.
			Update();
		}
	}

	public void Begin(string id)
	{
		if (!progress)
		{
			progress = true;
			GameManager.General.state = GameState.Event;
			GameManager.General.camera.CenterToPlayer();
			AddActions(id);
		}
	}

	/// <summary>
	/// Drops all pending actions and any running delay at once. It leaves GameManager.General.state
	/// unchanged and does not undo effects already started.
	/// </summary>
	public void Stop()
	{
		progress = false;
		busy = false;
		delay = 0.0f;
		actions = new List<MyEventAction>();
	}

	/// <summary>
	/// Expands SubEvent entries in place, depth first, so a sub-event's actions run where it
	/// appears in its parent. Example: a parent [A, Sub(x), B] with x = [C, D] queues A, C, D, B.
	/// </summary>
	public void AddActions(string id)
	{
		foreach (var item in GameManager.General.events[id].actions)
		{
			if (item.type == MyEventActionType.SubEvent)
			{
				AddActions(item.value);
			}
			else
			{
				actions.Add(item);
			}
		}
	}

}
