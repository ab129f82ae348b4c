using UnityEngine;

/// <summary>
/// Decides when to ask for a rating: from the nagInterval-th call on, RateMe says yes until the
/// player has agreed to rate (DisableRateMe); "no thanks" starts the count again.
/// </summary>
public class CALRERAGameCenter : MonoBehaviour
{
	public int		nagInterval = 5;
	private int		rateMeCalls;
	private bool	rateMeDisabled;

	public bool RateMe()
	{
		if ( rateMeDisabled )
		{
			return false;
		}
		rateMeCalls++;
		return rateMeCalls >= nagInterval;
	}

	public void DisableRateMe()
	{
		rateMeDisabled = true;
	}

	public void ResetRateMeNag()
	{
		rateMeCalls = 0;
	}
}
