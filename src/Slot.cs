/*
 * Drives a slot machine on top of SlotView. SlotBegin picks a result string of three
 * comma-separated symbol ids and passes it to the view, and the view's callbacks report each reel
 * that stops and the end of the spin, which returns the state to Idle. Results normally come from
 * a queue that InitData refills from the weighted SystemConfig.SlotList. Tutorial steps 3 and 5
 * force fixed lines, and two rising rates can force "1,1,1" while 777 time remains or full points
 * are at their maximum. Init must run before use, and Slot777Time counts down once per second
 * while playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Slot : MonoBehaviour, IModular {
    // 代理
    // 老虎机代理
    public delegate void StartSlotDelegate();
    public StartSlotDelegate startSlotDel;
    public delegate void StopSlotDelegate(string result, int index);
    public StopSlotDelegate stopSlotDel;
    public delegate bool SlotOverDelegate();
    public SlotOverDelegate slotOverDel;
    public delegate void Slot777TimeDelegate(float time);
    public Slot777TimeDelegate slot777Del;
    public float Slot777Time {
        get { return slot777Time; }
        // Every write calls slot777Del without a null check, including Add777Time and the
        // countdown, so the delegate must be set first.
        set {
            slot777Time = value;
            slot777Del(value);
        }
    }

    public SlotView slotView;

    private Queue<string> resultList;
    private string currentResult;
    public enum SlotState { Idle, Slot }
    private SlotState state;
    private float slot777Time;
    private bool move;
    private float current777Rate;
    private float fullCurrent777Rate;

    public void Init() {
        slotView = gameObject.AddComponent<SlotView>();
        slotView.Init();
        slotView.startSlotDel += StartSlot;
        slotView.stopSlotDel += StopSlot;
        slotView.slotOverDel += SlotOver;
        state = SlotState.Idle;
        current777Rate = Config.SLOT_777_BASE_RATE;
        fullCurrent777Rate = Config.SLOT_FULL_777_BASE_RATE;

        InitData();
    }

    public void InitData() {
        resultList = new Queue<string>();

        bool isMatch = false;

        // The entries' Percentage values act as consecutive slices of [0,1]. If the roll falls past
        // all of them, a mixed line is produced instead.
        double roll = Random.Range(0f, 1f);
        foreach (SlotModel sm in SystemConfig.SlotList) {
            if (roll < sm.Percentage) {
                resultList.Enqueue(sm.Id + "," + sm.Id + "," + sm.Id);
                isMatch = true;
                break;
            } else {
                roll -= sm.Percentage;
            }
        }
        if (!isMatch) {
            // a is drawn from below SlotList.Count / 2 and c from above it, with exclusive upper
            // bounds, so a and c always differ and the mixed line is never a triple. With a count
            // of 8, a is 1–3, b is 1–7 and c is 5–7.
            int a = UnityEngine.Random.Range(1, SystemConfig.SlotList.Count / 2);
            int b = UnityEngine.Random.Range(1, SystemConfig.SlotList.Count);
            int c = UnityEngine.Random.Range(SystemConfig.SlotList.Count / 2 + 1, SystemConfig.SlotList.Count);
            resultList.Enqueue(a + "," + b + "," + c);
        }
    }

    public void Play() {
        move = true;
        slotView.Play();
        InvokeRepeating("Check777Time", 1f, 1f);
    }

    public void Pause() {
        move = false;
        CancelInvoke("Check777Time");
    }

    public void SlotBegin() {
        // A request during a spin is ignored; only SlotOver sets the state back to Idle.
        if (state == SlotState.Idle) {
            GetResultFromQueue();
            if (slotView != null) {
                slotView.StartSlot(currentResult);
            }
            state = SlotState.Slot;
        }
    }
    public bool ResetSlotData() {
        // Replaces the queue with a single freshly rolled result and always returns false.
        InitData();
        return false;
    }

    //新手开启老虎机鼠标响应
    public bool OpenSlotMouse(){
        return slotView.OpenSlotMouse();
    }

    //新手屏蔽老虎机鼠标响应
    public void CloseSlotMouse()
    {
        slotView.CloseSlotMouse();
    }


    public void Add777Time(float time) {
        Slot777Time += time;
    }
    private void Check777Time() {
        if (move && Slot777Time > 0f) {
            // Each tick writes twice, subtracting a second and then clamping at zero, so
            // slot777Del fires twice per tick.
            Slot777Time -= 1f;
            Slot777Time = Slot777Time > 0 ? Slot777Time : 0;
        }
    }

    // 获取老虎机结果
    private void GetResultFromQueue() {
        // 777
        if (Global.TutorialStep == 3) {
            currentResult = "7,7,7";
        } else if (Global.TutorialStep == 5) {
            currentResult = "1,1,1";
        } else {
            if (Slot777Time > 0f) {
                // The check roll > 1 - rate hits with probability rate. Each miss raises the rate
                // by SLOT_777_ADD_STEP, and a hit, or no remaining 777 time, resets it to the
                // base.
                float roll = Random.Range(0f, 1f);
                if (roll > 1f - current777Rate) {
                    currentResult = "1,1,1";
                    current777Rate = Config.SLOT_777_BASE_RATE;
                    return;
                } else {
                    current777Rate += Config.SLOT_777_ADD_STEP;
                }
            } else {
                current777Rate = Config.SLOT_777_BASE_RATE;
            }
            if (Global.UserData.fullPoints >= Config.MAX_FULL) {
                float roll = Random.Range(0f, 1f);
                if (roll > 1f - fullCurrent777Rate) {
                    currentResult = "1,1,1";
                    fullCurrent777Rate = Config.SLOT_FULL_777_BASE_RATE;
                    return;
                } else {
                    fullCurrent777Rate += Config.SLOT_FULL_777_ADD_STEP;
                }
            } else {
                fullCurrent777Rate = Config.SLOT_FULL_777_BASE_RATE;
            }

            // InitData enqueues exactly one result into a new queue, so the queue is refilled
            // whenever it is found empty.
            if (resultList.Count == 0) {
                InitData();
            }
            currentResult = resultList.Dequeue();
        }

    }

    private void RefreshData() {}


    /***代理***/
    private void StartSlot() {
        startSlotDel();
    }
    private void StopSlot(int index) {
        RefreshData();
        // Only this delegate is null-checked; startSlotDel and slotOverDel are invoked directly.
        if (stopSlotDel != null) {
            stopSlotDel(currentResult, index);
        }
    }
    private bool SlotOver() {
        state = SlotState.Idle;
        return slotOverDel();
    }
}
