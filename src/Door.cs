/*
 * Hands the destination door to the scene controller for a part switch, shows an optional
 * open-door sprite, and hides it 1.5 seconds later, playing one sound on use and another on
 * hiding.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
	public HitRegion hitRegion;
	private SpriteRenderer graphics;
	public Door destination;
	public Vector2 exitOffset;
	public Direction exitDirection;
	public bool showOpenDoor;
	public string sound1;
	public string sound2;

	void Awake()
	{
		hitRegion = GetComponent<HitRegion>();
		graphics = GetComponentInChildren<SpriteRenderer>();
	}

	public void OnInteract()
	{
		GameManager.Scene.SwitchPart(destination);

		if (showOpenDoor)
			graphics.enabled = true;
		// This is scheduled even when showOpenDoor is false, so sound2 still plays after the
		// delay.
		Invoke("HideOpenDoor", 1.5f);
		if (sound1 != "")
			GameManager.Audio.PlaySound(sound1);
	}

	private void HideOpenDoor()
	{
		graphics.enabled = false;

		if (sound2 != "")
			GameManager.Audio.PlaySound(sound2);
	}
}
