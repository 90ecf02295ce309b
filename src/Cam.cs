/*
 * Drives the camera rig. It fades a full-screen sprite, animates a wave material's width, shakes
 * the camera and interface, and either follows the player inside the current part's bounds or
 * slides a scripted distance. Fades and the wave advance in Update, while following and scripted
 * moves run in LateUpdate. Scripted moves and timed shakes clear GameManager.Event.busy when they
 * finish, which lets the event queue continue.
 */
using UnityEngine;

public class Cam : MonoBehaviour
{

	/// <summary>
	/// Starts as IdlingIn. FadeOut passes through FadingOut to IdlingOut, and FadeIn passes through
	/// Waiting and FadingIn back to IdlingIn.
	/// </summary>
	public FadeState fadeState = FadeState.IdlingIn;

	private new Camera camera;

	public Material waveMaterial;
	private bool waveIncreasing;
	private Transform interfaceElements;
	private SpriteRenderer fade;
	private float fadeTime;
	private float fadeDuration = 1.0f;

	private bool moving;
	private Direction moveDirection;
	private float moveSpeed;
	private int moveAmount;
	private int moveStart;

	private void Awake()
	{
		fade = transform.Find("Interface/Fade").GetComponent<SpriteRenderer>();
		camera = transform.Find("Camera").GetComponent<Camera>();
		interfaceElements = transform.Find("Interface");
	}

