/*
 * Shows the startup form where the user picks floor length and width, module system type, maximum
 * module length, units and sketch title, then loads the main level. Values live in static fields
 * so later code can read them through the getters and setters after the level change. OnGUI
 * redraws the whole form each frame, stacking boxes downward by accumulating top and height, and
 * snaps slider values to allowed steps. Start resets every value, so settings from an earlier
 * visit are discarded.
 */
using UnityEngine;
using System.Collections;

public class StartupWizard : MonoBehaviour 
{
	public GUISkin startupSkin;
	public GUISkin startBuildingGUISkin;
	public Texture xsketchLogo;
	public Texture xmoduleLogo;

	/// <summary>
	/// Each US field holds 40 times the matching metric value: the getters divide by 40 and the
	/// setters multiply by 40, so 200 maps to 5.
	/// </summary>
	private static float lengthSliderValue =  5f;
	private static float widthSliderValue =  5f;
	private static float lengthSliderValueUS =  200;
	private static float widthSliderValueUS =  200;
	private static float maxLengthSliderValue = 100f;
	private static float maxLengthSliderValueUS =  40f ;
	/// <summary>
	/// Exactly one of these flags is set each frame from selectedIndex in OnGUI.
	/// </summary>
	public static bool toggle10x10 = true;
	public static bool toggle15x15 = false;
	public static bool toggle20x20 = false;
	public static bool toggle25x25 = false;
	public static bool metric = true;
	public static bool us = false;
	public static string sketch_title = "Default sketch title";

	private static float startposLeft = 25f;
	private static float width = 250f;

	private static float verticalspace = 7f;
	/// <summary>
	/// Row of the system-type grid; it starts at 0, matching the 10x10 default.
	/// </summary>
	private int selectedIndex;
	
