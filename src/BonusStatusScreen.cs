/*
 * Controls a status overlay camera that shows either pick text or a button, plays skull and
 * princess transition animations, and feeds a win meter. The show paths enable the camera, but
 * only HideAll disables it. Start records the button's local position, which ShowButton restores
 * on every call, and then hides everything.
 */
using UnityEngine;

public class BonusStatusScreen : MonoBehaviour {

	public SpriteGameObject buttonBase;
	public float buttonYOffset = -100;
	public ButtonScript button;

	public SpriteGameObject pickText;
	
	public SpriteGameObject skullTransition;
	public SpriteGameObject princessTransition;
	public Bangup winMeter;

	int creditsWon = 0;
	public int CreditsWon
	{
		get{return creditsWon;}
		// The rate is half the total, clamped to 10 through 500. For example, 300 gives 150 per
		// second, 10 gives 10 and 2000 gives 500.
		set
		{
			creditsWon = value;

			float creditsPerSecond = creditsWon/2.0f;

			if(creditsPerSecond < 10)
			{
				creditsPerSecond = 10;
			}
			if(creditsPerSecond > 500)
			{
				creditsPerSecond = 500;	
			}
			winMeter.creditsPerSeconds = creditsPerSecond;

			winMeter.SetDesiredCredits(creditsWon);
		}
	}


	void ShowButton(bool show)
	{
		if (show)
		{
			GetComponent<Camera>().enabled = true;
		}
		
		// Restores the position that the MoveButtonDown animation may have shifted.
		buttonBase.transform.localPosition = buttonBasePos;
		
		buttonBase.Visible = show;
		
		SpriteGameObject[] sprites = buttonBase.GetComponentsInChildren<SpriteGameObject>();
		foreach (SpriteGameObject go in sprites)
		{
			go.Visible = show;
		}

		ButtonScript[] buttons = buttonBase.GetComponentsInChildren<ButtonScript>();
		foreach (ButtonScript bs in buttons)
		{
			bs.Enable(show, false);
		}

	}

	public void MoveButtonDown()
	{
		buttonBase.GetComponent<Animation>().Play();
	}

	void ShowPickText(bool show)
	{
		if (show)
		{
			GetComponent<Camera>().enabled = true;
		}
		pickText.Visible = show;
	}
	
	Vector3 buttonBasePos;
	
	public void SetForPick()
	{
		ShowPickText(true);
		ShowButton(false);
	}
	
	public void SetForWheel()
	{
		ShowPickText(false);
		ShowButton(true);
	}

	public void HideAll()
	{
		ShowPickText(false);
		ShowButton(false);
		GetComponent<Camera>().enabled = false;
		skullTransition.Visible = false;
		princessTransition.Visible = false;
	} 

	
	public void DoSkull()
	{

		GetComponent<Camera>().enabled = true;
		skullTransition.Visible = true;
		// Scale starts at zero so the animation grows the sprite in from nothing.
		skullTransition.transform.localScale = Vector3.zero;
		
		skullTransition.GetComponent<Animation>().Play();
	}
	
	public void DoPrincess()
	{
		GetComponent<Camera>().enabled = true;
		princessTransition.Visible = true;
		princessTransition.transform.localScale = Vector3.zero;

		princessTransition.GetComponent<Animation>().Play();
	}
	

	void Start () {
		buttonBasePos = buttonBase.transform.localPosition;
		HideAll();
	}

	void Update () {
	
	}
}
