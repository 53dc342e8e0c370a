/*
 * Counts a round down from mainTimer, showing the remaining whole seconds. It then ends the round
 * over later frames: it shows END and the final score, fades a dark overlay to half opacity, then
 * slides the end panel in while freeing the cursor and disabling player and vacuum input. Start
 * wires the quit, main menu and replay buttons; replay reloads the current level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CountDown : MonoBehaviour {
    [SerializeField] private Text uiText;
    [SerializeField] private float mainTimer;
    [SerializeField] private Image EndGameEffect;
    private float colorA;
    [SerializeField] private List<GameObject> gameRelatedText;
    public Text endGameScore;
    public RectTransform endGameShow;
    private float endGamePos = -200;

    [SerializeField] private Button quitButton, mainMenu, Replay;

    private float timer;
    private AudioSource clock;
    void Start () {
        timer = mainTimer;
        clock = GetComponent<AudioSource>();

        quitButton.onClick.AddListener(delegate
        {
            Application.Quit();
        });

        mainMenu.onClick.AddListener(delegate
        {
            SceneManager.LoadScene(0);
        });

        Replay.onClick.AddListener(delegate
        {
            Application.LoadLevel(Application.loadedLevel);
        });
    }

    public void Awake()
    {
    }

    bool canCount = true;
    private bool doOnce = true;
    void Update () {
        if (doOnce)
        {
            if(timer >= 0 && canCount)
            {
                timer -= Time.deltaTime;
                // Adding one after truncation shows the current second: 2.3 seconds left shows 3,
                // and 0.4 shows 1.
                uiText.text = ((int)timer + 1).ToString();
            }

            if (timer <= 0)
            {
              
                
                canCount = false;
                // Clearing doOnce sends every later frame to the fade branch, so this block runs
                // once.
                doOnce = false;
                uiText.text = "END";
                endGameScore.text = PlayerManager.instance.score.ToString();
                timer = 0;
            }
        }
        else if(colorA < 0.5f)
        {
            // Alpha rises by one per second and is clamped at 0.5, so the fade takes about half a
            // second.
            colorA += Time.deltaTime;
            if(colorA > 0.5f)
            {
                colorA = 0.5f;
            }
            EndGameEffect.color = new Color(0,0,0,colorA);
        }
        else
        {
            
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            // The panel starts at -200 and rises 450 units per second, reaching 0 after about 0.44
            // seconds, where it is held.
            endGamePos += Time.deltaTime * 450;
            endGameShow.anchoredPosition = new Vector2(endGameShow.anchoredPosition.x, (endGamePos >0)? 0: endGamePos);

            PlayerMovement.instance.enabled = false;
            VacuumManager.instance.enabled = false;
        }

        	
	}
}
