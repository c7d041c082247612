/*
 * Makes the clicked ship entry the chosen one. It copies the entry's displayed stats into
 * PlayerPrefs and moves the selection marker to it among its siblings. It also shrinks the stored
 * weapon and module slots that no longer fit the ship's capacities. SellItem, active only when
 * MainMenu.scene is 2, passes the entry and its 1-based position to MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectShip : MonoBehaviour
{
	private MainMenu menu;

	private void Awake()
	{
		menu = Camera.main.GetComponent<MainMenu>();
	}

	public void SellItem()
	{
		if (menu.scene == 2)
		{
			menu.itemsForSell = gameObject;
			for (int i = 0; i < transform.parent.childCount; i++)
			{
				if (gameObject == transform.parent.GetChild(i).gameObject)
				{
					menu.OldItemsOpen(i + 1);
					break;
				}
			}
		}
	}

	public void SelectShipMethod()
	{
		menu.InstSound(menu.check);
		if (menu.scene == 1)
		{
			// In scene 1 this shows one menu object, hides another and hides this entry; the
			// selection below still runs.
			menu.weapon_learn.SetActive(true);
			menu.arrow_learn.SetActive(false);
			transform.gameObject.SetActive(false);
		}
		PlayerPrefs.SetString("ShipName", transform.GetChild(0).GetComponent<Image>().sprite.name);
		PlayerPrefs.SetFloat("AllLife", float.Parse(transform.GetChild(3).GetChild(0).GetComponent<Text>().text));
		PlayerPrefs.SetFloat("AllArmor", float.Parse(transform.GetChild(4).GetChild(0).GetComponent<Text>().text));
		// Drops the label's first character and parses the rest as an integer.
		PlayerPrefs.SetInt("shipModul", int.Parse(transform.GetChild(2).GetChild(0).GetComponent<Text>().text.Substring(1)));
		PlayerPrefs.SetInt("shipWeapon", int.Parse(transform.GetChild(1).GetChild(0).GetComponent<Text>().text.Substring(1)));
		// Clears every sibling's marker first, so after the next lines only this entry shows it.
		for (int i = 0; i < transform.parent.childCount; i++)
		{
			transform.parent.GetChild(i).GetChild(5).GetChild(0).gameObject.SetActive(true);
			transform.parent.GetChild(i).GetChild(5).GetChild(1).gameObject.SetActive(true);
			transform.parent.GetChild(i).GetChild(6).GetComponent<Image>().enabled = false;
		}
		transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
		transform.GetChild(5).GetChild(1).gameObject.SetActive(false);
		transform.GetChild(6).GetComponent<Image>().enabled = true;
		for (int j = 0; j < transform.parent.childCount; j++)
		{
			if (transform.parent.GetChild(j).gameObject == transform.gameObject)
			{
				PlayerPrefs.SetInt("selectedShipCount", j + 1);
				break;
			}
		}
		// With shipWeapon 2 and NumberWeapons 4, the count becomes 2 and slots 3 and 4 are
		// emptied. A count at or below the cap is left alone.
		if (PlayerPrefs.GetInt("shipWeapon") < PlayerPrefs.GetInt("NumberWeapons"))
		{
			PlayerPrefs.SetInt("NumberWeapons", PlayerPrefs.GetInt("shipWeapon"));
			for (int k = PlayerPrefs.GetInt("shipWeapon") + 1; k <= 4; k++)
			{
				PlayerPrefs.SetString("WeaponName_" + k, string.Empty);
				PlayerPrefs.SetInt("Weapon_" + k, 0);
				PlayerPrefs.SetFloat("delay_" + k, 0f);
				PlayerPrefs.SetString("selectWeapon" + k, string.Empty);
				PlayerPrefs.SetInt("WeaponInList_" + k, 0);
			}
		}
		if (PlayerPrefs.GetInt("shipModul") < PlayerPrefs.GetInt("NumberModuls"))
		{
			PlayerPrefs.SetInt("NumberModuls", PlayerPrefs.GetInt("shipModul"));
			for (int k = PlayerPrefs.GetInt("shipModul") + 1; k <= 4; k++)
			{
				PlayerPrefs.SetString("ModulName_" + k, string.Empty);
				PlayerPrefs.SetString("selectModul" + k, string.Empty);
				PlayerPrefs.SetInt("ModulInList_" + k, 0);
			}
		}
		PlayerPrefs.Save();
	}
}
