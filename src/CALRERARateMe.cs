/*
 * Shows or hides a rating prompt and handles its two buttons. Start registers this object as a
 * listener on each assigned button, and presses then arrive through ButtonPressed. Show asks
 * gameCenter.RateMe() whether the prompt should be visible, and applies the answer to every child
 * sprite renderer, this object's own renderer and both buttons.
 */
using UnityEngine;

public class CALRERARateMe : MonoBehaviour
{
	public CALRERAGameCenter gameCenter;
	
	
	public ButtonScript yesButton;
	public ButtonScript noThanksButton;
	
	void Awake()
	{
		
	}
	
	
	// Use this for initialization
	void Start ()
	{
		if ( yesButton )
			yesButton.AddListener( gameObject );
		
		if ( noThanksButton )
			noThanksButton.AddListener( gameObject );
	}
	
	void ButtonPressed( ButtonScript bs )
	{
		if ( bs == yesButton )
		{			
			if ( gameCenter )
			{
				gameCenter.DisableRateMe();
			}
			
			Application.OpenURL( "http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&onlyLatestVersion=false&type=Purple+Software" );
		}
		else if ( bs == noThanksButton )
		{
			// Clear the nag
			if ( gameCenter )
			{
				// Show runs after this reset, so the prompt closes only if RateMe() now returns
				// false; with no gameCenter assigned, Show changes nothing.
				gameCenter.ResetRateMeNag();	
			}
			
			// Take the rating screen down
			Show();
		}
	}
	
	
	
	public void Show()
	{
		// Turn on our renderes
		
		
		bool enabRenderer = false;
		
		if ( gameCenter )
		{
			enabRenderer = gameCenter.RateMe();
			
			// turn on children
			SpriteGameObject[] children = transform.GetComponentsInChildren<SpriteGameObject>();
			foreach ( SpriteGameObject child in children )
			{
				child.GetComponent<Renderer>().enabled = enabRenderer;
			}

			// Turn on ourselves
			SpriteGameObject sgo = gameObject.GetComponent<SpriteGameObject>();
			sgo.GetComponent<Renderer>().enabled = enabRenderer;
			
			if ( yesButton )
				yesButton.Enable( enabRenderer, false );
			
			if ( noThanksButton )
				noThanksButton.Enable( enabRenderer, false );
		}
	}
}
