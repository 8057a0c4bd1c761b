/*
 * Shows the intro child panel when the city button is clicked and hides it when the back button is
 * clicked. Both handlers are wired in OnPostAwake after the base setup runs.
 */
using UnityEngine;

public class CityUI : UIBase {

	public VRStandardAssets.Utils.VRInteractiveItem BtnCity;
	public VRStandardAssets.Utils.VRInteractiveItem BtnBack;
	Transform Intor;
	UnityEngine.UI.Text NameText;
	public override void OnPostAwake ()
	{
		base.OnPostAwake ();

		BtnCity.OnClick += ShowCityCount;
		BtnBack.OnClick += Back;
		// Found by its exact child name, which both handlers rely on.
		Intor = transform.Find ("IntroInfo (2)");
	}

	private void ShowCityCount()
	{
		if(!Intor.gameObject.activeSelf)
			Intor.gameObject.SetActive(true);
	}

	private void Back()
	{
		Intor.gameObject.SetActive (false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