	void Start()
	{
		Configuration.loadImages();
		// Overwrites the field initializers, including an empty sketch title in place of the
		// default text.
		resetValue();
	}
	void Update()
	{

	}
	void OnGUI() 
	{
		// top is advanced inside each Rect through assignment expressions, so every control's
		// position depends on those drawn before it; reordering calls shifts the layout.
		float top=100f;
		float height=-1;

		//set the starting point
		GUI.skin=startupSkin;
		GUI.DrawTexture(new Rect(Screen.width-xmoduleLogo.width,50,xmoduleLogo.width,xmoduleLogo.height),xmoduleLogo);
		GUI.DrawTexture(new Rect(startposLeft, 25,xsketchLogo.width,xsketchLogo.height),xsketchLogo);
		//begin first box
		GUI.Box(new Rect(startposLeft,top,width,height=150),string.Empty);
		
		GUI.Label(new Rect(startposLeft+20 ,top=top+5,250,height=30), Configuration.WIZARD_DIMENSION_TITLE_TEXT);
		
		if (metric == true)
		{
			//row1
			GUI.Label(new Rect(startposLeft+20, top=top+27,100,height=30), Configuration.WIZARD_LENGTH_TEXT);
			
			//row1a
			GUI.TextField(new Rect(startposLeft+150,top,40,height=20), string.Empty+lengthSliderValue);
		}
		else
		{
			//row1
			GUI.Label(new Rect(startposLeft+20, top=top+27,100,height=30), Configuration.WIZARD_LENGTH_TEXT_US);
			
			//row1a
			GUI.TextField(new Rect(startposLeft+150,top,40,height=20), string.Empty+lengthSliderValueUS);
		}
		
		//row2
		if(metric==true)
		{
			lengthSliderValue = GUI.HorizontalSlider( new Rect(startposLeft+20,top=top+27,170,height=30), lengthSliderValue, Configuration.MIN_SIZE_OF_FLOOR, Configuration.MAX_SIZE_OF_FLOOR );
			// Metric floor sizes are kept as whole numbers.
			lengthSliderValue = Mathf.RoundToInt(lengthSliderValue );
		}
		else
		{
			float temp=GUI.HorizontalSlider( new Rect(startposLeft+20,top=top+27,170,height=30), lengthSliderValueUS, Configuration.MIN_SIZE_OF_FLOOR_US, Configuration.MAX_SIZE_OF_FLOOR_US );
			temp = Mathf.RoundToInt(temp );
			// US sizes snap down to a multiple of 40, e.g. 230 becomes 230 − 30 = 200.
			if(temp % 40 == 0)
			{
				lengthSliderValueUS = temp;
			}
			else
			{
				lengthSliderValueUS = temp - (temp%40);
			}

		}
		//row3
		if(metric == true)
		{
			// The −10 pulls this label closer to the slider above it.
			GUI.Label(new Rect(startposLeft+20, top=top+27-10,100,height=30), Configuration.WIZARD_WIDTH_TEXT);
			
			//row3a
			GUI.TextField(new Rect(startposLeft+150,top,40,height=20), string.Empty+widthSliderValue);
		}
		else
		{
			GUI.Label(new Rect(startposLeft+20, top=top+27-10,100,height=30), Configuration.WIZARD_WIDTH_TEXT_US);
			
			//row3a
			GUI.TextField(new Rect(startposLeft+150,top,40,height=20), string.Empty+widthSliderValueUS);
		}
		//row4
		
		if(metric == true)
		{
			widthSliderValue = GUI.HorizontalSlider( new Rect(startposLeft+20, top=top+27,170,height=30), widthSliderValue, Configuration.MIN_SIZE_OF_FLOOR, Configuration.MAX_SIZE_OF_FLOOR );
			widthSliderValue = Mathf.RoundToInt(widthSliderValue );
		}
		else
		{
			float temp=GUI.HorizontalSlider( new Rect(startposLeft+20, top=top+27,170,height=30), widthSliderValueUS, Configuration.MIN_SIZE_OF_FLOOR_US, Configuration.MAX_SIZE_OF_FLOOR_US );
			temp = Mathf.RoundToInt(temp );
			if(temp % 40 == 0)
			{
				widthSliderValueUS = temp;
			}
			else
			{
				widthSliderValueUS = temp-(temp%40);
			}
			
		}
		//row5
		if(metric)
		{
			// Shows width times length in the current unit's raw values, e.g. 5 × 5 = 25 metric or
			// 200 × 200 = 40000 US.
			GUI.Label(new Rect(startposLeft+20, top=top+27-10,200,height=30),Configuration.WIZARD_SQUAREFEET_TEXT+(widthSliderValue*lengthSliderValue));
		}
		else
		{
			GUI.Label(new Rect(startposLeft+20, top=top+27-10,200,height=30),Configuration.WIZARD_SQUAREFEET_TEXT_US+(widthSliderValueUS*lengthSliderValueUS));
			
		}
		
		// height still holds the last label's 30, so the next box starts below it plus the
		// spacing.
		top=top+height+verticalspace;
		
		//row6
		
		GUI.Box(new Rect(startposLeft,top,width,height=150),string.Empty);
		
		GUI.Label(new Rect(startposLeft +20,top=top+5,width,height=30), Configuration.WIZARD_CHOOSE_SYSTEM_TYPE_TEXT);
		
		string[] contents={Configuration.WIZARD_TYPE_OF_SYSTEM_10_X_10, Configuration.WIZARD_TYPE_OF_SYSTEM_15_X_15, Configuration.WIZARD_TYPE_OF_SYSTEM_20_X_20, Configuration.WIZARD_TYPE_OF_SYSTEM_25_X_25  };
	
		// One column of four rows.
		selectedIndex=GUI.SelectionGrid(new Rect(startposLeft+20,top=top+30, 180, height=100), selectedIndex, contents, 1);

	
		// Clearing all four flags before setting one keeps exactly one true; any index other than
		// 0 to 2 selects 25x25.
		toggle10x10=false;
		toggle15x15=false;
		toggle20x20=false;
		toggle25x25=false;
		
		if (selectedIndex == 0)
		{
			toggle10x10 = true;
		} 
		else if (selectedIndex == 1)
		{
			toggle15x15 =true;
		}
		else if (selectedIndex==2)
		{
			toggle20x20=true;
		}
		else
		{
			toggle25x25=true;
		}
		
		top=top+height+15+verticalspace;
		GUI.Box(new Rect(startposLeft,top,width,height=80),string.Empty);
		
		GUI.Label(new Rect(startposLeft +20,top=top+5,width,height=30), Configuration.WIZARD_CHOOSE_MAX_LENGTH_TEXT);
		
		//row1
		if(metric == true)
		{
			GUI.Label(new Rect(startposLeft+20, top=top+23,100,height=30), Configuration.WIZARD_MAX_LENGTH_TEXT);
		}
		else
		{
			GUI.Label(new Rect(startposLeft+20, top=top+23,100,height=30), Configuration.WIZARD_MAX_LENGTH_TEXT_US);
		}
		if(metric == true)
		{
			// This text field only displays the value; its return is not stored.
			GUI.TextField(new Rect(startposLeft+150,top+3,40,height=20), string.Empty + maxLengthSliderValue);
			
			// Slider bounds depend on the chosen system type.
			if(toggle10x10)
			{
				maxLengthSliderValue = GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValue, Configuration.CROSSWIRE_SMALLEST_MODULE_SIZE , Configuration.CROSSWIRE_LARGEST_MODULE_SIZE);
			}
			else if(toggle15x15)
			{
				maxLengthSliderValue = GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValue, Configuration.OEM_SMALLEST_MODULE_SIZE , Configuration.OEM_LARGEST_MODULE_SIZE);
			}
			else if(toggle20x20)
			{
				maxLengthSliderValue = GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValue, Configuration.TRUSSWIRE_SMALLEST_MODULE_SIZE , Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE);
			}
			else
			{
				maxLengthSliderValue = GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValue, Configuration.TECHWIRE_SMALLEST_MODULE_SIZE , Configuration.TECHWIRE_LARGEST_MODULE_SIZE);
			}
			// Rounds to the nearest 10, e.g. 137 → 13.7 → 14 → 140, before system-specific
			// snapping.
			maxLengthSliderValue = Mathf.Round(maxLengthSliderValue / 10f);
			maxLengthSliderValue *= 10f;
			
			adjustLengthOptionsBasedOnSystemType();
		}
		else
		{
			GUI.TextField(new Rect(startposLeft+150,top+3,40,height=20), string.Empty+maxLengthSliderValueUS);
			float temp;
			if(toggle10x10)
			{
				temp = GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValueUS, Configuration.CROSSWIRE_SMALLEST_MODULE_SIZE_US , Configuration.CROSSWIRE_LARGEST_MODULE_SIZE_US);
				
			}
			else if(toggle15x15)
			{
				temp = GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValueUS, Configuration.OEM_SMALLEST_MODULE_SIZE_US , Configuration.OEM_LARGEST_MODULE_SIZE_US);
			}
			else if(toggle20x20)
			{
				temp = GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValueUS, Configuration.TRUSSWIRE_SMALLEST_MODULE_SIZE_US , Configuration.TRUSSWIRE_LARGEST_MODULE_SIZE_US);
			}
			else
			{
				temp= GUI.HorizontalSlider( new Rect(startposLeft+20 , top = top+30, 170, height = 30) , maxLengthSliderValueUS, Configuration.TECHWIRE_SMALLEST_MODULE_SIZE_US , Configuration.TECHWIRE_LARGEST_MODULE_SIZE_US);
			}
			// A US value is accepted only if divisible by 4 (10x10) or 8 (other systems);
			// otherwise the previous value stays, so the slider moves in those steps.
			temp = Mathf.Round(temp);
			
			if(toggle10x10)
			{
				if(temp % 4 == 0)
				{
					 maxLengthSliderValueUS = temp;
				}
			}
			else 
			{
				if(temp % 8==0)
				{
					maxLengthSliderValueUS = temp;
				}
			}
		}
		
		//border
		top=top+verticalspace+22;
		GUI.Box(new Rect(startposLeft,top,width,height=60),string.Empty);
		
		GUI.Label(new Rect(startposLeft +20,top=top+5,width,height=45), Configuration.WIZARD_CHOOSE_UNITS_TEXT);
		
		// Reading metric, deriving us, letting the US toggle override, then deriving metric back
		// keeps the two toggles mutually exclusive, so clicking either switches units.
		metric=GUI.Toggle(new Rect(startposLeft+20,top=top+23, 75, height=20), metric, Configuration.WIZARD_METRIC_UNITS_TEXT);
		us=!metric;
		us=GUI.Toggle(new Rect(startposLeft+120,top, 75, height=20), us, Configuration.WIZARD_US_UNITS_TEXT);
		metric=!us;
		
		//border
		top=top+height+10+verticalspace;
		GUI.Box(new Rect(startposLeft,top=top+3,width,height=60),string.Empty);
		
		GUI.Label(new Rect(startposLeft +20,top=top+7,width,height=30), Configuration.WIZARD_SKETCH_TITLE_TEXT);
		sketch_title=GUI.TextField(new Rect(startposLeft+20, top=top+23,200,height=20), sketch_title);

		
		//boarder
		top=top+height+10+verticalspace;
		
		GUI.skin = startBuildingGUISkin;
		// PingPong(Time.time*2, 1) goes from 0 to 1 in half a second and back, so the button text
		// pulses between the two colours once per second.
		startBuildingGUISkin.button.normal.textColor = Color.Lerp(Configuration.START_BUTTON_HIGHLIGHT_COLOR1, Configuration.START_BUTTON_HIGHLIGHT_COLOR2, Mathf.PingPong(Time.time *2, 1));
		if(GUI.Button(new Rect(startposLeft,top=top+3,width,height=30), Configuration.WIZARD_EXIT))
		{
			// Runs as a coroutine so the fade can finish before the level loads.
			StartCoroutine(loadNewLevel());
		}
		
		
		// Restores an opaque white GUI tint.
		GUI.color = new Color(1,1,1,1f);
		
	}
	//load the main scene and start the fade in process
	IEnumerator loadNewLevel()
	{
		Fade.In();
		
		Fade fade = (Fade) FindObjectOfType(typeof(Fade));
		// A Fade component must exist in the scene for its fadeTime to be read here.
		yield return new WaitForSeconds(fade.fadeTime); // the fade scripts default fadeTime

		Application.LoadLevel(Configuration.XMODULE_LEVEL_NAME);
	}
	//check the toggle fields by the max length of the module
	private void adjustLengthOptionsBasedOnSystemType()
	{
		// 10x10 values, already multiples of 10, snap to fixed steps: 160 → 150, 170 or 180 → 180,
		// 190 and up → 200; 150 and below are kept.
		if(toggle10x10)
		{
			// 10 x 10
			if( maxLengthSliderValue > 150f && maxLengthSliderValue < 165f)
			{
				maxLengthSliderValue = 150f;
			}
			else if( maxLengthSliderValue >= 165f && maxLengthSliderValue < 190f)
			{
				maxLengthSliderValue = 180f;
			}
			else if( maxLengthSliderValue >= 190f)
			{
				maxLengthSliderValue = 200f;
			}
		}
		else if(toggle15x15)
		{
			//15 x15
			maxLengthSliderValue = Mathf.Round(maxLengthSliderValue / 15f);
			// Rounds to the nearest 15, e.g. 140 → 9.33 → 9 → 135; a result of 0 becomes 30.
			maxLengthSliderValue *= 15f;
			if (maxLengthSliderValue == 0)
			{
				maxLengthSliderValue = 30f;
			}
		}
		else if(toggle20x20)
		{
			// 20 x 20
			maxLengthSliderValue = Mathf.Round(maxLengthSliderValue / 20f);
			// Same with steps of 20, e.g. 130 → 6.5 → 6 (Mathf.Round picks the even neighbour) →
			// 120; 0 becomes 40.
			maxLengthSliderValue *= 20f;
			if (maxLengthSliderValue == 0)
			{
				maxLengthSliderValue = 40f;
			}
		}
		else
		{
			// 25x25
			maxLengthSliderValue = Mathf.Round(maxLengthSliderValue / 25f);
			// Same with steps of 25, e.g. 140 → 5.6 → 6 → 150; 0 becomes 50.
			maxLengthSliderValue *= 25f;
			if (maxLengthSliderValue == 0)
			{
				maxLengthSliderValue = 50f;
			}
		}
	}
	/// <summary>
	/// Restores the field-initializer defaults except the sketch title, which becomes empty;
	/// selectedIndex belongs to the instance and is not touched.
	/// </summary>
	public static void resetValue()
	{
		lengthSliderValue =  5f;
		widthSliderValue =  5f;
		lengthSliderValueUS =  200;
		widthSliderValueUS =  200;
		maxLengthSliderValue = 100f;
		maxLengthSliderValueUS = 40f;
		toggle10x10 = true;
		toggle15x15 = false;
		toggle20x20 = false;
		toggle25x25 = false;
		metric = true;
		us = false;
		sketch_title = string.Empty;
	}
	public static float getLengthSliderValue()
	{
		// Returns the length in metric terms; a US value of 200 yields 5.
		return metric ? lengthSliderValue : (lengthSliderValueUS/40);
	}
	
	public static float getWidthSliderValue()
	{
		if(metric)
		{
			return widthSliderValue;
		}
		else
		{
			return (widthSliderValueUS/40);
		}
	}

	public static void setLengthSliderValue(float lengthSliderValue)
	{
		StartupWizard.lengthSliderValue = lengthSliderValue;
		// Stores both unit forms so switching units keeps the same size.
		StartupWizard.lengthSliderValueUS = lengthSliderValue * 40;
	}

	public static void setWidthSliderValue(float widthSliderValue)
	{
		StartupWizard.widthSliderValue = widthSliderValue;
		StartupWizard.widthSliderValueUS = widthSliderValue * 40;
	}
	
	public static float getMaxLengthSliderValue()
	{
		
		if(metric)
		{
			return maxLengthSliderValue;
		}
		else
		{
			// The US max length is converted with US_MEASURES_CONSTANT; setMaxLengthSliderValue
			// divides by the same constant, so the pair round-trips.
			return maxLengthSliderValueUS * Configuration.US_MEASURES_CONSTANT;
		}
	}

	public static void setMaxLengthSliderValue(float maxLengthSliderValue)
	{
		StartupWizard.maxLengthSliderValue = maxLengthSliderValue;
		StartupWizard.maxLengthSliderValueUS = maxLengthSliderValue / Configuration.US_MEASURES_CONSTANT;
	}
}
