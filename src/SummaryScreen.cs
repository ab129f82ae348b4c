/*
 * Shows credits times multiplier as a CustomFont number under this object for time seconds; Update
 * counts that down, then hands the number to font.DeleteNum and calls SummaryOverCB once. A new
 * DoSummaryScreen call replaces a number still showing and restarts the timer.
 */
using UnityEngine;

/// <summary>
/// Full-screen bonus summary: shows credits x multiplier with its CustomFont for a while, then
/// raises SummaryOverCB.
/// </summary>
public class SummaryScreen : MonoBehaviour, ICamera
{
	public enum ESummaryType
	{
		EST_credits
	}

	public delegate void SummaryOverDelegate();
	public SummaryOverDelegate	SummaryOverCB;

	public CustomFont	font;
	private GameObject	numGo;
	private float		timeLeft;

	public void DoSummaryScreen( ESummaryType type, int credits, int multiplier, float time )
	{
		if ( numGo )
		{
			font.DeleteNum( numGo );
		}
		// Multiplied as long: 2,000,000,000 times 3 would overflow int.
		numGo = font.CreateNum( (long)credits * multiplier );
		numGo.transform.parent = transform;
		numGo.transform.localPosition = Vector3.zero;
		timeLeft = time;
	}

	void Update()
	{
		if ( numGo )
		{
			timeLeft -= Time.deltaTime;
			if ( timeLeft <= 0 )
			{
				font.DeleteNum( numGo );
				numGo = null;
				if ( SummaryOverCB != null )
				{
					SummaryOverCB();
				}
			}
		}
	}

	public void EnableCamera( bool enab )
	{
		GetComponent<Camera>().enabled = enab;
	}
}
