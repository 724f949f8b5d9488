/*
 * Awards numbered checks by comparing counters in Global.UserData, or event payloads, against
 * fixed thresholds. Once started, the component subscribes to six event names through
 * EventManager, and HandleEvent routes each one to a Charge method. Each award first asks
 * CheckHasCompleted, which scans the comma-separated completeChecklist string. It then calls
 * AddCheckToUserData, which appends the id to that string and broadcasts "notify_check". Because
 * every add in this class is guarded by that lookup, the class never appends the same id twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckManager : MonoBehaviour , IEventListener {

	/// <summary>
	/// Dispatches by event name and ignores names it does not list. Payloads for got_item,
	/// jackpot_reward and unlock_monster are unboxed to int, and the collection payload is cast to
	/// CollectionLevelModel, so a payload of another type throws at the cast. Always returns false.
	/// </summary>
	bool IEventListener.HandleEvent(IEvent evt)
	{
		switch(evt.GetEventName())
		{
		case "got_coin":
			ChargeCoin();
			break;
		case "got_item":
			ChargeItemGot((int)evt.GetEventInfo());
			break;
		case "collection":
			ChargeCollection ((CollectionLevelModel)evt.GetEventInfo());
			break;
		case "jackpot_reward":
			ChargeJackpotReward((int)evt.GetEventInfo());
			break;
		case "unlock_monster":
			ChargeMonster((int)evt.GetEventInfo());
			break;
		case "shot_miss":
			ChargeMissing();
			break;
		default:
			break;
		}
		return false;
	}
	void Start () {
		// Listeners are registered in Start, so this component does not receive events sent before
		// Start runs.
		Init ();

		int count =0;
		foreach (UserItemModel um in Global.UserData.userItems)
		{
			if(um.itemId>=3000 && um.itemId <=3019)
			{
				count++;
			}
		}
	}

	private void Init()
	{
		RegisterEvents ();
	}

	/// <summary>
	/// Compares the id as a string against each comma-separated entry for an exact match. With
	/// "1,17", id 17 matches but id 7 does not, because "17" is not equal to "7". An empty list
	/// splits into one empty entry, so the result is false.
	/// </summary>
	private bool CheckHasCompleted(int checkId)
	{
		string []checklist = Global.UserData.completeChecklist.Split (',');
		foreach (string completedId in checklist)
		{
			if(checkId.ToString() == completedId)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Reads the running total earnCoins, not the amount just collected, and compares with strict
	/// greater-than. A total of 60 qualifies for checks 1 and 2, while a total of exactly 50
	/// qualifies only for check 1. The ifs are independent, so one event can award several tiers at
	/// once.
	/// </summary>
	private void ChargeCoin()
	{

		int currentCoin = Global.UserData.earnCoins;
		if(currentCoin >10 && CheckHasCompleted(1) == false)
		{
			AddCheckToUserData(1);
		}
		if(currentCoin >50 &&CheckHasCompleted(2) == false)
		{
			AddCheckToUserData(2);

		}
		if(currentCoin >100 && CheckHasCompleted(3) == false)
		{
			AddCheckToUserData(3);

		}
		if(currentCoin >200 && CheckHasCompleted(4) == false)
		{
			AddCheckToUserData(4);

		}
		if(currentCoin >500 && CheckHasCompleted(5) == false)
		{
			AddCheckToUserData(5);

		}
		if(currentCoin >800 && CheckHasCompleted(6) == false)
		{
			AddCheckToUserData(6);

		}
		if(currentCoin >1000 && CheckHasCompleted(7) == false)
		{
			AddCheckToUserData(7);

		}
		if(currentCoin >2000 && CheckHasCompleted(8) == false)
		{
			AddCheckToUserData(8);

		}
		if(currentCoin >5000 && CheckHasCompleted(9) == false)
		{
			AddCheckToUserData(9);

		}
		if(currentCoin >10000 && CheckHasCompleted(10) == false)
		{
			AddCheckToUserData(10);

		}
		if(currentCoin >20000 && CheckHasCompleted(11) == false)
		{
			AddCheckToUserData(11);

		}
		if(currentCoin >50000 && CheckHasCompleted(12) == false)
		{
			AddCheckToUserData(12);

		}
		if(currentCoin >80000 && CheckHasCompleted(48) == false)
		{
			AddCheckToUserData(48);
		}
	}
	/// <summary>
	/// Follows the same ladder pattern over currentMissBullet but compares with &gt;=, so a count
	/// of 5 meets both checks 17 and 18.
	/// </summary>
	private void ChargeMissing()
	{
		int currentMissing = Global.UserData.currentMissBullet;
		if(currentMissing >= 1 && CheckHasCompleted(17) == false)
		{
			AddCheckToUserData(17);
		}
		if(currentMissing >= 5 &&CheckHasCompleted(18) == false)
		{
			AddCheckToUserData(18);
			
		}
		if(currentMissing >= 10 && CheckHasCompleted(19) == false)
		{
			AddCheckToUserData(19);
			
		}
		if(currentMissing >= 20 && CheckHasCompleted(20) == false)
		{
			AddCheckToUserData(20);
			
		}
		if(currentMissing >= 25 && CheckHasCompleted(21) == false)
		{
			AddCheckToUserData(21);
			
		}
		if(currentMissing >= 40 && CheckHasCompleted(22) == false)
		{
			AddCheckToUserData(22);
			
		}
		if(currentMissing >= 50 && CheckHasCompleted(23) == false)
		{
			AddCheckToUserData(23);
			
		}
	}
	/// <summary>
	/// Maps one monster id to one check: 7→13, 6→14, 3→15, 5→16, 2→49, 8→50 and 9→51. Any other id
	/// awards nothing.
	/// </summary>
	private void ChargeMonster(int monsterId)
	{
		if(monsterId == 7 && CheckHasCompleted(13) == false)
		{
			AddCheckToUserData(13);
		}
		else if(monsterId == 6 && CheckHasCompleted(14) == false)
		{
			AddCheckToUserData(14);
		}
		else if(monsterId == 3 && CheckHasCompleted(15) == false)
		{
			AddCheckToUserData(15);
		}
		else if(monsterId == 5 && CheckHasCompleted(16) == false)
		{
			AddCheckToUserData(16);
		}		
		else if(monsterId == 2 && CheckHasCompleted(49) == false)
		{
			AddCheckToUserData(49);
		}
		else if(monsterId == 8 && CheckHasCompleted(50) == false)
		{
			AddCheckToUserData(50);
		}
		else if(monsterId == 9 && CheckHasCompleted(51) == false)
		{
			AddCheckToUserData(51);
		}
	}
	
	/// <summary>
	/// Item ids 3000–3019 form five groups of four. Getting an item from a group counts how many
	/// owned entries fall in that group, and the group's check (24–28) is awarded once the count
	/// reaches 4. For example, itemId 3005 tests the range 3004–3007 for check 25. Only one branch
	/// runs, so the shared have counter starts at zero for the tested group.
	/// </summary>
	private void ChargeItemGot(int itemId)
	{
		int have = 0;
		if(itemId >= 3000 && itemId <= 3003 && CheckHasCompleted(24) == false)
		{

			foreach (UserItemModel um in Global.UserData.userItems)
			{
				if(um.itemId>=3000 && um.itemId <=3003)
				{
					have++;
				}
			}
			if(have>= 4)
			{
				AddCheckToUserData(24);
			}
			
		}
		else if(itemId >= 3004 && itemId <= 3007 && CheckHasCompleted(25) == false)
		{
			foreach (UserItemModel um in Global.UserData.userItems)
			{
				if(um.itemId>=3004 && um.itemId <=3007)
				{
					have++;
				}
			}
			if(have >= 4)
			{
				AddCheckToUserData(25);
			}
		}

		else if(itemId >= 3008 && itemId <= 3011 && CheckHasCompleted(26) == false)
		{

			foreach (UserItemModel um in Global.UserData.userItems)
			{
				if(um.itemId>=3008 && um.itemId <=3011)
				{
					have++;
				}
			}
			if(have >= 4)
			{
				AddCheckToUserData(26);
			}
		}

		else if(itemId >= 3012 && itemId <= 3015 && CheckHasCompleted(27) == false)
		{
			foreach (UserItemModel um in Global.UserData.userItems)
			{
				if(um.itemId>=3012 && um.itemId <=3015)
				{
					have++;
				}
			}
			if(have >= 4)
			{
				AddCheckToUserData(27);
			}
		}

		else if(itemId >= 3016 && itemId <= 3019 && CheckHasCompleted(28) == false)
		{

			foreach (UserItemModel um in Global.UserData.userItems)
			{
				if(um.itemId>=3016 && um.itemId <=3019)
				{
					have++;
				}
			}
			if(have >= 4)
			{
				AddCheckToUserData(28);
			}
		}
	}
	/// <summary>
	/// Sets 1–8 each award one fixed check, numbered 28 plus the set number, so set 3 gives 31. Set
	/// 9 instead reads collection9setTimes and walks an independent threshold ladder, so a count of
	/// 5 can award 37, 52 and 53 in one call. Any other set value awards nothing.
	/// </summary>
	private void ChargeCollection(CollectionLevelModel model)
	{
		switch(model.Set)
		{
		case 1:
			if(CheckHasCompleted(29) == false)
			{
				AddCheckToUserData(29);
			}
			break;
		case 2:
			if(CheckHasCompleted(30) == false)
			{
				AddCheckToUserData(30);
			}
			break;
		case 3:
			if(CheckHasCompleted(31) == false)
			{
				AddCheckToUserData(31);
			}
			break;
		case 4:
			if(CheckHasCompleted(32) == false)
			{
				AddCheckToUserData(32);
			}
			break;
		case 5:
			if(CheckHasCompleted(33) == false)
			{
				AddCheckToUserData(33);
			}
			break;
		case 6:
			if(CheckHasCompleted(34) == false)
			{
				AddCheckToUserData(34);
			}
			break;
		case 7:
			if(CheckHasCompleted(35) == false)
			{
				AddCheckToUserData(35);
			}
			break;
		case 8:
			if(CheckHasCompleted(36) == false)
			{
				AddCheckToUserData(36);
			}
			break;
		case 9:
			int currentTimes = Global.UserData.collection9setTimes;
			if(currentTimes >=1 && CheckHasCompleted(37) == false)
			{
				AddCheckToUserData(37);
			}
			if(currentTimes >=2 && CheckHasCompleted(52) == false)
			{
				AddCheckToUserData(52);
			}
			if(currentTimes >=5 && CheckHasCompleted(53) == false)
			{
				AddCheckToUserData(53);
			}
			if(currentTimes >=10 && CheckHasCompleted(54) == false)
			{
				AddCheckToUserData(54);
			}
			if(currentTimes >=20 && CheckHasCompleted(55) == false)
			{
				AddCheckToUserData(55);
			}
			if(currentTimes >=50 && CheckHasCompleted(56) == false)
			{
				AddCheckToUserData(56);
			}
			if(currentTimes >=100 && CheckHasCompleted(57) == false)
			{
				AddCheckToUserData(57);
			}
			if(currentTimes >=150 && CheckHasCompleted(58) == false)
			{
				AddCheckToUserData(58);
			}
			if(currentTimes >=200 && CheckHasCompleted(59) == false)
			{
				AddCheckToUserData(59);
			}
			if(currentTimes >=500 && CheckHasCompleted(60) == false)
			{
				AddCheckToUserData(60);
			}
			if(currentTimes >=1000 && CheckHasCompleted(61) == false)
			{
				AddCheckToUserData(61);
			}
			break;

		}
	}
	/// <summary>
	/// Reward codes 0–3 map to checks 39–42, code 5 to 43, code 6 to 44 and code 7 to 38. Code 4 is
	/// handled through the completePrize total below.
	/// </summary>
	private void ChargeJackpotReward(int reward)
	{
		switch(reward)
		{
		case 0:
			if(CheckHasCompleted(39) == false)
				
			{
				AddCheckToUserData(39);
			}
			break;
		case 1:
			if(CheckHasCompleted(40) == false)
			{
				AddCheckToUserData(40);
			}
			break;
		case 2:
			if(CheckHasCompleted(41) == false)
			{
				AddCheckToUserData(41);
			}
			break;
		case 3:
			if(CheckHasCompleted(42) == false)
			{
				AddCheckToUserData(42);
			}
			break;
		case 4:
			// This else-if chain runs from the highest threshold down, so one event awards at most
			// one check. With a total of 7 and nothing completed, check 47 is added. Later events
			// then add 46 and then 45, one per event.
			int currentCompleted = Global.UserData.completePrize;
			if(currentCompleted >= 500 && CheckHasCompleted(67) == false)
			{
				AddCheckToUserData(67);
			}
			else if(currentCompleted >= 200&&CheckHasCompleted(66) == false)
			{
				AddCheckToUserData(66);
			}
			else if(currentCompleted >= 100&&CheckHasCompleted(65) == false)
			{
				AddCheckToUserData(65);
			}
			else if(currentCompleted >= 50&&CheckHasCompleted(64) == false)
			{
				AddCheckToUserData(64);
			}
			else if(currentCompleted >= 20&&CheckHasCompleted(63) == false)
			{
				AddCheckToUserData(63);
			}
			else if(currentCompleted >= 10&&CheckHasCompleted(62) == false)
			{
				AddCheckToUserData(62);
			}
			else if(currentCompleted >= 5&&CheckHasCompleted(47) == false)
			{
				AddCheckToUserData(47);
			}
			else if(currentCompleted >= 2&&CheckHasCompleted(46) == false)
			{
				AddCheckToUserData(46);
			}
			else if(currentCompleted >= 1&&CheckHasCompleted(45) == false)
			{
				AddCheckToUserData(45);
			}
			break;
		case 5:
			if(CheckHasCompleted(43) == false)
			{
				AddCheckToUserData(43);
			}
			break;
		case 6:
			if(CheckHasCompleted(44) == false)
			{
				AddCheckToUserData(44);
			}
			break;
		case 7:
			if(CheckHasCompleted(38) == false)
			{
				AddCheckToUserData(38);
			}
			break;
		}

	}
	/// <summary>
	/// The model is looked up before the list changes. The string payload of "notify_check" is the
	/// model's Id, not the checkId argument.
	/// </summary>
	private void AddCheckToUserData(int checkId)
	{
		CheckModel model = SystemConfig.GetCheckById (checkId);
		// The first entry is written without a leading comma, so the list takes the form "1,2,17".
		if(string.IsNullOrEmpty(Global.UserData.completeChecklist))
		{
			Global.UserData.completeChecklist = checkId.ToString();
		}
		else
		{
			Global.UserData.completeChecklist+= ","+checkId.ToString();
		}
		EventManager.Instance.SendEvent (new GameEvent("notify_check",model.Id.ToString()));

	}
	/// <summary>
	/// Subscribes to the same six names that HandleEvent switches on. A name added to that switch
	/// must also be registered here before it is delivered.
	/// </summary>
	private void RegisterEvents()
	{
		EventManager.Instance.AddListener (this, "got_coin");
		EventManager.Instance.AddListener (this, "got_item");
		EventManager.Instance.AddListener (this, "collection");
		EventManager.Instance.AddListener (this, "jackpot_reward");
		EventManager.Instance.AddListener (this, "unlock_monster");
		EventManager.Instance.AddListener (this, "shot_miss");

	}
}
