using UnityEngine;

public class Mouse {

	private float clickTime;
	private float delayTime;
	public static bool disable;
	private int inputType;
	private float delay = 0.3f;
	/// <summary>
	/// Static, so one consumed click is shared across all instances.
	/// </summary>
	public static bool consumeNextClick = false;
	
	public Mouse(int inputType) {
		this.inputType = inputType;
	}
	
	public Mouse(int inputType, float delay) {
		this.inputType = inputType;
		this.delay = delay;
	}

	public bool isClick() {
		if (disable) {
			return false;
		}

		// Poll every frame: the press is seen only in its own frame, so a skipped frame leaves
		// clickTime stale.
		if (Input.GetMouseButtonDown(inputType)) {
			clickTime = Time.time;
		}

		if( Input.GetMouseButtonUp(inputType) && (Time.time - clickTime <= delay) ) {
			// Used to fix a context panel bug that blocks the next mouse input after
			// exiting the corresponding panel
			if(consumeNextClick) {
				consumeNextClick = false;
				return false;
			}
			return true;
		}

		return false;
	}

	// DON'T USE IT FOR DRAG EVENT THEN USE IT FOR CLICK EVENT
	public bool isDrag() {
		if (disable) {
			return false;
		}

		if (Input.GetMouseButtonDown(inputType)) {
			delayTime = Time.time;
		}
		
		// A hold counts as a drag only after delay, e.g. 0.3s; shorter holds are clicks.
		if( Input.GetMouseButton(inputType) && (Time.time - delayTime > delay) ) {
			return true;
		}
	
		return false;
	}
	
}
