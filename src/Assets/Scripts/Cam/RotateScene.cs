/*
 * Sizes a floor object from the StartupWizard width and length sliders and keeps that size in step
 * every frame. It also swaps the object's grid material to match whichever grid toggle is set,
 * sets texture tiling and offset, and spins the object around world up. Each slider unit becomes
 * 10 units of local scale on X and Z, and Y is left as it is.
 */
using UnityEngine;

public class RotateScene : MonoBehaviour
{
    private Vector3 scale;
    private Vector2 mainTextureScale;
    private Vector2 offset;

    void Start() {
        // Slider value 3 gives a local X scale of 30, and the texture tiles 3 times across that
        // axis.
        this.transform.localScale = new Vector3(StartupWizard.getWidthSliderValue() * 10, this.transform.localScale.y, StartupWizard.getLengthSliderValue() * 10);
        transform.GetComponent<Renderer>().material.mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue(), StartupWizard.getLengthSliderValue());
    }

    void Update () {
        scale = new Vector3(StartupWizard.getWidthSliderValue() * 10, this.transform.localScale.y, StartupWizard.getLengthSliderValue() * 10);
        if(!this.transform.localScale.Equals(scale)) {
            this.transform.localScale = scale;
        }

        // Offset is cleared every frame and becomes nonzero only in the 15x15 branch.
        offset = new Vector2(0, 0);
        // The branches are checked in order 10, 15, 20, 25. Each runs only when its toggle is set
        // and the current material's name differs from the target's.
        if (StartupWizard.toggle10x10 && !transform.GetComponent<Renderer>().material.name.Equals(Configuration.grid10x10Material.name)) {
            transform.GetComponent<Renderer>().material = Configuration.grid10x10Material;
            mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue(), StartupWizard.getLengthSliderValue());

        } else if (StartupWizard.toggle15x15 && !transform.GetComponent<Renderer>().material.name.Equals(Configuration.grid15x15Material.name)) {
            transform.GetComponent<Renderer>().material = Configuration.grid15x15Material;
            // For the 15x15 grid, tiling is divided by 1.5. The offset is that value modulo 3,
            // e.g. width 5 gives 3.333 % 3 = 0.333.
            mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue() / 1.5f, StartupWizard.getLengthSliderValue() / 1.5f);
            float x = (StartupWizard.getWidthSliderValue() / 1.5f) % 3;
            float y = (StartupWizard.getLengthSliderValue() / 1.5f) % 3;
            offset = new Vector2(x, y);

        } else if (StartupWizard.toggle20x20 && !transform.GetComponent<Renderer>().material.name.Equals(Configuration.grid20x20Material.name)) {
            transform.GetComponent<Renderer>().material = Configuration.grid20x20Material;
            mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue(), StartupWizard.getLengthSliderValue());
             
        } else if (StartupWizard.toggle25x25 && !transform.GetComponent<Renderer>().material.name.Equals(Configuration.grid25x25Material.name)) {
            transform.GetComponent<Renderer>().material = Configuration.grid25x25Material;
            mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue(), StartupWizard.getLengthSliderValue());
        }

        transform.GetComponent<Renderer>().material.mainTextureScale = mainTextureScale;
        transform.GetComponent<Renderer>().material.mainTextureOffset = offset;
        // Turns 20 degrees per second around world Y. Time.deltaTime makes the speed independent
        // of frame rate.
        transform.Rotate(Vector3.up * Time.deltaTime * 20, Space.World);
    }
}
