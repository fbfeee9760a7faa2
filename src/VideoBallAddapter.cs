/*
 * Builds the video ball grid, one item per Database.listVideoBallData entry, with entry i mapped
 * to ball config slot 24 + i. Refresh resets backgrounds, reopens open balls and highlights the
 * active one. OnClick selects an open ball like the other grids; for a locked ball it shows the
 * video unlock popup with three callbacks that copy the item's currentVideo and isOpen into
 * Database and save. The first only records progress, the second forces the ball open, and the
 * third also pushes the Database entry back into the item.
 */
using Script.Customize;
using Script.Popup;
using Script.Popup.Customize;
using UnityEngine;

public class VideoBallAddapter : MonoBehaviour, IOnItemGrid
{
	public GameObject prefab;

	private bool isInit;

	private void Start()
	{
		InitItem();
		isInit = true;
	}

	private void InitItem()
	{
		int count = Database.instance.listVideoBallData.Length;
		// Video balls start at config slot 24, so entry 2 is ball 26.
		int indexBall = 24;
		for (int i = 0; i < count; i++)
		{
			GameObject item = Instantiate(prefab, transform);
			ItemVideoBall itemVideoBall = item.GetComponent<ItemVideoBall>();
			itemVideoBall.Init(this, Database.instance.listVideoBallData[i], indexBall, ConfigCurrentBallData.Instance.listCurrentBallData[indexBall], i);
			// Openness comes from the item's videoBallData as set by Init.
			if (itemVideoBall.videoBallData.isOpen)
			{
				itemVideoBall.OpenBall();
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
		int indexBall = 24;
		foreach (Transform item in transform)
		{
			ItemVideoBall itemVideoBall = item.GetComponent<ItemVideoBall>();
			// Every child must carry ItemVideoBall, since nothing is skipped here.
			itemVideoBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOff;
			if (itemVideoBall.videoBallData.isOpen)
			{
				itemVideoBall.OpenBall();
				if (indexBall == Database.instance.indexCurrentBallActive)
				{
					ManageCustomize.instance.itemBallSelected = itemVideoBall.BgBall;
					itemVideoBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
				}
			}
			indexBall++;
		}
	}

	public void OnClick(GameObject gameObject)
	{
		MyTween.AninButtonClickScaleUpToDown(gameObject, delegate
		{
			ItemVideoBall itemVideoBall = gameObject.GetComponent<ItemVideoBall>();
			if (itemVideoBall.videoBallData.isOpen)
			{
				SoundManager.instance.Play_Ev_Shop_Select();
				if (itemVideoBall.BgBall == ManageCustomize.instance.itemBallSelected)
				{
					HUD.instance.HideCustomize();
				}
				else
				{
					itemVideoBall.BgBall.sprite = ManageCustomize.instance.spriteBgBallOn;
					Database.instance.indexCurrentBallActive = itemVideoBall.IndexMapWithCurrentBallData;
					Database.instance.SaveIndexCurrentBallActive();
					if (ManageCustomize.instance.itemBallSelected != null)
					{
						ManageCustomize.instance.itemBallSelected.sprite = ManageCustomize.instance.spriteBgBallOff;
					}
					ManageCustomize.instance.itemBallSelected = itemVideoBall.BgBall;
				}
				Database.instance.SaveListVideoBallData();
			}
			else
			{
				SoundManager.instance.Play_Ev_Shop_Locked();
				HUD.instance.ShowUnlockVideo(gameObject, delegate(GameObject gameObjectVideoBall)
				{
					// Each callback resolves the item from the object it receives and reassigns
					// the captured variable.
					itemVideoBall = gameObjectVideoBall.GetComponent<ItemVideoBall>();
					int index = itemVideoBall.Index;
					Database.instance.listVideoBallData[index].currentVideo = itemVideoBall.videoBallData.currentVideo;
					Database.instance.listVideoBallData[index].isOpen = itemVideoBall.videoBallData.isOpen;
					Database.instance.SaveListVideoBallData();
					DEBUG.Log("Data video ball change listVideoBallData[index].currentVideo = " + Database.instance.listVideoBallData[index].currentVideo);
				}, delegate(GameObject gameObjectVideoBall)
				{
					itemVideoBall = gameObjectVideoBall.GetComponent<ItemVideoBall>();
					int index = itemVideoBall.Index;
					// Marks the ball open in Database whatever the item's own flag says.
					Database.instance.listVideoBallData[index].isOpen = true;
					itemVideoBall.OpenBall();
					Database.instance.SaveListVideoBallData();
					DEBUG.Log("Unlock video ball");
				}, delegate(GameObject gameObjectVideoBall)
				{
					itemVideoBall = gameObjectVideoBall.GetComponent<ItemVideoBall>();
					int index = itemVideoBall.Index;
					Database.instance.listVideoBallData[index].currentVideo = itemVideoBall.videoBallData.currentVideo;
					Database.instance.listVideoBallData[index].isOpen = itemVideoBall.videoBallData.isOpen;
					// After copying the item's values into Database, the item is given that
					// Database entry and opened if it is open.
					itemVideoBall.SetVideoBallData(Database.instance.listVideoBallData[index]);
					if (itemVideoBall.videoBallData.isOpen)
					{
						itemVideoBall.OpenBall();
					}
					Database.instance.SaveListVideoBallData();
				});
			}
		});
	}
}
