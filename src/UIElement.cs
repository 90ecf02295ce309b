/*
 * Tweens an object between states set in the inspector. MoveTo picks a target and duration, and
 * Update advances normalized time. Position follows an eased curve and is rounded to whole units,
 * while alpha fades linearly. On arrival the target becomes the new origin.
 */
using UnityEngine;

public class UIElement : MonoBehaviour {
	private bool changing;
	private UIEasingMode easingMode = UIEasingMode.InOut;
	
	public int originState;
	private int destinationState;
	
	public UIElementState[] states;
	
	private SpriteRenderer spriteRenderer;
	
	private float duration, time;
	
	private void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		if(spriteRenderer != null) {
			spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, states[originState].alpha);
		}
		
		transform.localPosition = states[originState].position;
	}
	
	private void Update() {
		if(changing) {
			// Time runs from 0 to 1 over duration seconds and is clamped, so the exact check for 1
			// below is reached.
			time = Mathf.Clamp01(time + Time.deltaTime / duration);
			
			float x = states[originState].position.x + CalculateTime() * (states[destinationState].position.x - states[originState].position.x);
			float y = states[originState].position.y - CalculateTime() * (states[originState].position.y - states[destinationState].position.y);
			
			transform.localPosition = new Vector3(Mathf.Round(x), Mathf.Round(y));
			
			if(spriteRenderer != null) {
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp(states[originState].alpha, states[destinationState].alpha, time));
			}
			
			if(time == 1f) {
				originState = destinationState;
				changing = false;
			}
		}
	}
	
	public void MoveTo(int state, float duration, UIEasingMode mode) {
		easingMode = mode;
		
		destinationState = state;
		changing = true;
		
		this.duration = duration;
		time = 0f;
	}
	
	public bool IsChanging() {
		return changing;
	}
	
	// This isn't done very nicely, but works
	private float CalculateTime() {
		if(easingMode == UIEasingMode.In) {
			return time * time;
		}
		else if(easingMode == UIEasingMode.Out) {
			return time * (2f - time);
		}
		else if(easingMode == UIEasingMode.InOut) {
			if(time < 0.5f) {
				return 2 * time * time;
			}
			else {
				return -1f + (4f - 2f * time) * time;
			}
		}
		
		return time;
	}
}
