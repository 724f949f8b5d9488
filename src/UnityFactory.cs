/*
 * Static helpers that instantiate prefabs from Resources (slot visuals, items, effects, notices
 * and popups) and save or load the player's data. SaveData snapshots coin and item transforms into
 * Global.UserData, serializes it with LitJson, encrypts it and writes it to a file. LoadData
 * reverses those steps, and each of its paths leaves Global.UserData assigned. The popup builders
 * wire button callbacks to a caller's method by name, open the view and raise "ui_open".
 * OnGUIClick and OnGUIClose raise "gui_click" and "gui_close", which AudioManager turns into
 * sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
public class UnityFactory : MonoBehaviour {

        public static GameObject CreateSlotAnimation(GameObject parent)
		{
			// The animation is parented at a fixed offset with identity rotation and returned
			// deactivated, so the caller must activate it before it shows.
			GameObject go = Instantiate(Resources.Load("Prefab/General/SlotAnimation")) as GameObject;
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(0, -0.5f, -0.25f);
			go.transform.localScale = new Vector3(1, 1, 1);
			go.transform.localRotation = Quaternion.identity;
            go.SetActiveRecursively(false);

            return go;
        }
       public static GameObject CreateSlotItem(int slotId, GameObject parent)
        {
            GameObject go = Instantiate(Resources.Load(string.Format("Prefab/SlotItem/Slot_{0}",slotId.ToString()))) as GameObject;
            go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(0, -0.5f, -0.25f);
            // Multiplies the prefab's own scale rather than setting it; a prefab at scale 1 ends
            // at 0.55.
            go.transform.localScale *= 0.55f ;
            return go;
        }
        /// <summary>
        /// Input delegate for buttons. Only a TAP raises gui_click, which AudioManager plays as the
        /// click sound; other pointer events are ignored.
        /// </summary>
        public static void OnGUIClick(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                EventManager.Instance.SendEvent(new GameEvent("gui_click", null));
            }
        }
        public static void OnGUIClose(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                EventManager.Instance.SendEvent(new GameEvent("gui_close", null));

            }
        }

        //保存用户数据
        public static bool SaveData(IList<CoinView> coins, IList<ItemView> collections)
		{
            Logger.Add("Save User Data");

            // Nothing is saved until the tutorial is finished, and the false return tells the
            // caller no file was written.
            if (Global.TutorialStep < Config.TUTORIAL_TOTAL_STEP)
            {
                return false;
            }

            // The coin list is replaced on each save, so only the coins passed in now are stored;
            // null entries are skipped.
            Global.UserData.userPusherCoins = new List<PusherCoinModel>();
            // Saved time is the earlier total plus seconds since launch, rounded to int; for
            // example, 100 + 12.6 gives 113.
            Global.UserData.totalOnlineTime = Convert.ToInt32(Global.UserData.lastTotalOnlineTime + Time.time);
			PusherCoinModel coin;
			PusherItemModel item;
			string json;
			
			foreach (CoinView coinView in coins)
			{
				if (coinView != null)
				{
					coin = new PusherCoinModel();
					
					// Each coordinate is rounded to two decimals by formatting and reparsing, so
					// 1.2345 becomes 1.23. Rotations are stored as Euler angles.
					coin.p_x = double.Parse(coinView.transform.position.x.ToString("0.00"));
					coin.p_y = double.Parse(coinView.transform.position.y.ToString("0.00"));
					coin.p_z = double.Parse(coinView.transform.position.z.ToString("0.00"));
					coin.r_x = double.Parse(coinView.transform.rotation.eulerAngles.x.ToString("0.00"));
					coin.r_y = double.Parse(coinView.transform.rotation.eulerAngles.y.ToString("0.00"));
					coin.r_z = double.Parse(coinView.transform.rotation.eulerAngles.z.ToString("0.00"));


                    Global.UserData.userPusherCoins.Add(coin);
                }
			}

			Global.UserData.userPusherItems = new List<PusherItemModel>();
			
			foreach (ItemView itemView in collections)
			{
				if (itemView != null)
				{
					item = new PusherItemModel();
					// Items also record itemId alongside the same rounded position and rotation.
					item.id = itemView.itemId;
					item.p_x = double.Parse(itemView.transform.position.x.ToString("0.00"));
					item.p_y = double.Parse(itemView.transform.position.y.ToString("0.00"));
					item.p_z = double.Parse(itemView.transform.position.z.ToString("0.00"));
					item.r_x = double.Parse(itemView.transform.rotation.eulerAngles.x.ToString("0.00"));
					item.r_y = double.Parse(itemView.transform.rotation.eulerAngles.y.ToString("0.00"));
					item.r_z = double.Parse(itemView.transform.rotation.eulerAngles.z.ToString("0.00"));
					
					Global.UserData.userPusherItems.Add(item);
				}
			}
			
			// The whole user model, including both lists, is serialized, DES-encrypted and written
			// as user/data; LoadData reads it back with the matching Utili helpers.
			json = JsonMapper.ToJson(Global.UserData);
			json = Utili.EncryptDES(json);
			Utili.SaveJsonFile("user", "data", json);		

			return true;
		}

		//加载用户数据
		public static void LoadData()
		{
			string json = Utili.ReadJsonFile("user", "data");

            // Text containing the value of Utili.GetGuid() is treated as unencrypted and skips
            // decryption. Anything else is decrypted, and if that throws, the raw text is kept and
            // still passed to the parser.
            if (!string.IsNullOrEmpty(json) 
                && json.Contains(Utili.GetGuid()) == false)
            {
                try
                {
                    json = Utili.DecryptDES(json);
                }
                catch (Exception ex)
                {
                    Logger.Add(ex.Message);
                }
            }

            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    // A parse failure falls back to an empty model, so bad data resets the player
                    // instead of stopping the load.
                    Global.UserData = JsonMapper.ToObject<UserModel>(json);
                }
                catch (Exception ex)
                {
                    Logger.Add(ex.Message);
                    Global.UserData  = new UserModel();
                }

                // Whenever the file had content, the loaded or fallback model is stamped with the
                // current game version; the empty-file branch keeps the model's default.
                Global.UserData.userVersion = Global.gameVersion;
            }
            else
            {
                Global.UserData = new UserModel();
            }
		}

        public static GameObject CreateEffect(string name)
        {
            // Renamed to the bare effect name, dropping the "(Clone)" suffix that Instantiate
            // adds.
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/Effect/" + name));
            go.name = name;

            return go;
        }
        //创建物品
        public static GameObject CreateItem(int id)
        {
            return CreateItem(id, false, true);
        }

        //创建2D物品
        public static GameObject Create2DItem(int id)
        {
            return CreateItem(id, false, false);
        }

		//创建物品
		public static GameObject CreateItem(int id, bool useRigidbody, bool is3D)
        {
            // is3D picks the prefab folder, so id 5 loads Prefab/Item/5 or Prefab/Item2D/5. Both
            // wrappers above pass useRigidbody as false.
            string preFabName = is3D ? "Prefab/Item/" : "Prefab/Item2D/";
            GameObject go = (GameObject)Instantiate(Resources.Load(preFabName + id.ToString()));
            go.transform.localPosition = Vector3.zero;


			// Only with useRigidbody does the item get gravity physics and the "item" tag.
			if (useRigidbody)
			{
                Rigidbody body = go.AddComponent<Rigidbody>();
                body.useGravity = true;
                go.tag = "item";
			}
			
			return go;

		}

        //创建确认框
        public static UIPopView Confrim(MonoBehaviour parent, string txtContent, string okScript, bool inherit)
        {
            return Confrim(parent, txtContent, okScript,string.Empty, inherit);
        }

        //创建确认框
        public static UIPopView Confrim(MonoBehaviour parent, string txtContent, string okScript, string cancelScript, bool inherit)
        {
            // Starts from the object Global.loader returns for ui_confrim. With inherit, its z is
            // set one unit below the parent's world z, so a parent at 5 puts the box at 4.
            GameObject go = Global.loader.Get("ui_confrim");
            if (inherit)
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, parent.transform.position.z - 1);

            Transform content = go.transform.FindChild("content");
            UIButton okBtn = content.FindChild("ok").GetComponent<UIButton>();
            UIButton closeBtn = content.FindChild("close").GetComponent<UIButton>();
            SpriteText txt = go.transform.FindChild("content/txt").GetComponent<SpriteText>();
            UIPopView uiPopView = go.GetComponent<UIPopView>();

            // Only the ok button gets the click-sound delegate here. Both buttons call methods on
            // parent by name: okScript, and cancelScript, which the shorter overload passes as
            // empty.
            okBtn.SetInputDelegate(OnGUIClick);
            okBtn.scriptWithMethodToInvoke = parent;
            okBtn.methodToInvoke = okScript;

            closeBtn.scriptWithMethodToInvoke = parent;
            closeBtn.methodToInvoke = cancelScript;

            txt.Text = txtContent;
            uiPopView.Open();
            // Raising ui_open makes AudioManager play the popup sound.
            EventManager.Instance.SendEvent(new GameEvent("ui_open", null));
            return uiPopView;
        }

        public static UIPopView Alert(string txtContent)
        {
            // Parent is null and inherit is false, so the parent's transform is never read and the
            // close button has no method target.
            return Alert(null, txtContent, string.Empty, false);
        }

        //创建警告框
        public static UIPopView Alert(MonoBehaviour parent, string txtContent, string okScript, bool inherit)
        {
            GameObject go = Global.loader.Get("ui_alert");
            if (inherit)
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, parent.transform.position.z - 1);

            Transform content = go.transform.FindChild("content");
            UIButton closeBtn = content.FindChild("close").GetComponent<UIButton>();
            SpriteText txt = content.FindChild("txt").GetComponent<SpriteText>();
            UIPopView uiPopView = go.GetComponent<UIPopView>();

            closeBtn.SetInputDelegate(OnGUIClick);
            closeBtn.scriptWithMethodToInvoke = parent;
            closeBtn.methodToInvoke = okScript;

            txt.Text = txtContent;
            uiPopView.Open();

            EventManager.Instance.SendEvent(new GameEvent("ui_open", null));
            return uiPopView;
        }

        //提醒
        public static GameObject Notify(string info)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/UI/ui_notify"));
            NotifyView view = go.AddComponent<NotifyView>();
            view.info = info;
            return go;
        }

        //解锁
        public static GameObject Notify_UnlockMonster(string id)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/UI/ui_notify_monster"));
            // The monster picture comes from Prefab/monster2D/ plus the id and is centered under
            // the notice's "pic" child. Unlike Notify, no info text is set on the NotifyView.
            GameObject pic = (GameObject) Instantiate(Resources.Load("Prefab/monster2D/" + id));

            pic.transform.parent = go.transform.FindChild("pic");
            pic.transform.localPosition = Vector3.zero;

            go.AddComponent<NotifyView>();
            return go;
        }

		//粒子特效
        public static GameObject CreateParticleEffect(string effectName, Transform parent, Vector3 localPosition)
        {
			// Without a parent, the effect is returned where Global.loader left it and
			// localPosition is ignored.
			GameObject go = Global.loader.Get("CombatEffects/effect/" + effectName, false, true);

            if (parent != null)
            {
                go.transform.parent = parent;
                go.transform.localPosition = localPosition;
            }
			return go;
		}
		

        public static GameObject CreateLogUI()
        {
            string displayName = "ui_log";
            GameObject ui = null;
            // Returns null when an object named ui_log already exists, so only the first call
            // yields a new object.
            GameObject exist = GameObject.Find("ui_log");
            if (exist == null)
            {
                ui = (GameObject)Instantiate(Resources.Load("Prefab/Log/log_content"));
                ui.name = displayName;
                ui.AddComponent<LogView>();
                ui.AddComponent<UIPopView>().isCache = false;
            }

            return ui;
        }

        //载入提示
        public static void Loading()
        {
            // Global.loading serves as the single-instance guard; nothing is created while it
            // holds a view.
            if (Global.loading == null)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Prefab/UI/ui_loading"));
                Global.loading = go.AddComponent<LoadingView>();
            }
        }

        //移除按钮指向的方法
        public static void RemoveButtonMethod(UIButton btn)
        {
            // Clears both the target and the method, so a tap no longer invokes the earlier
            // callback.
            btn.scriptWithMethodToInvoke = null;
            btn.methodToInvoke = string.Empty;
        }
}
