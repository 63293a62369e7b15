/*
 * Shows one shooter card on the home screen and keeps its state in PlayerPrefs as
 * "select,lock,selected" under a key per shooterid. Start shows child 0 with the star price when
 * locked, child 1 when selected, and child 2, the select button, when selectable. Unlocking spends
 * stars. Selecting stores the chosen id and asks UIHandlerHome to demote any other selected card.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShooterUIBehaviour : MonoBehaviour {

	public int shooterstar;
	public int shooterid;

	public int ischarselect;
	public int ischarlock;
	public int ischarselected;


	int star;

	public Image shooterimg,lockimg;
	public Color lockcolor;

	UIHandlerHome uihandlerhome;

	void Awake(){
		// Inspector values seed the record on first run, and after that the saved record overrides
		// them.
		if (!PlayerPrefs.HasKey ("hitup_shooterdata" + shooterid)) {
			


			PlayerPrefs.SetString ("hitup_shooterdata"+shooterid,ischarselect.ToString()+","+ischarlock.ToString()+","+ischarselected.ToString());
		}

		ischarselect = GetUnlockData (0);
		ischarlock = GetUnlockData (1);
		ischarselected = GetUnlockData (2);

	}


	// Use this for initialization
	void Start () {

		uihandlerhome = GameObject.Find("Main Camera").GetComponent<UIHandlerHome>();


		// The checks run in order, so if several flags are 1, the last matching one decides which
		// children show.
		if (ischarselect==1) {

			transform.GetChild (0).gameObject.SetActive (false);
			transform.GetChild (1).gameObject.SetActive (false);
			transform.GetChild (2).gameObject.SetActive (true);

			UnlockShooter ();
		}

		if (ischarlock==1) {

			transform.GetChild (0).gameObject.transform.GetChild (0).GetComponent<Text>().text=shooterstar.ToString();
			transform.GetChild (1).gameObject.SetActive (false);
			transform.GetChild (2).gameObject.SetActive (false);

			LockShooter ();
		}


		if (ischarselected == 1) {

			transform.GetChild (0).gameObject.SetActive (false);
			transform.GetChild (1).gameObject.SetActive (true);
			transform.GetChild (2).gameObject.SetActive (false);

			UnlockShooter ();
		}




		// UnlockBtnClick reads the count again, as another card may have spent from it since.
		star = PlayerPrefs.GetInt ("hitup_star");
	
	}
	
	/// <summary>
	/// Index 0 is select, 1 is lock and 2 is selected in the comma-separated record.
	/// </summary>
	public int GetUnlockData(int id){
		
		string []curdata=PlayerPrefs.GetString ("hitup_shooterdata" + shooterid).Split (',');


		return int.Parse (curdata [id]);
	}

	private void UnlockShooter(){
		shooterimg.color = Color.white;
		lockimg.enabled = false;
	}


	private void LockShooter(){
		shooterimg.color = lockcolor;
		lockimg.enabled = true;

	}

	/// <summary>
	/// Runs on a card losing the selection and returns it to the unlocked, selectable state.
	/// </summary>
	public void ShowSelectBtn(){
		transform.GetChild (1).gameObject.SetActive (false);
		transform.GetChild (2).gameObject.SetActive (true);

		ischarlock = 0;
		ischarselect = 1;
		ischarselected = 0;

		PlayerPrefs.SetString ("hitup_shooterdata"+shooterid,ischarselect.ToString()+","+ischarlock.ToString()+","+ischarselected.ToString());
	}


	public void UnlockBtnClick(){

		star = PlayerPrefs.GetInt ("hitup_star");
		// Nothing changes if the saved star count is below the price.
		if (star >= shooterstar) {
			
			star = star - shooterstar;
			PlayerPrefs.SetInt ("hitup_star", star);
			transform.GetChild (1).gameObject.SetActive (false);
			transform.GetChild (2).gameObject.SetActive (true);
			transform.GetChild (0).gameObject.SetActive (false);
			ischarlock = 0;
			ischarselect = 1;
			ischarselected = 0;
			PlayerPrefs.SetString ("hitup_shooterdata"+shooterid,ischarselect.ToString()+","+ischarlock.ToString()+","+ischarselected.ToString());
			UnlockShooter ();

			uihandlerhome.SetStarText ();
	
		}

	}


	public void SelectBtnClick(){


		transform.GetChild (2).gameObject.SetActive (false);
		transform.GetChild (1).gameObject.SetActive (true);

		ischarlock = 0;
		ischarselected = 1;
		ischarselect = 0;

		PlayerPrefs.SetInt ("hitup_selectedshooter", shooterid);



		PlayerPrefs.SetString ("hitup_shooterdata"+shooterid,ischarselect.ToString()+","+ischarlock.ToString()+","+ischarselected.ToString());

		uihandlerhome.UpdateShootersData (shooterid);
	}
}
