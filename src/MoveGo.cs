using UnityEngine;

/// <summary>
/// Flies the number object it sits on to destination at travelVel units a second; on arrival it
/// plays dingAtEndAnimation and deletes the number through fnt (or destroys the object).
/// </summary>
public class MoveGo : MonoBehaviour
{
	public CustomFont	fnt;
	public Vector3		destination;
	public Animation	dingAtEndAnimation;
	public float		travelVel;

	void Update()
	{
		Vector3 toGo = destination - transform.position;
		float step = travelVel * Time.deltaTime;
		if ( toGo.magnitude > step )
		{
			transform.position += toGo.normalized * step;
			return;
		}
		transform.position = destination;
		if ( dingAtEndAnimation )
		{
			dingAtEndAnimation.Play();
		}
		if ( fnt )
		{
			fnt.DeleteNum( gameObject );
		}
		else
		{
			Destroy( gameObject );
		}
	}
}
