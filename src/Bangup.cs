using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Credit meter that counts ("bangs") up to the desired credits at creditsPerSeconds, showing the
/// current value with a CustomFont under itself. A press on the meter sends FastBang(this) to the
/// listeners, which end the count-up.
/// </summary>
public class Bangup : MonoBehaviour
{
	public CustomFont			font;
	public long					curCredits;
	public double				creditsPerSeconds = 100;
	public bool					bangUpDone = true;

	private long				desiredCredits;
	private double				countedCredits;
	private bool				visible = true;
	private GameObject			numGo;
	private List<GameObject>	listeners = new List<GameObject>();

	public bool Visible
	{
		get { return visible; }
		set
		{
			visible = value;
			if ( numGo )
			{
				font.SetVisibility( numGo, visible );
			}
		}
	}

	public void AddListener( GameObject listener )
	{
		listeners.Add( listener );
	}

	void Start()
	{
		var ios = FindObjectOfType( typeof( IosTouches ) ) as IosTouches;
		if ( ios )
		{
			ios.RegisterGameObjectForTouchEvents( gameObject, OnMouseDown, delegate { } );
		}
		ShowCredits();
	}

	/// <summary>
	/// Counts up from the current value; a target at or below it is shown at once.
	/// </summary>
	public void SetDesiredCredits( long credits )
	{
		desiredCredits = credits;
		if ( credits <= curCredits )
		{
			SetCurrentCredits( credits );
		}
		else
		{
			countedCredits = curCredits;
			bangUpDone = false;
		}
	}

	public void SetCurrentCredits( long credits )
	{
		curCredits = credits;
		desiredCredits = credits;
		bangUpDone = true;
		ShowCredits();
	}

	public bool DoneBanging()
	{
		return bangUpDone;
	}

	public void EndBangup()
	{
		SetCurrentCredits( desiredCredits );
	}

	void Update()
	{
		if ( !bangUpDone )
		{
			countedCredits += creditsPerSeconds * Time.deltaTime;
			if ( countedCredits >= desiredCredits )
			{
				EndBangup();
			}
			else if ( (long)countedCredits != curCredits )
			{
				curCredits = (long)countedCredits;
				ShowCredits();
			}
		}
	}

	private void ShowCredits()
	{
		if ( numGo )
		{
			font.DeleteNum( numGo );
		}
		numGo = font.CreateNum( curCredits );
		numGo.transform.parent = transform;
		numGo.transform.localPosition = Vector3.zero;
		font.SetVisibility( numGo, visible );
	}

	void OnMouseDown()
	{
		foreach ( GameObject listener in listeners )
		{
			listener.SendMessage( "FastBang", this );
		}
	}
}
