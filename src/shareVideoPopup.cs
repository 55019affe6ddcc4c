/*
 * Gives UI events a method that destroys the popup's own object.
 */
using UnityEngine;

public class shareVideoPopup : MonoBehaviour 
{
	public void DestroySelf()
	{
		Destroy(gameObject);
	}
}
