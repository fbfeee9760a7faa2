/*
 * Builds the star ball grid after loading listStarBallData, one item per entry, with entry i
 * mapped to ball config slot i. Open balls are shown unlocked and the active one highlighted and
 * recorded in ManageCustomize.itemBallSelected; Refresh redoes this once Start has finished.
 * OnClick selects an open ball or, for a locked one, buys it with stars when the player has enough
 * and otherwise opens the shop.
 */
using System;
using Script.Customize;
using Script.Popup;
using Script.Popup.Customize;
using UnityEngine;

public class StarBallAddapter : MonoBehaviour, IOnItemGrid
{
	public GameObject prefab;

	private bool isInit;

	private void Start()
	{
		// Loaded first because InitItem reads the array's length and entries.
		Database.instance.LoadListStarBallData();
		InitItem();
		isInit = true;
	}

	private void InitItem()
	{
		int count = Database.instance.listStarBallData.Length;
		// Star balls start at config slot 0, so entry i is ball i.
		int indexBall = 0;
		for (int i = 0; i < count; i++)
		{
			GameObject item = Instantiate(prefab, transform);
			ItemStarBall itemStarBall = item.GetComponent<ItemStarBall>();
			itemStarBall.Init(this, Database.instance.listStarBallData[i], indexBall, ConfigCurrentBallData.Instance.listCurrentBallData[indexBall], i);
			if (Database.instance.listStarBallData[i].isOpen)
			{
				itemStarBall.OpenBall();
				if (indexBall == Database.instance.indexCurrentBallActive)
				{
					ManageCustomize.instance.itemBallSelected = itemStarBall.BgBall;
					itemStarBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
				}
			}
			indexBall++;
		}
	}

	public void Refresh()
	{
		if (!isInit)
		{
			return;
		}
		int indexBall = 0;
		foreach (Transform item in transform)
		{
			ItemStarBall itemStarBall = item.GetComponent<ItemStarBall>();
			itemStarBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOff;
			if (itemStarBall != null && itemStarBall.starBallData.isOpen)
			{
				itemStarBall.OpenBall();
				if (indexBall == Database.instance.indexCurrentBallActive)
				{
					ManageCustomize.instance.itemBallSelected = itemStarBall.BgBall;
					itemStarBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
				}
			}
			indexBall++;
		}
	}

	public void OnClick(GameObject gameObjectStarBall)
	{
		MyTween.AninButtonClickScaleUpToDown(gameObjectStarBall, delegate
		{
			ItemStarBall itemStarBall = gameObjectStarBall.GetComponent<ItemStarBall>();
			// Openness is read from Database by the item's Index here, while Refresh reads the
			// item's own starBallData.
			if (Database.instance.listStarBallData[itemStarBall.Index].isOpen)
			{
				SoundManager.instance.Play_Ev_Shop_Select();
				if (itemStarBall.BgBall == ManageCustomize.instance.itemBallSelected)
				{
					HUD.instance.HideCustomize();
				}
				else
				{
					itemStarBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
					Database.instance.indexCurrentBallActive = itemStarBall.IndexMapWithCurrentBallData;
					Database.instance.SaveIndexCurrentBallActive();
					if (ManageCustomize.instance.itemBallSelected != null)
					{
						ManageCustomize.instance.itemBallSelected.sprite = ManageCustomize.instance.spriteBgBallOff;
					}
					ManageCustomize.instance.itemBallSelected = itemStarBall.BgBall;
				}
				Database.instance.SaveListStarBallData();
			}
			else
			{
				SoundManager.instance.Play_Ev_Shop_Locked();
				// Example: 120 stars and a price of 100 buys the ball and leaves 20; 80 stars
				// opens the shop. An equal count is enough.
				if (GameController.instance.Star >= itemStarBall.StarBallData.priceStar)
				{
					Database.instance.listStarBallData[itemStarBall.Index].isOpen = true;
					// Set on the item too because Refresh checks the item's starBallData.
					itemStarBall.starBallData.isOpen = true;
					Database.instance.SaveListStarBallData();
					GameController.instance.UpdateStar(-itemStarBall.StarBallData.priceStar, true);
					ManageCustomize.instance.RefreshStar();
					HUD.instance.HideShop();
					// The ball looks unlocked only when the success popup invokes this callback.
					HUD.instance.ShowUnlockBallSuccess(itemStarBall.CurrentBallData.sprite, -1,  delegate
					{
						itemStarBall.OpenBall();
					});
				}
				else
				{
					HUD.instance.ShowShop(PopupSetting.SHOW_POPUP_FROM.FROM_INGAME);
				}
			}
		});
	}
}
