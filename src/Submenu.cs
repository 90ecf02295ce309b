/*
 * Holds one menu panel with its first-item arrow position, its item count for wrapping and its row
 * spacing in 8-unit steps.
 */
using UnityEngine;

public class Submenu {
	public GameObject gameObject;
	
	public Vector3 arrowPosition;
	public int itemAmount;
	public int labelSpacing;
	
	public Submenu(GameObject gameObject, Vector3 arrowPosition, int itemAmount, int labelSpacing) {
		this.gameObject = gameObject;
		
		this.arrowPosition = arrowPosition;
		this.itemAmount = itemAmount;
		
		this.labelSpacing = labelSpacing;
	}
}
