/*
 * Toggles one weapon entry in or out of up to four numbered weapon slots kept in PlayerPrefs, much
 * as module entries use their own keys. Each slot k holds a name, a sprite name, a list position,
 * a Weapon_ number and a delay_ value. NumberWeapons counts the filled slots and shipWeapon caps
 * them. The Image on child 6 marks a filled entry and decides whether a click removes or adds.
 * After a change, the entry's indicator children and the filled/cap label are updated and
 * PlayerPrefs is saved. SellItem, only in scene 2, passes the entry and its 1-based position to
 * MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectWeapon : MonoBehaviour
{
	private MainMenu menu;

	private void Awake()
	{
		// Needs MainMenu on the main camera; both public methods use it.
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

	public void SelectWeaponMethod()
	{
		menu.InstSound(menu.check);
		// In scene 1 the entry is hidden and two menu objects are swapped, but the toggle below
		// still runs.
		if (menu.scene == 1)
		{
			menu.back_learn.SetActive(true);
			menu.arrow_learn_2.SetActive(false);
			transform.gameObject.SetActive(false);
		}
		if (transform.GetChild(6).GetComponent<Image>().enabled)
		{
			int slot = 0;
			for (int i = 0; i < transform.parent.childCount; i++)
			{
				if (transform.parent.GetChild(i).gameObject == transform.gameObject)
				{
					// Searches filled slots 1 to NumberWeapons for this entry's own 1-based
					// position and takes the first matching slot.
					for (int j = 1; j <= PlayerPrefs.GetInt("NumberWeapons"); j++)
					{
						if (PlayerPrefs.GetInt("WeaponInList_" + j) == i + 1)
						{
							slot = j;
							break;
						}
					}
				}
			}
			// Moves every slot key down one so the slots stay packed from 1. The delay keys move
			// with their weapon.
			// An entry that no slot records (slot stays 0) leaves the slots as they are.
			if (slot > 0)
			{
				for (int k = slot; k < PlayerPrefs.GetInt("NumberWeapons"); k++)
				{
					PlayerPrefs.SetString("WeaponName_" + k, PlayerPrefs.GetString("WeaponName_" + (k + 1)));
					PlayerPrefs.SetInt("Weapon_" + k, PlayerPrefs.GetInt("Weapon_" + (k + 1)));
					PlayerPrefs.SetFloat("delay_" + k, PlayerPrefs.GetFloat("delay_" + (k + 1)));
					PlayerPrefs.SetString("selectWeapon" + k, PlayerPrefs.GetString("selectWeapon" + (k + 1)));
					PlayerPrefs.SetInt("WeaponInList_" + k, PlayerPrefs.GetInt("WeaponInList_" + (k + 1)));
					PlayerPrefs.SetInt("selectedWeaponCount_" + k, PlayerPrefs.GetInt("selectedWeaponCount_" + (k + 1)));
				}
				PlayerPrefs.SetInt("NumberWeapons", PlayerPrefs.GetInt("NumberWeapons") - 1);
			}
			// Blanks every slot above the new count through slot 4. After a removal from 3 filled
			// slots, slots 3 and 4 end up empty, with Weapon_ and delay_ reset to 0.
			for (int l = PlayerPrefs.GetInt("NumberWeapons") + 1; l <= 4; l++)
			{
				PlayerPrefs.SetString("WeaponName_" + l, string.Empty);
				PlayerPrefs.SetInt("Weapon_" + l, 0);
				PlayerPrefs.SetFloat("delay_" + l, 0f);
				PlayerPrefs.SetString("selectWeapon" + l, string.Empty);
				PlayerPrefs.SetInt("selectedWeaponCount_" + l, 0);
				PlayerPrefs.SetInt("WeaponInList_" + l, 0);
			}
			transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
			transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
			transform.GetChild(6).GetComponent<Image>().enabled = false;
			transform.parent.parent.parent.parent.GetChild(transform.parent.parent.parent.parent.childCount - 1).GetComponent<Text>().text = PlayerPrefs.GetInt("NumberWeapons").ToString() + "/" + PlayerPrefs.GetInt("shipWeapon").ToString();
			PlayerPrefs.Save();
			return;
		}
		// A click on an unmarked entry adds it only while slots remain free; at the cap nothing
		// changes and nothing is saved.
		if (PlayerPrefs.GetInt("NumberWeapons") < PlayerPrefs.GetInt("shipWeapon"))
		{
			// The count is raised first because every key write below reads NumberWeapons back, so
			// all of them land on the new slot.
			PlayerPrefs.SetInt("NumberWeapons", PlayerPrefs.GetInt("NumberWeapons") + 1);
			PlayerPrefs.SetString("selectWeapon" + PlayerPrefs.GetInt("NumberWeapons"), transform.GetChild(0).GetComponent<Image>().sprite.name);
			PlayerPrefs.SetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons"), transform.GetChild(2).GetComponent<Text>().text);
			for (int m = 0; m < transform.parent.childCount; m++)
			{
				if (transform.parent.GetChild(m).gameObject == transform.gameObject)
				{
					PlayerPrefs.SetInt("WeaponInList_" + PlayerPrefs.GetInt("NumberWeapons"), m + 1);
					break;
				}
			}
			// The sprite on child 4 picks the stored number: a gives 3, b gives 2 and c gives 1.
			// Any other name leaves Weapon_ for that slot as it was.
			if (transform.GetChild(4).GetComponent<Image>().sprite.name == "a")
			{
				PlayerPrefs.SetInt("Weapon_" + PlayerPrefs.GetInt("NumberWeapons"), 3);
			}
			else if (transform.GetChild(4).GetComponent<Image>().sprite.name == "b")
			{
				PlayerPrefs.SetInt("Weapon_" + PlayerPrefs.GetInt("NumberWeapons"), 2);
			}
			else if (transform.GetChild(4).GetComponent<Image>().sprite.name == "c")
			{
				PlayerPrefs.SetInt("Weapon_" + PlayerPrefs.GetInt("NumberWeapons"), 1);
			}
			// Cuts the last two characters off the stored name and matches the rest. A name with
			// two characters after Railgun stores 0.5, Minigun stores 0.15, Blaster 0.25, Laser 0,
			// Rocket 1 and BFG 0.35; no match leaves delay_ unchanged.
			if (PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Substring(0, PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Length - 2) == "Minigun")
			{
				PlayerPrefs.SetFloat("delay_" + PlayerPrefs.GetInt("NumberWeapons"), 0.15f);
			}
			else if (PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Substring(0, PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Length - 2) == "Blaster")
			{
				PlayerPrefs.SetFloat("delay_" + PlayerPrefs.GetInt("NumberWeapons"), 0.25f);
			}
			else if (PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Substring(0, PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Length - 2) == "Railgun")
			{
				PlayerPrefs.SetFloat("delay_" + PlayerPrefs.GetInt("NumberWeapons"), 0.5f);
			}
			else if (PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Substring(0, PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Length - 2) == "Laser")
			{
				PlayerPrefs.SetFloat("delay_" + PlayerPrefs.GetInt("NumberWeapons"), 0f);
			}
			else if (PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Substring(0, PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Length - 2) == "Rocket")
			{
				PlayerPrefs.SetFloat("delay_" + PlayerPrefs.GetInt("NumberWeapons"), 1f);
			}
			else if (PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Substring(0, PlayerPrefs.GetString("WeaponName_" + PlayerPrefs.GetInt("NumberWeapons")).Length - 2) == "BFG")
			{
				PlayerPrefs.SetFloat("delay_" + PlayerPrefs.GetInt("NumberWeapons"), 0.35f);
			}
			transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
			transform.parent.parent.parent.parent.GetChild(transform.parent.parent.parent.parent.childCount - 1).GetComponent<Text>().text = PlayerPrefs.GetInt("NumberWeapons").ToString() + "/" + PlayerPrefs.GetInt("shipWeapon").ToString();
			// Enabling the marker makes the next click on this entry take the removal path.
			transform.GetChild(6).GetComponent<Image>().enabled = true;
			for (int n = 0; n < transform.parent.childCount; n++)
			{
				if (transform.parent.GetChild(n).gameObject == transform.gameObject)
				{
					// Stores the same 1-based index as WeaponInList_ for this slot.
					PlayerPrefs.SetInt("selectedWeaponCount_" + PlayerPrefs.GetInt("NumberWeapons"), n + 1);
					break;
				}
			}
			PlayerPrefs.Save();
		}
	}
}
