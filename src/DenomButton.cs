/*
 * Cycles a denomination button through parallel arrays of sprites and penny values, showing only
 * the sprite at the current index. Presses come from Unity mouse events or, when an IosTouches
 * object exists, from its touch callbacks. Each accepted press advances the index and sends
 * DenomPressed with this button to every registered listener, on press or on release depending on
 * triggerOnButtonUp.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof( BoxCollider ))]		// just so the button works again...
public class DenomButton : MonoBehaviour
{
	public SpriteGameObject[]   denomSprites;
	public int[]                denomInPennies;
	public int					denomIndex;
	public AudioClip            pressAudioClip;
    public AudioClip            unpressAudioClip;
	private AudioSource         audioS;
	private SpriteGameObject    sgo;
	private bool				buttonPressed;
	private bool				buttonEnabled;
	public bool 				triggerOnButtonUp = false;
    private List<GameObject>    buttonListeners;

    public void AddListener( GameObject go )
    {
        // Creates the list lazily so that listeners added before Awake survive; Awake only creates
        // a list when none exists.
        if (buttonListeners == null)
        {
            buttonListeners = new List<GameObject>();
        }

        buttonListeners.Add(go);
    }

	public void Awake(  )
	{
		// Starting at -1 makes BumpDenom land on index 0, so the first denomination shows by
		// default.
		denomIndex = -1;
		HideAllSprites();
		BumpDenom();
		audioS = gameObject.AddComponent<AudioSource>();

		if (buttonListeners == null)
		{
			buttonListeners = new List<GameObject>();
		}
	}
	
	public void Init( int penniesPerCredit )
	{
		// not pretty, but about the best we can do.
		for (int i=0; i<denomInPennies.Length; i++)
		{
			if (denomInPennies[i] == penniesPerCredit)
			{
				denomIndex = i;
				SetDenom();
				return;
			}
		}
		Debug.DebugBreak();		// all bets off;  shouldn't happen...
	}

	public  int	GetDenom()
	{
		return denomInPennies[denomIndex];
	}

    private void RegisterWithIosTouchesMgr()
    {
        var ios = FindObjectOfType(typeof(IosTouches)) as IosTouches;
        if (ios)
        {
            ios.RegisterGameObjectForTouchEvents(gameObject, OnMouseDown, OnMouseUp);
        }
    }

	void Start()
	{
        RegisterWithIosTouchesMgr();
		buttonPressed = false;
		// buttonEnabled is forced false first so that Enable(true) counts as a change and clears
		// buttonPressed.
		buttonEnabled = false;
		Enable(true);
	}

	void HideAllSprites()
	{
		foreach (var s in denomSprites)
		{
			s.Visible = false;
		}
	}

	void SetDenom()
	{
		HideAllSprites();
		denomSprites[denomIndex].Visible = true;
	}

	void BumpDenom()
	{
        ++denomIndex;
		// Wraps around: with three sprites, index 2 goes back to 0.
		denomIndex = denomIndex % denomSprites.Length;
		SetDenom();
	}

	public void Enable( bool enable )
	{
		// Changing state clears a pending press, so a press begun before disabling cannot fire on
		// the next release.
		if (buttonEnabled != enable)
		{
			buttonPressed = false;
		}
		buttonEnabled = enable;
	}
	
	void OnMouseDown()
	{
		if (!buttonEnabled)
		{
			return;
		}
		if (!buttonPressed)
		{
			buttonPressed = true;
			if (pressAudioClip)
			{
                audioS.clip = pressAudioClip;
                audioS.Play();
			}
			if (!triggerOnButtonUp)
			{
				BumpDenom();
                foreach (var listener in buttonListeners)
                {
                    listener.SendMessage("DenomPressed", this);
                }
			}
		}
	}
	void OnMouseUp()
	{
		if (!buttonEnabled)
		{
			return;
		}
		if (buttonPressed) 
		{
			buttonPressed = false;
			if (triggerOnButtonUp)
			{
				BumpDenom();
                foreach (var listener in buttonListeners)
                {
                    listener.SendMessage("DenomPressed", this);
                }
			}
		}
	}
}
