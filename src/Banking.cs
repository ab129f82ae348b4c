using UnityEngine;

/// <summary>
/// The player's bank: the credit balance, shown on an optional meter, and the fantasy
/// (play-money) flag.
/// </summary>
public class Banking : MonoBehaviour
{
	public Bangup	creditMeter;
	private long	credits;

	public bool FantasyMode { get; set; }

	public long CurrentCredits
	{
		get { return credits; }
	}

	public void AddCredits( long c )
	{
		credits += c;
		if ( creditMeter )
		{
			creditMeter.SetDesiredCredits( credits );
		}
	}

	public void Clear()
	{
		credits = 0;
		if ( creditMeter )
		{
			creditMeter.SetCurrentCredits( 0 );
		}
	}

	public void Show( bool show )
	{
		if ( creditMeter )
		{
			creditMeter.Visible = show;
		}
	}
}
