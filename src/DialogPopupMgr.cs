/*
 * Shows timed text popups. DoDialog builds a background with a text and a shadow text as its
 * children, pushes it on a stack and restarts a single coroutine that removes expired popups. Each
 * new popup is offset from basePos by dialogOffset times the stack size, so a third open popup
 * sits at basePos plus three offsets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogPopup
{
	public GameObject	bg;
	public TextMesh		tm;
	public TextMesh		tmShadow;
	public float		timeToKill;
	
	public DialogPopup()
	{
		bg = null;
		tm = null;
		tmShadow = null;
		timeToKill = 0;
	}
	
	public void Destroy()
	{		
		// Unity objects test false once destroyed, so each part is destroyed only if it is still
		// present.
		if (bg)
		{
			Object.Destroy(bg);
		}
		if (tm)
		{
			Object.Destroy(tm);
		}
		if (tmShadow)
		{
			Object.Destroy(tmShadow);
		}
	}
}

public class DialogPopupMgr : MonoBehaviour
{
	public GameObject	bgPrefab;
	public TextMesh		tmPrefab;
	public TextMesh		tmShadowPrefab;
	public Vector3		dialogOffset = Vector3.zero;
	
	
	private Stack<DialogPopup>	dialogStack = new Stack<DialogPopup>();
	
	public void	DoDialog(string msg, Vector3 basePos, float timeout)
	{
		var dialog = new DialogPopup();
		dialogStack.Push(dialog);
		
		dialog.bg = (GameObject)Instantiate(bgPrefab);
		dialog.tm = (TextMesh)Instantiate(tmPrefab);
		dialog.tmShadow = (TextMesh)Instantiate(tmShadowPrefab);
		
		dialog.tmShadow.transform.parent = (dialog.bg).transform;
		dialog.tmShadow.transform.localPosition = new Vector3(0, 0, -1) + Vector3.right*4 + Vector3.down*4;
		dialog.tm.transform.parent = (dialog.bg).transform;
		dialog.tm.transform.localPosition = new Vector3(0, 0, -2);
		
		dialog.tmShadow.text = msg;
		dialog.tm.text = msg;
		
		dialog.tm.anchor = TextAnchor.MiddleCenter;
		dialog.tmShadow.anchor = TextAnchor.MiddleCenter;
		
		dialog.bg.transform.position = basePos + dialogOffset*dialogStack.Count;		
		dialog.timeToKill = Time.time + timeout; 
		dialog.bg.SetActive((dialog.tmShadow.gameObject.active = (dialog.tm.gameObject.active = true)));
		dialog.bg.GetComponent<Renderer>().enabled = true;
		
		// Stopping first keeps a single cleanup loop running however many dialogs are opened.
		StopAllCoroutines();
		StartCoroutine(ManageDialogRoutine());
	}
	
	private IEnumerator ManageDialogRoutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.25f);
			// Only expired popups at the top are popped, so an unexpired newer popup keeps older
			// expired ones beneath it until it expires too.
			while (dialogStack.Count > 0 && Time.time > dialogStack.Peek().timeToKill)
			{
				var dp = dialogStack.Pop();
				dp.Destroy();
			}
			if (dialogStack.Count == 0)
			{
				break;
			}
		}
	}
}
