/*
 * A Unity component that plays short scripted animations on its object: a sine-shaped hop, a slide
 * of a whole number of units in one direction, and a shake of its first child. Jump and Move only
 * set state, and Update advances at most one of them each frame, with the hop taking priority.
 * When an animation finishes, it clears GameManager.Event.busy.
 */
using UnityEngine;

public class DynamicObject : MonoBehaviour
{
	Transform child;
	public bool hideOnStart;

	// Jump
	bool jumping;
	float jumpTimer;
	
	// Move
	bool moving;
	Direction moveDirection;
	float moveSpeed;
	int moveAmount;
	int moveStart;
	
	void Awake()
	{
		if (transform.childCount > 0)
		{
			child = transform.GetChild(0);
		}
	}

	void Update()
	{
		if (jumping)
		{
			// The timer rises by 3 per second, so a hop lasts about a third of a second. Clamp01
			// makes it stop at exactly 1, which lets the end check use ==.
			jumpTimer = Mathf.Clamp01(jumpTimer + 3f * Time.deltaTime);
			// Sine over 0 to 180 degrees lifts the object from 0 to 10 and back. For example, a
			// timer of 0.5 gives sin 90 × 10 = 10.
			transform.localPosition = new Vector3(0,
				Mathf.Round(Mathf.Sin(jumpTimer * 180f * Mathf.Deg2Rad) * 10f));
			transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Floor(transform.localPosition.y));
			if (jumpTimer == 1)
			{
				jumping = false;
				GameManager.Event.busy = false;
			}
		}
		else if (moving)
		{
			switch (moveDirection)
			{
				case Direction.Up:
					// Scaling by 60 means speed is in units per frame at 60 frames per second.
					transform.Translate(0, moveSpeed * 60 * Time.deltaTime, 0);
					if (transform.position.y >= moveStart + moveAmount)
					{
						// Snaps any overshoot back onto the exact target.
						transform.position = new Vector3(transform.position.x, moveStart + moveAmount);
						moving = false;
						GameManager.Event.busy = false;
					}
					break;
				case Direction.Down:
					transform.Translate(0, -moveSpeed * 60 * Time.deltaTime, 0);
					if (transform.position.y <= moveStart - moveAmount)
					{
						transform.position = new Vector3(transform.position.x, moveStart - moveAmount);
						moving = false;
						GameManager.Event.busy = false;
					}
					break;
				case Direction.Left:
					transform.Translate(-moveSpeed * 60 * Time.deltaTime, 0, 0);
					if (transform.position.x <= moveStart - moveAmount)
					{
						transform.position = new Vector3(moveStart - moveAmount, transform.position.y);
						moving = false;
						GameManager.Event.busy = false;
					}
					break;
				case Direction.Right:
					transform.Translate(moveSpeed * 60 * Time.deltaTime, 0, 0);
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

	public void SetReady()
	{
		if (hideOnStart)
		{
			gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void Jump()
	{
		jumping = true;
		jumpTimer = 0;
	}

	public void Move(Direction direction, int amount, float speed)
	{
		moving = true;
		moveDirection = direction;
		moveAmount = amount;
		moveSpeed = speed;
		switch (moveDirection)
		{
			case Direction.Up:
				// The int cast truncates the start position, so y = 2.7 becomes 2, and moving Up
				// by 3 ends at 5.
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

	public void Shake(float time)
	{
		Invoke("StopShaking", time);
		InvokeRepeating("Shaking", 0, 0.01f);
	}

	public void StopShaking()
	{
		if (child != null)
		{
			child.localPosition = Vector3.zero;
		}
		// Cancels every pending Invoke on this component, including the repeating Shaking call.
		CancelInvoke();
		GameManager.Event.busy = false;
	}

	void Shaking()
	{
		if (child != null)
		{
			// Flips the child's x between -1 and 1 every 0.01 seconds, starting at -1 from rest.
			child.localPosition = new Vector3(child.localPosition.x == 0 ? -1 : child.localPosition.x * -1, 0);
		}
	}
}
