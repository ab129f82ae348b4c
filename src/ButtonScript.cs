using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clickable button after DenomButton's pattern: a press (mouse or touch through IosTouches)
/// followed by its release flips ButtonState and sends ButtonPressed(this) to every listener.
/// </summary>
public class ButtonScript : MonoBehaviour
{
	public AudioClip			pressAudioClip;
	private AudioSource			audioS;
	private bool				buttonPressed;
	private bool				buttonEnabled = true;
	private bool				buttonState;
	private List<GameObject>	buttonListeners = new List<GameObject>();

	// On/off state of a toggle button; every completed press flips it.
	public bool ButtonState
	{
		get { return buttonState; }
	}

	public void AddListener( GameObject go )
	{
		buttonListeners.Add( go );
	}

	void Awake()
	{
		audioS = gameObject.AddComponent<AudioSource>();
	}

	void Start()
	{
		var ios = FindObjectOfType( typeof( IosTouches ) ) as IosTouches;
		if ( ios )
		{
			ios.RegisterGameObjectForTouchEvents( gameObject, OnMouseDown, OnMouseUp );
		}
	}

	/// <summary>
	/// Turns input on or off; changing it drops a half-finished press. Without art there is no
	/// separate look for the picked button, so isPicked changes nothing.
	/// </summary>
	public void Enable( bool enable, bool isPicked )
	{
		if ( buttonEnabled != enable )
		{
			buttonPressed = false;
		}
		buttonEnabled = enable;
	}

	void OnMouseDown()
	{
		if ( buttonEnabled && !buttonPressed )
		{
			buttonPressed = true;
			if ( pressAudioClip )
			{
				audioS.clip = pressAudioClip;
				audioS.Play();
			}
		}
	}

	void OnMouseUp()
	{
		if ( buttonEnabled && buttonPressed )
		{
			buttonPressed = false;
			buttonState = !buttonState;
			foreach ( var listener in buttonListeners )
			{
				listener.SendMessage( "ButtonPressed", this );
			}
		}
	}
}
