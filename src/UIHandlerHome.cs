/*
 * Runs the home screen. Awake writes defaults for scores, stars, selected shooter and power on
 * first run. Start resets the per-run score and fills the labels. The buttons load the main scene,
 * refresh the star label and keep one shooter card selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIHandlerHome : MonoBehaviour {


	public Text besttxt, startxt;



	public Text powerlbl;
	public ShooterUIBehaviour[] shooterui;
	// Use this for initialization
	void Awake () {
		

		if (!PlayerPrefs.HasKey ("hitup_bestscore")) {


			PlayerPrefs.SetInt ("hitup_bestscore", 0);

		}




		if (!PlayerPrefs.HasKey ("hitup_tmpscore")) {


			PlayerPrefs.SetInt ("hitup_tmpscore", 0);

		}

		if (!PlayerPrefs.HasKey ("hitup_star")) {


			PlayerPrefs.SetInt ("hitup_star", 0);

		}


		if (!PlayerPrefs.HasKey ("hitup_selectedshooter")) {


			PlayerPrefs.SetInt ("hitup_selectedshooter", 0);

		}



		if (!PlayerPrefs.HasKey ("hitup_power")) {


			PlayerPrefs.SetInt ("hitup_power", 1);

		}




		if (!PlayerPrefs.HasKey ("hitup_powerinc")) {


			PlayerPrefs.SetInt ("hitup_powerinc", 1);

		}



	}



	void Start(){
		PlayerPrefs.SetInt ("hitup_tmpscore", 0);
		besttxt.text = PlayerPrefs.GetInt ("hitup_bestscore").ToString ();
		startxt.text = PlayerPrefs.GetInt ("hitup_star").ToString ();

		powerlbl.text = "Power : " + PlayerPrefs.GetInt ("hitup_power").ToString ();
	}


	/// <summary>
	/// Returns every other card still marked selected to its select button, while the card matching
	/// shooterid keeps its state.
	/// </summary>
	public void UpdateShootersData(int shooterid){


		foreach (ShooterUIBehaviour sui in shooterui) {
			if (sui.shooterid != shooterid && (sui.ischarselected == 1)) {
				sui.ShowSelectBtn ();
			}
		}
	}

	public void Play(){
		SceneManager.LoadScene ("Hitup_MainScene");
	}

	public void SetStarText(){
		startxt.text = PlayerPrefs.GetInt ("hitup_star").ToString();
	}
}
