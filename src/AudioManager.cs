using UnityEngine;

public class AudioManager : MonoBehaviour {

	private AudioSource source;
	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();

		// One music player is kept across scene loads. When another AudioManager already exists,
		// this new one is destroyed.
		AudioManager [] instances =  FindObjectsOfType<AudioManager>();
		if(instances.Length != 1){
			Destroy(this.gameObject);
		}

		// A missing MUSIC key means music on. Any stored value other than "TRUE" mutes.
		if(PlayerPrefs.GetString("MUSIC") != string.Empty ) {
			if(PlayerPrefs.GetString("MUSIC") == "TRUE" ){
				Mute(false);
			}else{
				Mute(true);
			}

		}else{
			Mute(false);
		}

		if(PlayerPrefs.GetString("SOUND") != string.Empty ) {

		}else{
			PlayerPrefs.SetString("SOUND", "TRUE");
		}


		
		DontDestroyOnLoad (transform.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// The pref records whether music plays, the opposite of the mute flag: Mute(true) stores
	/// "FALSE".
	/// </summary>
	public void Mute(bool status){
		source.mute = status;
		if(status){
			PlayerPrefs.SetString("MUSIC","FALSE");
		}else{
			PlayerPrefs.SetString("MUSIC","TRUE");
		}

	}

	public bool getAudioStatus(){
		return source.mute;
	}

	public bool getSoundStatus(){
		string status = PlayerPrefs.GetString("SOUND");

		if (status.Equals("TRUE")) {
			return true;
		}else{
			return false;
		}
	}
}
