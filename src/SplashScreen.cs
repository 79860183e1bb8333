/*
 * Runs a splash sequence on a full-screen image. Start hides the update panel, the image fades to
 * transparent, waits delay seconds, then fades back to opaque and loads sceneToLoad. The panel's
 * buttons can call openLink to open link, or cancel to hide the panel and begin the closing fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class SplashScreen : MonoBehaviour {
	public Image screen;
	public float delay;
	public Image updatePanel;
	public string sceneToLoad;
	public string link;

	void Start () {
		updatePanel.gameObject.SetActive(false);
		StartCoroutine(splash());
	}
	
	IEnumerator splash () {
		Color color = screen.color;
		
		while (screen.color.a > 0) {
			color.a -= 1 * Time.deltaTime;		
			screen.color = color;
			yield return null;
		}
		StartCoroutine(updateCheck());
	}

	IEnumerator updateCheck () {
		yield return new WaitForSeconds(delay);
		StartCoroutine(fadeOut());
	}

	IEnumerator fadeOut () {
		Color color = screen.color;

		while (screen.color.a < 1) {
			color.a += 3 * Time.deltaTime;
			screen.color = color;
			yield return null;
		}
		SceneManager.LoadScene(sceneToLoad);
	}
	public void openLink () {
		Application.OpenURL(link);
	}

	public void cancel () {
		updatePanel.gameObject.SetActive(false);
		StartCoroutine(fadeOut());
	}
}
