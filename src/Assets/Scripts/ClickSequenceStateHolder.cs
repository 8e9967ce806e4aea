/// <summary>
/// Keeps the step of a click sequence. It starts with nothing selected, and each click moves it to
/// the starting point, then the width point, then the height point. A click after the height point
/// wraps back to the starting point, not to nothing selected. revertClick steps back one stage, and
/// reset returns to the empty state.
/// </summary>
public class ClickSequenceStateHolder {
	private int stateSelected; // 0 is none, 1 top , 2 right, 3 down
	
	public ClickSequenceStateHolder(){
		this.reset();
	}
	
	public void reset() {
		this.stateSelected = DrawingState.NOTHING_SELECTED;
	}
	
	public void click() {
		// 0 becomes 1
		// 1 becomes 2
		// 2 becomes 3
		// 3 becomes 1
		switch(this.stateSelected) {
		case DrawingState.NOTHING_SELECTED: this.stateSelected = DrawingState.STARTING_POINT_SELECTED; break;
		case DrawingState.STARTING_POINT_SELECTED: this.stateSelected = DrawingState.WIDTH_POINT_SELECTED; break;
		case DrawingState.WIDTH_POINT_SELECTED: this.stateSelected = DrawingState.HEIGTH_POINT_SELECTED; break;
		case DrawingState.HEIGTH_POINT_SELECTED: this.stateSelected = DrawingState.STARTING_POINT_SELECTED; break;
		default: break;}
	}
	
	/// <summary>
	/// Any value without a case, including nothing selected, is left unchanged. After a wrap from
	/// the height point to the starting point, one revert goes to nothing selected, not back to the
	/// height point.
	/// </summary>
	public void revertClick() { // used for revision of clicking
		// 1 becomes 0
		// 2 becomes 1
		// 3 becomes 2
		switch(this.stateSelected) {
		case DrawingState.STARTING_POINT_SELECTED: this.stateSelected = DrawingState.NOTHING_SELECTED; break;
		case DrawingState.WIDTH_POINT_SELECTED: this.stateSelected = DrawingState.STARTING_POINT_SELECTED; break;
		case DrawingState.HEIGTH_POINT_SELECTED: this.stateSelected = DrawingState.WIDTH_POINT_SELECTED; break;
		default: break;}
	}
	
	public int getState() {
		return this.stateSelected;
	}
}
