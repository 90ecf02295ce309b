/*
 * Highlights a menu entry: when selected, its letters turn white and bob in a wave from Update;
 * when deselected, they turn grey and lie flat.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class MenuOption : MonoBehaviour {
	UILabel label;
	float counter = 0f;
	bool isSelected = false;
	
	void Awake () {
		label = GetComponent<UILabel> ();
	}
	
	void Update () {
		if (isSelected) {
			// Advances the wave phase by a fixed step each frame; letter i is offset by i radians,
			// and rounding makes each y exactly -1, 0 or 1.
			counter += 0.2f;
			for (int i = 0; i < label.letters.Count; i++)
				label.letters[i].transform.localPosition = new Vector3(label.letters[i].transform.localPosition.x,
																		Mathf.Round(Mathf.Sin(counter + i)));
		}
	}

	public void SetSelected(bool state){
		isSelected = state;
		for (int i = 0; i < label.letters.Count; i++) {
			label.letters[i].color = isSelected ? Color.white : Color.grey;
			// Resets every letter to y 0 so a deselected label never stays mid-wave.
			label.letters[i].transform.localPosition = new Vector3(label.letters[i].transform.localPosition.x, 0);
		}
	
	}
}
