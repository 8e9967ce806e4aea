/*
 * Sizes a grid floor and picks its grid material from StartupWizard, at Start and whenever
 * updateSceneDimensions is called again. The first set toggle among 10x10, 15x15 and 20x20 picks
 * the material, with 25x25 as the fallback. The width and length sliders then scale the object and
 * its texture tiling.
 */
using UnityEngine;

public class AdjustSceneDimensions : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		updateSceneDimensions();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void updateSceneDimensions() {

		if (StartupWizard.toggle10x10) {

			this.transform.GetComponent<Renderer>().material = Configuration.grid10x10Material;

		} else if (StartupWizard.toggle15x15) {

			this.transform.GetComponent<Renderer>().material = Configuration.grid15x15Material;

		} else if (StartupWizard.toggle20x20) {

			this.transform.GetComponent<Renderer>().material = Configuration.grid20x20Material;

		} else {

			this.transform.GetComponent<Renderer>().material = Configuration.grid25x25Material;

		}

		// A zero width leaves scale and texture tiling unchanged, so only the material is swapped.
		if (StartupWizard.getWidthSliderValue() != 0) {

			this.transform.localScale = new Vector3(StartupWizard.getWidthSliderValue()*10f,this.transform.localScale.y,StartupWizard.getLengthSliderValue()*10f);

			if (StartupWizard.toggle15x15) {

				// Example: width 6 and length 9 give a localScale of 60 by 90, a texture scale of
				// 4 by 6 and an offset of 4%3=1 by 6%3=0.
				this.transform.GetComponent<Renderer>().material.mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue()/1.5f,StartupWizard.getLengthSliderValue()/1.5f);

				float xremainder = StartupWizard.getWidthSliderValue()/1.5f%3f;

				float yremainder = StartupWizard.getLengthSliderValue()/1.5f%3f;
			
				this.transform.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(xremainder,yremainder);

			} else {

				this.transform.GetComponent<Renderer>().material.mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue(),StartupWizard.getLengthSliderValue());

				this.transform.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(0f, 0f);
			}
		}
	}
}
