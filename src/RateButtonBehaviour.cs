/*
 * Acts as an on-screen button: once a second has passed, pressing over its collider shows a
 * pressed animation and plays a touch sound, while releasing over it opens the address stored in
 * PlayerPrefs under "URL_GAME", and releasing elsewhere restores the normal animation.
 */
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class RateButtonBehaviour : MonoBehaviour
{

	public GameObject target;
	public string message;

	/// <summary>
	/// Seconds accumulated since updates began; it is never reset, so input is ignored only during
	/// the first second.
	/// </summary>
	float currentTimeToRePlay = 0.0f;

	protected Animator dieuKhienAnimation;

	// Use this for initialization
	void Start ()
	{

		dieuKhienAnimation = gameObject.GetComponent<Animator> ();	

	}

	void Update ()
	{
		currentTimeToRePlay += Time.deltaTime;
		
		// && binds tighter than ||, so touch and mouse presses each need the one-second delay.
		if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began
		    && currentTimeToRePlay > 1.0f || Input.GetMouseButtonDown(0)
			&& currentTimeToRePlay > 1.0f) {
			
			Ray raycast = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit raycastHit;
			
			// Tests only this object's own collider, up to 100 units along the ray.
			if (GetComponent<Collider>().Raycast (raycast, out raycastHit, 100.0f)) {
				

				dieuKhienAnimation.SetBool ("isNormal", false);
				dieuKhienAnimation.SetBool ("isPressed", true);

				SoundController.PlaySound (soundsGame.touch);
				
			} 
		}
		
		if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Ended
		    && currentTimeToRePlay > 1.0f || Input.GetMouseButtonUp(0)
			&& currentTimeToRePlay > 1.0f) {
			
			Ray raycast = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit raycastHit;
			
			if (GetComponent<Collider>().Raycast (raycast, out raycastHit, 100.0f)) {
				
				Application.OpenURL(PlayerPrefs.GetString("URL_GAME"));

			}
			else{
				dieuKhienAnimation.SetBool ("isNormal", true);
				dieuKhienAnimation.SetBool ("isPressed", false);
			}
			
		} 
	}	
}
