/*
 * Lets callers switch an implementer's camera on or off.
 */
using UnityEngine;

public interface ICamera
{
	void EnableCamera(bool enab);
}
