/*
 * Plays each object's Animator in turn for the length of the matching clip in animations, which
 * must be at least as long as objects. It then disables the Animator, restores the object's cached
 * start position and loops forever.
 */
using System.Collections;
using UnityEngine;

public class TileAnimationManager : MonoBehaviour {
	public GameObject[] objects;
	public AnimationClip[] animations;
	private Vector3[] startPositions;
	// Use this for initialization
	void Start () {
		startPositions = new Vector3[objects.Length];
		for(int i  = 0; i < objects.Length; i++ ){
			startPositions[i] = objects[i].transform.localPosition;
		}
		StartCoroutine(animate());
	}
	IEnumerator animate(){
		for(int i = 0; i < objects.Length; i++){
			objects[i].GetComponent<Animator>().enabled = true;
			yield return new WaitForSeconds(animations[i].length);
			objects[i].GetComponent<Animator>().enabled = false;
			objects[i].transform.localPosition = startPositions[i];
		}
		StartCoroutine(animate());
		yield return null;
	}
}
