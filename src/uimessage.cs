/*
 * Shows a result by finding child objects by name: success shows the text with the success label,
 * and failure hides the text and shows the failed label.
 */
using UnityEngine;
using TMPro;

public class uimessage : MonoBehaviour 
{
	public void setMessage(string message)
	{
		transform.Find("message").GetComponent<TextMeshProUGUI>().text = message;
		transform.Find("TextFailed").gameObject.SetActive(false);
		transform.Find("TextSuccess").gameObject.SetActive(true);
	}

	public void setTextFailed(string message)
	{
		transform.Find("message").gameObject.SetActive(false);
		transform.Find("TextFailed").gameObject.SetActive(true);
	}
}
