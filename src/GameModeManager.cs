/*
 * Drives the game-mode menu. It stretches the scroll view to the canvas size and fills each
 * high-score label from PlayerPrefs. A button press plays a sound if sound is on, fades to black
 * and loads a scene. Choosing a mode first stores it under "GameMode" and then goes to the Shop
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameModeManager : MonoBehaviour
{
    public Image fade;

    AudioManager audioManager;
    AudioSource myAudioSource;
    public AudioClip clickSound;
    public AudioClip gameModeSound;

    public RectTransform scrollView;

    public string[] gameModes;
    public Text[] highScores;


    void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        myAudioSource = GetComponent<AudioSource>();

        RectTransform tCanvas = FindObjectOfType<Canvas>().GetComponent<RectTransform>();
        scrollView.sizeDelta = new Vector2(tCanvas.rect.width, tCanvas.rect.height);

        for (int k = 0; k < gameModes.Length; k++)
        {
            // gameModes and highScores are paired by index. A missing key reads 0 and shows as
            // "00", 7 becomes "07", and 12 stays "12".
            int tHighScore = PlayerPrefs.GetInt("HIGHSCORE_" + gameModes[k]);
            highScores[k].text = (tHighScore < 10) ? "0" + tHighScore : string.Empty + tHighScore;
        }
    }

    public void setGameMode(string gameMode)
    {
        if (audioManager.getSoundStatus())
        {
            myAudioSource.PlayOneShot(gameModeSound);
        }
        PlayerPrefs.SetString("GameMode", gameMode);
        StartCoroutine(Fade("Shop"));
    }


    public void openScene(string scene)
    {
        if (audioManager.getSoundStatus())
        {
            myAudioSource.PlayOneShot(clickSound);
        }
        StartCoroutine(Fade(scene));
    }


    IEnumerator Fade(string scene)
    {
        fade.gameObject.SetActive(true);
        Color color = fade.color;
        while (fade.color.a < 1f)
        {
            // Alpha rises by 3 per second, so a fade from clear takes about a third of a second
            // before the scene loads.
            color.a += 3f * Time.deltaTime;
            fade.color = color;
            yield return null;
        }
        SceneManager.LoadScene(scene);
    }
}