	public void FadeOut(float duration, FadeColor color)
	{
		fadeState = FadeState.FadingOut;
		fadeTime = 0.0f;
		fadeDuration = duration;
		fade.color = color == FadeColor.Black ? Color.black : Color.white;
		// The alpha is zeroed after the colour is picked, so the fade starts from fully clear.
		fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, fadeTime);
	}

	public void FadeIn(float duration, float delay)
	{
		fadeTime = 1.0f;
		fadeDuration = duration;
		fadeState = FadeState.Waiting;
		// Update ignores the Waiting state, so the overlay keeps its current alpha until the delay
		// ends.
		Invoke("FadeInvoke", delay);
	}

	private void FadeInvoke()
	{
		fadeState = FadeState.FadingIn;
	}

	private void Update()
	{
		if (fadeState == FadeState.FadingOut)
		{
			// Alpha rises by 1/duration per second, so a 0.5 s fade adds 2 × deltaTime each frame.
			// A duration of 0 gives an infinite step, which is clamped to 1 on the first frame.
			fadeTime += (1.0f / fadeDuration) * Time.deltaTime;
			fadeTime = Mathf.Min(fadeTime, 1.0f);
			fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, fadeTime);
			if (fadeTime == 1.0f)
			{
				fadeState = FadeState.IdlingOut;
			}
		}
		else if (fadeState == FadeState.FadingIn)
		{
			fadeTime -= (1.0f / fadeDuration) * Time.deltaTime;
			fadeTime = Mathf.Max(fadeTime, 0.0f);
			fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, fadeTime);
			if (fadeTime == 0.0f)
			{
				fadeState = FadeState.IdlingIn;
			}
		}

		// The width moves 9 units per second toward 20 while increasing and toward 0 otherwise, so
		// a full swing takes about 2.2 s.
		waveMaterial.SetFloat("_Width", Mathf.Clamp(waveMaterial.GetFloat("_Width") + (waveIncreasing ? 1 : -1) * 9.0f * Time.deltaTime, 0, 20));
	}

	private void LateUpdate()
	{
		var currentActionType = GameManager.Event.currentActionType;
		// The camera follows the player outside events and during player-moving or door actions.
		// Any other event action, such as MoveCamera, keeps the camera where that action put it.
		if (!GameManager.Event.progress || (GameManager.Event.progress && (currentActionType == MyEventActionType.MovePlayer || currentActionType == MyEventActionType.MovePlayer2 || currentActionType == MyEventActionType.JumpPlayer2 || currentActionType == MyEventActionType.UseDoor)))
		{
			CenterToPlayer();
		}
		if (moving)
		{
			switch (moveDirection)
			{
				case Direction.Up:
					transform.Translate(0.0f, moveSpeed * Time.deltaTime * 60.0f, 0.0f);
					// The position snaps exactly onto the target, so a large frame step cannot
					// overshoot the end of the move.
					if (transform.position.y >= moveStart + moveAmount)
					{
						transform.position = new Vector3(transform.position.x, moveStart + moveAmount);
						moving = false;
						GameManager.Event.busy = false;
					}
					break;
				case Direction.Down:
					transform.Translate(0.0f, -moveSpeed * Time.deltaTime * 60.0f, 0.0f);
					if (transform.position.y <= moveStart - moveAmount)
					{
						transform.position = new Vector3(transform.position.x, moveStart - moveAmount);
						moving = false;
						GameManager.Event.busy = false;
					}
					break;
				case Direction.Left:
					transform.Translate(-moveSpeed * Time.deltaTime * 60.0f, 0.0f, 0.0f);
					if (transform.position.x <= moveStart - moveAmount)
					{
						transform.position = new Vector3(moveStart - moveAmount, transform.position.y);
						moving = false;
						GameManager.Event.busy = false;
					}
					break;
				case Direction.Right:
					transform.Translate(moveSpeed * Time.deltaTime * 60.0f, 0.0f, 0.0f);
					if (transform.position.x >= moveStart + moveAmount)
					{
						transform.position = new Vector3(moveStart + moveAmount, transform.position.y);
						moving = false;
						GameManager.Event.busy = false;
					}
					break;
			}
		}
	}

	public void SetWave(bool value)
	{
		waveIncreasing = value;
	}

	public void StopWave()
	{
		waveMaterial.SetFloat("_Width", 0.0f);
	}

	/// <summary>
	/// A time of 0 sets no timed stop, so shaking continues until StopShaking is called.
	/// </summary>
	public void Shake(float time)
	{
		InvokeRepeating("Shaking", 0.0f, 0.01f);
		if (time != 0.0f)
		{
			Invoke("StopShaking", time);
		}
	}

	public void StartShaking()
	{
		InvokeRepeating("Shaking", 0.0f, 0.01f);
	}

	public void StopShaking()
	{
		// Returns the rig to rest. The camera keeps z = -1 so it stays in front of the sprites.
		// Only the shaking and its timed stop are cancelled, so a delayed FadeInvoke still runs.
		camera.transform.localPosition = Vector3.back;
		interfaceElements.localPosition = Vector3.zero;
		CancelInvoke("Shaking");
		CancelInvoke("StopShaking");
		GameManager.Event.busy = false;
	}

	private void Shaking()
	{
		// Each 0.01 s tick flips the camera's local x between -1 and 1, starting at -1 from rest,
		// and moves the interface by the same x.
		camera.transform.localPosition = new Vector3(camera.transform.localPosition.x == 0 ? -1.0f : camera.transform.localPosition.x * -1.0f, 0.0f, -1.0f);
		interfaceElements.localPosition = new Vector3(camera.transform.localPosition.x, 0.0f);
	}

	public void Move(Direction direction, int amount, float speed)
	{
		moving = true;
		moveDirection = direction;
		// Amount is in steps of 16 units, and speed is in units per 1/60 s frame. Example:
		// Move(Right, 2, 1.0f) from x 100.7 truncates moveStart to 100 and targets 132, which
		// takes about 32 frames at 60 fps.
		moveAmount = amount * 16;
		moveSpeed = speed;
		switch (moveDirection)
		{
			case Direction.Up:
				moveStart = (int)transform.position.y;
				break;
			case Direction.Down:
				moveStart = (int)transform.position.y;
				break;
			case Direction.Left:
				moveStart = (int)transform.position.x;
				break;
			case Direction.Right:
				moveStart = (int)transform.position.x;
				break;
		}
	}

	public void CenterToPlayer()
	{
		if (GameManager.General.player != null)
		{
			Vector3 pos = GameManager.General.player.transform.position;
			// X is the player's x plus 8, kept 80 units inside the part's left and right bounds. Y
			// is the player's y minus 8, kept 72 units inside an area running down from the part's
			// y minus boundaries.y over boundaries.height. Example: a part at x 0 with boundaries
			// x 0 and width 320 allows x from 80 to 240, so a player at x 10 gives 80.
			transform.position = new Vector3(
				Mathf.Clamp(pos.x + 8, GameManager.Scene.currentPart.transform.position.x + GameManager.Scene.currentPart.boundaries.x + 80, GameManager.Scene.currentPart.transform.position.x + GameManager.Scene.currentPart.boundaries.x + GameManager.Scene.currentPart.boundaries.width - 80),
				Mathf.Clamp(pos.y - 8, -(-GameManager.Scene.currentPart.transform.position.y + GameManager.Scene.currentPart.boundaries.y + GameManager.Scene.currentPart.boundaries.height) + 72, -(-GameManager.Scene.currentPart.transform.position.y + GameManager.Scene.currentPart.boundaries.y) - 72));
		}
	}
}
