public class ClickSequenceStateHolder {
	private int stateSelected; // 0 is none, 1 top , 2 right, 3 down
	
	public ClickSequenceStateHolder(){
		this.reset();
	}
	
	public void reset() {
		this.stateSelected = 0;
	}
	
	public void click() {
		// 0 becomes 1
		// 1 becomes 2
		// 2 becomes 3
		// 3 becomes 1
		switch(this.stateSelected) {
		case 0: this.stateSelected = 1; break;
		case 1: this.stateSelected = 2; break;
		case 2: this.stateSelected = 3; break;
		case 3: this.stateSelected = 1; break;
		default: break;}
	}
	
	public void revertClick() { // used for revision of clicking
		// 1 becomes 0
		// 2 becomes 1
		// 3 becomes 2
		switch(this.stateSelected) {
		case 1: this.stateSelected = 0; break;
		case 2: this.stateSelected = 1; break;
		case 3: this.stateSelected = 2; break;
		default: break;}
	}
	
	public int getState() {
		return this.stateSelected;
	}
}
