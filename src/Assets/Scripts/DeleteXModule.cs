/*
 * Handles keyboard edits of the selected object on every frame unless Mouse.disable is set. Delete
 * or Backspace removes the object from the model and destroys its parent GameObject. B strips its
 * bottom and canvas elements. Both paths then clear the selection and update the flow.
 */
using UnityEngine;

public class DeleteXModule : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Mouse.disable)
		{
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.Backspace)) {
			if (GlobalAbstraction.instance.hasSelectedObject()) {
				// An object that has top children is never deleted.
				if (GlobalAbstraction.instance.getSelectedObject().getConfiguration().getTopChildren().Count > 0) {
					return;
				}
				// The object is removed from the model before its GameObject is destroyed.
				GlobalAbstraction.instance.removeObjectFromModel(GlobalAbstraction.instance.getSelectedObject());
				Destroy(GlobalAbstraction.instance.getSelectedObject().getParent());
				refresh();
			}
		}
		
		if (Input.GetKeyDown(KeyCode.B))
		{
			if (GlobalAbstraction.instance.hasSelectedObject())
			{
				if (GlobalAbstraction.instance.getSelectedObject().getConfiguration().hasBottomElement())
				{
					GlobalAbstraction.instance.getSelectedObject().removeBottom();
				}
				if (GlobalAbstraction.instance.getSelectedObject().getConfiguration().hasCanvasElement())
				{
					GlobalAbstraction.instance.getSelectedObject().removeCanvas();
				}
				refresh();
			}
		}
	}
	
	private void refresh ()
	{
		GlobalAbstraction.instance.clearSelectedObject();
		XSketchUtil.updateFlow();
	}
}
