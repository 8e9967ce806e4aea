/*
 * Sets XSketchUtil's trigger to print the list of materials and marks the next mouse click as
 * consumed.
 */
using UnityEngine;

public class PrintMaterialsAction : MenuAction {

	public PrintMaterialsAction() {
		
	}

	public void initialize() {

	}

	public void execute() {
		
		Mouse.consumeNextClick = true;
		
		Mouse.disable = true;
		
		XSketchUtil.printListOfMaterialsTrigger = true;
		
		Mouse.disable = false;

	}

}
