/*
 * Runs a level's on-screen HUD. On Start it restores the running score, star count, chosen shooter
 * prefab and power upgrade from PlayerPrefs. Other code then reports progress through SetScore,
 * SetSlider, IncrementSlider and SetStarScore. Several methods read current values back by parsing
 * Text labels, so those labels act as shared state and must hold integer text. The reload and win
 * menus end play by clearing isplay, and the win menu reloads the scene after 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIHandlerMain : MonoBehaviour {

    public Text scoretxt, startxt, timertxt;
    public Text lvlcurrenttxt, lvlnexttxt,
        reloadbesttxt, reloadscoretxt,
        reloadstartxt;
    public Text powerstartxt, powerinctxt;
    public Text powerlbl;
    int score, slideinc;
    public bool isplay, istimer = true;
    public Slider slider;
    int maxhitpoint;
    public GameObject particle, reloadmenu, winmenu;

    public GameObject[] shooters;
    public Sprite[] shooterimgs;
    public Image shooterimg;

    AudioSource audiosource;
    public AudioClip[] clip;

    private void Start () {
        isplay = true;
        scoretxt.text = PlayerPrefs.GetInt("hitup_tmpscore").ToString();
        startxt.text = PlayerPrefs.GetInt("hitup_star").ToString();

        int selectedshooter = PlayerPrefs.GetInt("hitup_selectedshooter");

        Instantiate(shooters[selectedshooter]);
        shooterimg.sprite = shooterimgs[selectedshooter];

        int powerinc = PlayerPrefs.GetInt("hitup_powerinc");
        powerinctxt.text = powerinc.ToString();
        // The price is ten times the increment, so an increment of 3 costs 30 stars. SetPower uses
        // the same formula.
        powerstartxt.text = (powerinc * 10).ToString();
        powerlbl.text = "Power : " + PlayerPrefs.GetInt("hitup_power").ToString();

        audiosource = GetComponent<AudioSource>();
    }

    public void SetLevelText (int lvlno) {
        lvlcurrenttxt.text = lvlno.ToString ();
        lvlnexttxt.text = (lvlno + 1).ToString ();
    }

    void Update () {
        // Each frame the slider closes a fraction of the remaining gap to slideinc, about 5% at 60
        // fps, so it eases toward the target instead of jumping.
        slider.value = Mathf.Lerp (slider.value, slideinc, Time.deltaTime * 3);
    }

    public void SetPower () {
        int powerinc = int.Parse(powerinctxt.text);
        int powerprice = int.Parse(powerstartxt.text);

        // Stars are read from the reload menu label, which ShowReloadMenu copies from startxt.
        int availablestar = int.Parse(reloadstartxt.text);

        if(availablestar >= powerprice) {
            int power = PlayerPrefs.GetInt("hitup_power");
            PlayerPrefs.SetInt("hitup_power", power + powerinc);

            int star = availablestar - powerprice;
            PlayerPrefs.SetInt("hitup_star", star);

            reloadstartxt.text = star.ToString();
            powerlbl.text = "Power : " + PlayerPrefs.GetInt("hitup_power").ToString();

            // After a purchase the next upgrade grows by one and costs more, so an increment of 2
            // at 20 stars becomes 3 at 30.
            powerinc += 1;
            powerprice = powerinc * 10;

            powerinctxt.text = powerinc.ToString();
            powerstartxt.text = powerprice.ToString();

            PlayerPrefs.SetInt("hitup_powerinc", powerinc);
        }
    }

    public void SetScore (int hp) {
        score = int.Parse (scoretxt.text);
        score += hp;

        // The best score is saved as soon as it is passed, not at the end of the game.
        if (score > PlayerPrefs.GetInt ("hitup_bestscore")) {
            PlayerPrefs.SetInt ("hitup_bestscore", score);
        }
        // The running score is stored so a scene reload can pick it up in Start. ShowReloadMenu
        // resets it to zero.
        PlayerPrefs.SetInt("hitup_tmpscore", score);
        scoretxt.text = score.ToString ();
    }

    public void SetSlider (int maxhp) {
        // Values add up across calls, so the slider maximum is the sum of every registered amount.
        maxhitpoint += maxhp;
        slider.maxValue = maxhitpoint;
    }

    public void SetStarScore()
    {
        int star = int.Parse(startxt.text);
        star += 1;

        // The count is written only when it is above the saved value.
        if (star > PlayerPrefs.GetInt("hitup_star"))
        {
            PlayerPrefs.SetInt("hitup_star", star);
        }
        startxt.text = star.ToString();
    }

    public void IncrementSlider (int hitpoint) {
        slideinc += hitpoint;
    }

    public void CreateBlast (Color color, Vector3 pos) {
        var blast = Instantiate (particle, pos, Quaternion.identity);
        var bls = blast.GetComponent<ParticleSystem> ();
        var main = bls.main;
        main.startColor = color;
        bls.Play ();
    }

    public void ReloadGame () {
        SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
    }

    public void GoToHome () {
        SceneManager.LoadScene ("Hitup_HomeScene");
    }

    public void ShowReloadMenu () {
        // Only the reload path clears the carried score. The win path keeps it, so the score
        // continues into the next load.
        PlayerPrefs.SetInt("hitup_tmpscore", 0);
        isplay = false;

        reloadmenu.SetActive (true);
        reloadmenu.GetComponent<Animator> ().Play (0);

        reloadbesttxt.text = PlayerPrefs.GetInt ("hitup_bestscore").ToString ();
        reloadscoretxt.text = scoretxt.text;
        reloadstartxt.text = startxt.text;
    }

    public void ShowWinMenu () {
        isplay = false;
        winmenu.SetActive (true);
        winmenu.GetComponentInChildren<Text> ().text = "Level " + lvlcurrenttxt.text + "\nCompleted";
        // Invoke looks the method up by name, so renaming ReloadGame would stop the reload without
        // a compile error.
        Invoke("ReloadGame", 1.5f);
    }

    public void PlayShooterBlastSound () {
        // The clip array needs entries at indices 0, 1 and 2 for the three sound methods.
        audiosource.clip = clip[0];
        audiosource.Play ();
    }
    public void PlayObsBlastSound () {
        audiosource.clip = clip[1];
        audiosource.Play ();
    }
    public void PlayObsHitSound () {
        audiosource.clip = clip[2];
        audiosource.Play ();
    }
}
