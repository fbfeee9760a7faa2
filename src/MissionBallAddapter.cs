/*
 * Builds the mission ball grid, one item per Database.listMissionBallData entry, mapping entry i
 * to ball config slot 15 + i. Open balls are shown unlocked, and the one matching
 * Database.indexCurrentBallActive gets the on background and becomes
 * ManageCustomize.itemBallSelected. Refresh repeats this after data changes, only once InitItem
 * has run. OnClick selects an open ball and saves, closes customize when the ball is already
 * selected, or shows the unlock popup for a locked ball.
 */
using Script.Customize;
using Script.Popup.Customize;
using UnityEngine;

public class MissionBallAddapter : MonoBehaviour, IOnItemGrid
{
	public GameObject prefab;

	private bool isInit;

	private void Start()
	{
		InitItem();
	}

	private void InitItem()
	{
		int count = Database.instance.listMissionBallData.Length;
		// Mission balls use config slots from 15, so entry 3 maps to ball 18; listCurrentBallData
		// must reach 15 + count entries.
		int indexBall = 15;
		for (int i = 0; i < count; i++)
		{
			GameObject item = Instantiate(prefab, transform);
			ItemMissionBall itemMissionBall = item.GetComponent<ItemMissionBall>();
			itemMissionBall.Init(this, Database.instance.listMissionBallData[i], indexBall, ConfigCurrentBallData.Instance.listCurrentBallData[indexBall], i);
			if (Database.instance.listMissionBallData[i].isOpen)
			{
				itemMissionBall.OpenBall();
				if (indexBall == Database.instance.indexCurrentBallActive)
				{
					ManageCustomize.instance.itemBallSelected = itemMissionBall.BgBall;
					itemMissionBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
				}
			}
			itemMissionBall.ShowProcess();
			indexBall++;
		}
		// Set only after InitItem, so a Refresh before Start returns without touching the grid.
		isInit = true;
	}

	public void Refresh()
	{
		if (!isInit)
		{
			return;
		}
		int indexBall = 15;
		// Relies on child order matching creation order so indexBall lines up; it advances only
		// for children with ItemMissionBall.
		foreach (Transform item in transform)
		{
			ItemMissionBall itemMissionBall = item.GetComponent<ItemMissionBall>();
			if (itemMissionBall == null)
			{
				continue;
			}
			// Every background is reset to off first so only the active ball ends up on.
			itemMissionBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOff;
			itemMissionBall.ShowProcess();
			if (itemMissionBall.missionBallData.isOpen)
			{
				itemMissionBall.OpenBall();
				if (indexBall == Database.instance.indexCurrentBallActive)
				{
					ManageCustomize.instance.itemBallSelected = itemMissionBall.BgBall;
					itemMissionBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
				}
			}
			indexBall++;
		}
	}

	public void OnClick(GameObject gameObject)
	{
		// The selection logic runs only after the press animation's callback.
		MyTween.AninButtonClickScaleUpToDown(gameObject, delegate
		{
			ItemMissionBall itemMissionBall = gameObject.GetComponent<ItemMissionBall>();
			if (itemMissionBall.missionBallData.isOpen)
			{
				SoundManager.instance.Play_Ev_Shop_Select();
				// Tapping the selected ball again closes customize instead of reselecting it.
				if (itemMissionBall.BgBall == ManageCustomize.instance.itemBallSelected)
				{
					HUD.instance.HideCustomize();
				}
				else
				{
					itemMissionBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
					Database.instance.indexCurrentBallActive = itemMissionBall.IndexMapWithCurrentBallData;
					Database.instance.SaveIndexCurrentBallActive();
					// Null before any ball has been selected, so the old highlight is cleared only
					// when one exists.
					if (ManageCustomize.instance.itemBallSelected != null)
					{
						ManageCustomize.instance.itemBallSelected.sprite = ManageCustomize.instance.spriteBgBallOff;
					}
					ManageCustomize.instance.itemBallSelected = itemMissionBall.BgBall;
				}
				Database.instance.SaveListMissionBallData();
			}
			else
			{
				SoundManager.instance.Play_Ev_Shop_Locked();
				// Index is captured before the popup so its callback updates the same data slot; a
				// null item in the callback leaves the ball locked.
				int index = itemMissionBall.Index;
				HUD.instance.ShowUnlockMissionBall(gameObject, itemMissionBall.CurrentBallData.sprite, delegate(ItemMissionBall scriptItemMissionBall)
				{
					if (scriptItemMissionBall != null)
					{
						Database.instance.listMissionBallData[index].isOpen = true;
						scriptItemMissionBall.OpenBall();
						Database.instance.SaveListMissionBallData();
					}
				});
			}
		});
	}
}
