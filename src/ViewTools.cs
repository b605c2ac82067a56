/*
 * Formats gold for display, swaps tween elements, dims or enables buttons, parses hex colours,
 * grants diamond rewards, shuffles lists, works out the highest item level the board could reach,
 * and raises the quest badge event. Everything is static and works through singletons such as
 * PlayerInfo and ViewManager and through ModuleManager. Tween helpers clear the old element and
 * return a new one, so callers must keep the return value. GetAllCellMaxLevel reads both the merge
 * item module and MainView's cells, so MainView must already be open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ViewTools
{
	// 适合UI显示的金币数量文本
	public static string GoldToString(double gold)
	{
		double num = 0;
		string suffix = string.Empty;

		// Each tier divides by a thousandth of its own threshold, so the shown number is at least
		// 1,000; for example, 2,500,000 becomes 2500 and prints as "2,500K", and 5e21 prints as
		// "5,000E". The "N0" format rounds to a whole number and uses the current culture's group
		// separator.
		if (gold >= 1e21)
		{
			num = gold / 1000000000000000000;
			suffix = "E";
		}
		else if (gold >= 1000000000000000000)
		{
			num = gold / 1000000000000000;
			suffix = "Q";
		}
		else if (gold >= 1000000000000000)
		{
			num = gold / 1000000000000;
			suffix = "T";
		}
		else if (gold >= 1000000000000)
		{
			num = gold / 1000000000;
			suffix = "B";
		}
		else if (gold >= 1000000000)
		{
			num = gold / 1000000;
			suffix = "M";
		}
		else if (gold >= 1000000)
		{
			num = gold / 1000;
			suffix = "K";
		}
		else
		{
			num = gold;
			suffix = string.Empty;
		}

		return num.ToString("N0") + suffix;
	}

	public static TweenElement PlayTweenElement(TweenElement mFrom, Transform mMain, TweentriggerType mType, int mGroup = 0)
	{
		// Setting mFrom to null only changes the local parameter, so the caller must replace its
		// own field with the returned element.
		if (mFrom != null)
		{
			mFrom.DoClear();
			mFrom = null;
		}

		return new TweenElement(mMain, mType, false, true, mGroup);
	}

	public static TweenElement PlayReverseTweenElement(TweenElement mFrom, Transform mMain, TweentriggerType mType, int mGroup = 0)
	{
		if (mFrom != null)
		{
			mFrom.DoClear();
			mFrom = null;
		}

		return new TweenElement(mMain, mType, false, false, mGroup);
	}

	public static TweenElement ResetTweenElement(TweenElement mFrom, Transform mMain, TweentriggerType mType, int mGroup = 0)
	{
		if (mFrom != null)
		{
			mFrom.DoClear();
			mFrom = null;
		}
		return new TweenElement(mMain, mType, true, false, mGroup);
	}

	/// <summary>
	/// Unlike the other tween helpers, this creates nothing. It returns whatever DoClear gives for
	/// this type and group, or null when there is no element.
	/// </summary>
	public static TweenElement ClearTweenElement(TweenElement mFrom, Transform mMain, TweentriggerType mType, int mGroup = 0)
	{
		if (mFrom != null)
		{
			return mFrom.DoClear(mType, mGroup);
		}
		return null;
	}

	public static void SetBtnState(UIButton btn, bool state)
	{
		if (!state)
		{
			// Disabling the component stops clicks, and alpha 180/255 (about 0.71) dims the
			// sprite. A UISprite must be on the same object as the button.
			btn.enabled = false;
			btn.GetComponent<UISprite>().color = new Color(1, 1, 1, 180.0f / 255.0f);
		}
		else
		{
			btn.enabled = true;
			btn.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
		}
	}

	public static void ShowNoAD()
	{
		TipsView.ShowTips(GameConfig.Tip_NoMoreViedo);
	}

	public static Color HexToColor(string hex)
	{
		// Expects exactly RRGGBBAA with no leading '#'. Fewer than 8 characters makes Substring
		// throw, and a non-hex pair makes byte.Parse throw; "FF000080" gives red at about 0.5
		// alpha.
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
		float R = r / 255f;
		float G = g / 255f;
		float B = b / 255f;
		float A = a / 255f;

		return new Color(R, G, B, A);
	}

	public static void SetPurchaserLoading(bool state)
	{
		if (state)
		{
			Singleton<ViewManager>.GetSingleton().OpenView<LoadingStoreView>("LoadingStoreView", null);
		}
		else
		{
			Singleton<ViewManager>.GetSingleton().CloseView("LoadingStoreView");
		}
	}

	public static void SendReward(List<RewardItem> rewards)
	{
		for (int i = 0; i < rewards.Count; i++)
		{
			SendReward(rewards[i]);
		}
	}

	public static void SendReward(RewardItem reward)
	{
		// The award table maps the reward id to an item type, and num is passed on unchanged.
		LocalModels.Bean.Item_Award mItem_Award = Singleton<LocalModels.LocalModelManager>.GetSingleton().GetItem_AwardModelInstance().GetElementById(reward.id);
		DoConsume((ItemType)mItem_Award.type, reward.num);
	}

	public static void DoConsume(ItemType it, int num)
	{
		// Only diamonds are handled; every other item type is silently ignored.
		switch (it)
		{
			case ItemType.Diamon:
				int diamons = Singleton<PlayerInfo>.GetSingleton().Diamonds + num;
				// A negative num can spend diamonds, but the balance floors at zero, so 5 + (-8)
				// stores 0.
				if (diamons < 0)
					diamons = 0;
				Singleton<PlayerInfo>.GetSingleton().Diamonds = diamons;
				break;
		}
	}

	/// <summary>
	/// Consumes its input: each pick removes an element from array, so the source list is empty
	/// afterwards. Range's upper bound is exclusive, so every remaining element has an equal
	/// chance.
	/// </summary>
	public static List<T> RandomList<T>(this List<T> array)
	{
		List<T> newList = new List<T>();
		int count = array.Count;
		for (int i = 0; i < count; i++)
		{
			int index = UnityEngine.Random.Range(0, array.Count);
			newList.Add(array[index]);
			array.RemoveAt(index);
		}
		return newList;
	}

	// 获取当前所有物品中等级最大的物品

	public static int GetAllCellMaxLevel()
	{
		// Seeds a count of zero for every level known to the merge item module, so later lookups
		// of those levels find an entry.
		Dictionary<int, int> allLevelKeyValuePair = new Dictionary<int, int>();

		for (int i = 0; i < ModuleManager.GetMergeItemModule().listData.Count; i++)
		{
			allLevelKeyValuePair[ModuleManager.GetMergeItemModule().listData[i].Data.level] = 0;
		}

		for (int i = 0; i < Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").listCellItem.Count; i++)
		{
			if (Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").listCellItem[i].IsHaveMergeItem())
			{
				// A cell holding a level missing from the module list makes this indexer throw.
				allLevelKeyValuePair[Singleton<ViewManager>.GetSingleton().GetView<MainView>("MainView").listCellItem[i].GetItem.mergeItemData.Data.level]++;
			}
		}

		for (int i = 0; i < allLevelKeyValuePair.Count; i++)
		{
			// Keys are read as 1..Count, so levels must run without gaps from 1. Every two items
			// of a level fold into one of the next level, so counts {1:5, 2:0, 3:0} become {1:1,
			// 2:0, 3:1}. The top level keeps its count.
			int key = i + 1;
			int cutNum = allLevelKeyValuePair[key] / 2;
			if (allLevelKeyValuePair.ContainsKey(key + 1))
			{
				allLevelKeyValuePair[key] -= (cutNum) * 2;
				allLevelKeyValuePair[key + 1] += cutNum;
			}
		}

		int max = 0;
		// Keeps the last key in enumeration order with a positive count, and returns 0 when the
		// board holds no items.
		foreach (KeyValuePair<int, int> item in allLevelKeyValuePair)
		{
			if (item.Value > 0)
			{
				max = item.Key;
			}
		}

		return max;
	}

	public static void CheckQuestsIsComplete()
	{
		bool hasUnreceivedQuest = false;

		for (int i = 0; i < ModuleManager.GetQuestsModule().listData.Count; i++)
		{
			// The badge shows when any quest is complete but its reward has not yet been received.
			if (ModuleManager.GetQuestsModule().listData[i].IsComplete && !ModuleManager.GetQuestsModule().listData[i].IsReceive)
			{
				hasUnreceivedQuest = true;
				break;
			}
		}

		EventDispatcher.Instance.InvokeTrigger(EventNameList.OnShowQuestsNewIcon,hasUnreceivedQuest);
	}

	public static void GetDiamons()
	{
		UnityEngine.GameObject go = ResourceManager.Load<UnityEngine.GameObject>("Prefab/Game/Effect/AddDiamondTween");
		UnityEngine.GameObject ins = UnityEngine.Object.Instantiate(go);
		Singleton<ViewManager>.GetSingleton().SetChild(ins.transform);
		AddCurrencyTween CT = ins.GetComponent<AddCurrencyTween>();
		if (CT != null)
		{
			// Only plays the animation for 300 diamonds; nothing here changes PlayerInfo.Diamonds.
			// The instance is destroyed 2 seconds later.
			CT.Show(AddCurrencyTween.Currency.Diamond, 300);
			UnityEngine.Object.Destroy(ins, 2.0f);
		}
	}

}
