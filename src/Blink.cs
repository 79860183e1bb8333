/*
 * Pulses a UI image while masterBlink is set. Each cycle greys the image and shrinks it to 90% for
 * time seconds, then restores white and the scale saved in Start, and waits time again. The blink
 * flag stops FixedUpdate from starting a new cycle before the current one ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Blink : MonoBehaviour {

	public float time;
	public bool masterBlink;

	private Image image;
	private Vector3 scale;
	private bool blink = true;

	public void Start(){
		scale = GetComponent<RectTransform>().localScale;
	 	image = GetComponent<Image>();
		
	}

	void FixedUpdate () {		

		if(blink && masterBlink){
			StartCoroutine(blinking());
		}
	}


	IEnumerator blinking(){
		blink = false;
		image.color = Color.grey;
		RectTransform rectTransform = this.GetComponent<RectTransform>();
		rectTransform.localScale = rectTransform.localScale*0.9f;
		yield return new WaitForSeconds(time) ;
		image.color = Color.white;

		GetComponent<RectTransform>().localScale = scale;

		yield return new WaitForSeconds(time) ; 
		blink = true;			
	}

	public void startBlink(){
	   masterBlink = true;
	   image.enabled = true;
	}

	public void stopBlink(){
		image.enabled = false;
		masterBlink = false;
	}
}
