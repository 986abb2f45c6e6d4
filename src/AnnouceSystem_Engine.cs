using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class AnnouceSystem_Engine : MonoBehaviour {
	public static AnnouceSystem_Engine Instance;
	public RectTransform AnnouceLine; //Line Symbol
	public Text AnnouceText; //AnnouceText
	public GamePlay_Manager gameplaymanager; //GamePlay Status
	public Animator AnnouceLineAnimator; // For Handling Animation
	public bool ShowStartUp = true;

	void Start(){ //Initialize
		Instance = this;
		if (ShowStartUp == true) {
			StartCoroutine (StartUpTimeShow ()); //Start The waiting(3) & Battle...s
		} else {
			AnnouceLineAnimator.enabled = true;
			AnnouceLineAnimator.SetBool ("SUHide", true); //Disable Symbol
		}
	}

	//Initialize CountDown & Battle Start
	IEnumerator StartUpTimeShow(){
		int Count = 3;
		AnnouceText.color = new Color (1, 1, 0.2f);
		AnnouceText.fontSize = 130;
		AnnouceLine.anchoredPosition = new Vector3 (0, -250, 0);
		yield return new WaitForSeconds (1);
		// The animator stays off until now, so the line holds its set start position during the
		// first second.
		AnnouceLineAnimator.enabled = true;

		while (Count > 0) { //Displaying CountDown 3 2 1
			AnnouceText.text = Count.ToString();
			Count--;
			yield return new WaitForSeconds (1);
		}

		AnnouceText.text = "BATTLE !"; //Battle Starts !
		gameplaymanager.MainCanvas.SetActive (true);
		UIRadar_Engine.Instance.DisplayActive (true); 
		yield return new WaitForSeconds (1);
		AnnouceLineAnimator.SetBool ("SUHide", true);
		yield return new WaitForSeconds (1);
		// Text drops from the 130 countdown size to 80 for later announcements.
		AnnouceText.fontSize = 80;
		AnnouceLine.anchoredPosition = new Vector3 (0, -250, 0);
	}

	void ShowTheAnnouce(){ //For particular announce
		AnnouceLineAnimator.SetBool ("ALShow", true);
		// An earlier pending hide is cancelled, so it cannot hide this newer message early.
		CancelInvoke ("HideTheAnnouce");
	}
	public void HideTheAnnouce(){
		AnnouceLineAnimator.SetBool ("ALShow", false);
	}
	//For Announcing GOOD
	public void AnnouceGood(string text, int sec){
		AnnouceText.color = new Color (1, 1, 0.2f);
		AnnouceText.text = text;
		ShowTheAnnouce ();
		Invoke ("HideTheAnnouce", sec);
	}

	//For Continued Events
	public void AnnouceGood(string text){
		AnnouceText.color = new Color (1, 1, 0.2f); //Show the Annouce
		AnnouceText.text = text;
		ShowTheAnnouce ();
	}

	//For Anounce Bad
	public void AnnouceBad(string text, int sec){ //As with announce good
		AnnouceText.color = new Color (1, 0.2f, 0.2f);
		AnnouceText.text = text;
		ShowTheAnnouce ();
		Invoke ("HideTheAnnouce", sec);
	}
}
