/*
 * Handles a click on one module entry in a list by toggling it in or out of up to four numbered
 * slots stored in PlayerPrefs. Each slot k keeps a name, a sprite name and the entry's 1-based
 * list position under keys ending in k. NumberModuls counts the filled slots and shipModul is the
 * cap. SelectModulMethod picks removal or addition from whether child 4's Image is enabled,
 * rewrites the keys, flips the entry's indicator children and refreshes a count label. SellItem
 * instead hands this entry and its position to the MainMenu found on the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectModul : MonoBehaviour
{
	private MainMenu menu;

	private void Awake()
	{
		// Assumes the main camera carries MainMenu; every other method dereferences this field.
		menu = Camera.main.GetComponent<MainMenu>();
	}

	public void SellItem()
	{
		menu.itemsForSell = gameObject;
		for (int i = 0; i < transform.parent.childCount; i++)
		{
			if (gameObject == transform.parent.GetChild(i).gameObject)
			{
				// The position is 1-based, so the first sibling passes 1.
				menu.OldItemsOpen(i + 1);
				break;
			}
		}
	}

	public void SelectModulMethod()
	{
		menu.InstSound(menu.check);
		// An enabled marker means this entry already fills a slot, so the click removes it.
		if (transform.GetChild(4).GetComponent<Image>().enabled)
		{
			// If no slot records this entry, slot stays 0 and the slots are left as they are.
			int slot = 0;
			for (int i = 0; i < transform.parent.childCount; i++)
			{
				if (transform.parent.GetChild(i).gameObject == transform.gameObject)
				{
					for (int j = 1; j <= PlayerPrefs.GetInt("NumberModuls"); j++)
					{
						if (PlayerPrefs.GetInt("ModulInList_" + j) == i + 1)
						{
							slot = j;
							break;
						}
					}
				}
			}
			if (slot > 0)
			{
				// Shifts the later slots down one so they stay packed from 1. With NumberModuls 3
				// and this entry in slot 1, slot 2 moves to 1 and slot 3 to 2, and the count drops
				// to 2.
				for (int k = slot; k < PlayerPrefs.GetInt("NumberModuls"); k++)
				{
					PlayerPrefs.SetString("ModulName_" + k, PlayerPrefs.GetString("ModulName_" + (k + 1)));
					PlayerPrefs.SetString("selectModul" + k, PlayerPrefs.GetString("selectModul" + (k + 1)));
					PlayerPrefs.SetInt("ModulInList_" + k, PlayerPrefs.GetInt("ModulInList_" + (k + 1)));
					PlayerPrefs.SetInt("selectedModulCount_" + k, PlayerPrefs.GetInt("selectedModulCount_" + (k + 1)));
				}
				PlayerPrefs.SetInt("NumberModuls", PlayerPrefs.GetInt("NumberModuls") - 1);
			}
			// Empties every slot above the count up to slot 4, so in that example slots 3 and 4
			// are cleared.
			for (int l = PlayerPrefs.GetInt("NumberModuls") + 1; l <= 4; l++)
			{
				PlayerPrefs.SetString("ModulName_" + l, string.Empty);
				PlayerPrefs.SetString("selectModul" + l, string.Empty);
				PlayerPrefs.SetInt("selectedModulCount_" + l, 0);
				PlayerPrefs.SetInt("ModulInList_" + l, 0);
			}
			transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
			transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
			transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
			transform.GetChild(4).GetComponent<Image>().enabled = false;
			// The last child of the fourth ancestor shows filled/cap, such as 2/3.
			transform.parent.parent.parent.parent.GetChild(transform.parent.parent.parent.parent.childCount - 1).GetComponent<Text>().text = PlayerPrefs.GetInt("NumberModuls").ToString() + "/" + PlayerPrefs.GetInt("shipModul").ToString();
			PlayerPrefs.Save();
			return;
		}
		// Adding is ignored once the count reaches shipModul.
		if (PlayerPrefs.GetInt("NumberModuls") < PlayerPrefs.GetInt("shipModul"))
		{
			// The count is raised first and the writes below read it back, so they all target the
			// new slot.
			PlayerPrefs.SetInt("NumberModuls", PlayerPrefs.GetInt("NumberModuls") + 1);
			PlayerPrefs.SetString("selectModul" + PlayerPrefs.GetInt("NumberModuls"), transform.GetChild(0).GetComponent<Image>().sprite.name);
			PlayerPrefs.SetString("ModulName_" + PlayerPrefs.GetInt("NumberModuls"), transform.GetChild(2).GetComponent<Text>().text);
			for (int m = 0; m < transform.parent.childCount; m++)
			{
				if (transform.parent.GetChild(m).gameObject == transform.gameObject)
				{
					PlayerPrefs.SetInt("ModulInList_" + PlayerPrefs.GetInt("NumberModuls"), m + 1);
					break;
				}
			}
			transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
			transform.GetChild(1).GetChild(2).gameObject.SetActive(true);
			transform.parent.parent.parent.parent.GetChild(transform.parent.parent.parent.parent.childCount - 1).GetComponent<Text>().text = PlayerPrefs.GetInt("NumberModuls").ToString() + "/" + PlayerPrefs.GetInt("shipModul").ToString();
			transform.GetChild(4).GetComponent<Image>().enabled = true;
			for (int n = 0; n < transform.parent.childCount; n++)
			{
				if (transform.parent.GetChild(n).gameObject == transform.gameObject)
				{
					// Receives the same 1-based index as ModulInList_ for that slot.
					PlayerPrefs.SetInt("selectedModulCount_" + PlayerPrefs.GetInt("NumberModuls"), n + 1);
					break;
				}
			}
			PlayerPrefs.Save();
		}
	}
}
