/*
 * Serializable, so the inspector can edit it. Integer positions keep the tween endpoints on whole
 * units.
 */
using UnityEngine;

[System.Serializable]
public class UIElementState {	
	public Vector3Int position = Vector3Int.zero;
	public float alpha = 1f;
}
