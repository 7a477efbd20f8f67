/*
 * Shows a side-note dialog one line per second, with no input needed, then hides itself.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class SideTipPanel : MonoBehaviour {

	public Text content;
	
	protected Dialog curDialog;
	
	
	public void SetTipContent(Dialog _content)
	{
		curDialog = _content;
		gameObject.SetActive(true);
		// A call made while an earlier coroutine is running starts a second one alongside it.
		StartCoroutine(SetInActive());
	}
	
	IEnumerator SetInActive()
	{
		for (int i=0;i<curDialog.infos.Count;i++) 
		{
			content.text = curDialog.infos[i].content;
			yield return new WaitForSeconds(1);
		}


		gameObject.SetActive(false);
		
	}

}
