/*
 * Drives one shop entry for a ball or track skin, keeping ownership and equip state in PlayerPrefs
 * keyed by the icon sprite's name. Start reads the icon from the child Icon image, then Init
 * derives the owned and equipped flags and picks which of the price, Equip and Equipped labels to
 * show. TryToSelectMe handles taps. A tap made before FirstTimePlayer exists unlocks the item
 * free. Later taps buy the item with coins or equip an owned one, then call the store controller's
 * CheckAllBuyableButtons.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine.Analytics;
using UnityEngine.UI;
using UnityEngine;


public class ShopItemProperties : MonoBehaviour {

	public string title;
	public string description;
	public Sprite icon;

	public float cost;
	private int buttonIndex;
	public bool IsInAppPurchase;
	public bool IsOwned;
	public bool IsComingSoon;
	public GameObject myButtonReference;

	public string itemCode;

	public Text Price;
	public Text EquipedText;
	public Text EquipText;

	public bool isEquiped;


	public bool isBall;

	// Use this for initialization
	public void Start () {
		// Icon is overwritten from the child named Icon, so every PlayerPrefs key below depends on
		// that sprite's name.
		icon = transform.Find("Icon").GetComponent<Image>().sprite;
		Init();
	}

	public void UnlockMe(){
		PlayerPrefs.SetInt(icon.name + "Unlocked",1);
		Init();
	}

	public void Init(){

		if (isBall) {

			// The golf ball is marked unlocked on each Init, so it always counts as owned.
			if (icon.name == "ball_001_GOLFBALL" ) {
			
				PlayerPrefs.SetInt (icon.name + "Unlocked", 1);

			
			}
		
			isEquiped = PlayerPrefs.GetString ("CurrentBall") == icon.name;

		} else {

			isEquiped = PlayerPrefs.GetString("TrackSkin") == icon.name;

		}

		IsOwned = PlayerPrefs.HasKey(icon.name + "Unlocked");

		// Until the first selection, every item shows FREE and the label toggling below is
		// skipped.
		if (PlayerPrefs.HasKey ("FirstTimePlayer") == false) {
		
			Price.text = "FREE";
		
			return;
		}

		if (IsInAppPurchase == true && PlayerPrefs.HasKey ("FirstTimePlayer") == true && IsOwned == false) {
		
			Price.text = PriceLocalizer.GetPrice (itemCode);
		
		} else {
		
			Price.text = cost.ToString ();
		
		}

		// A coin item costing zero or less shows FREE, replacing the cost text set above.
		if (cost <= 0f && IsInAppPurchase == false) {
		
			Price.text = "FREE";
		
		}

		if (IsOwned) {
		
			Price.gameObject.SetActive (false);
			EquipedText.gameObject.SetActive (false);
			EquipText.gameObject.SetActive (true);
		
		}

		// Equipped is checked after owned, so it wins. An owned, equipped item shows only the
		// Equipped label.
		if (isEquiped) {
		
			Price.gameObject.SetActive (false);
			EquipedText.gameObject.SetActive (true);
			EquipText.gameObject.SetActive (false);
			GameObject.Find("Back (1)").GetComponent<Image>().enabled = true;
		}

	}

	public void TryToSelectMe(){
	
		if (PlayerPrefs.HasKey ("FirstTimePlayer") == false) {

			PlayerPrefs.SetInt ("FirstTimePlayer",1);
			PlayerPrefs.SetInt (icon.name + "Unlocked", 1);

			GameObject.Find("Back (1)").GetComponent<Image>().enabled = true;

			FindObjectOfType<Store_Controller>().CheckAllBuyableButtons();

			Init();
			return;
		}

			if (IsOwned == false) {

				// The Unlocked key is read again because IsOwned only reflects the last Init.
				if (CurrencySystem.Instance.Balance >= cost && PlayerPrefs.HasKey (icon.name + "Unlocked") == false) {

					CurrencySystem.Instance.SpendMoney (cost);

					if (isBall) {

						PlayerPrefs.SetString ("CurrentBall", icon.name);

					} else {

						PlayerPrefs.SetString ("TrackSkin", icon.name);

					}

					PlayerPrefs.SetInt (icon.name + "Unlocked", 1);
					string evt = "Purchased Ball";
					var parameters = new Dictionary <string, object> ();
					parameters.Add (icon.name, 1);

					Analytics.CustomEvent (evt, parameters);

				} else {

					FindObjectOfType<Store_GuiController> ().OpenWindow ("NotEnoughCoins");

				}

			} else {
				if (isBall) {

					PlayerPrefs.SetString ("CurrentBall", icon.name);

				} else {

					PlayerPrefs.SetString ("TrackSkin", icon.name);

				}

				Debug.Log("Bought the " + icon.name);
				string evt = "Selected Ball";
				var parameters = new Dictionary <string, object> ();
				parameters.Add (icon.name, 1);
				Analytics.CustomEvent (evt, parameters);
			}


			FindObjectOfType<Store_Controller> ().CheckAllBuyableButtons ();
			
	}

}
