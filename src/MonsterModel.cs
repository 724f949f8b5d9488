/*
 * Holds a monster's settings as public fields with no logic, so callers set and read every value
 * directly.
 */
using UnityEngine;

public class MonsterModel
{
    public int Id;
    public string Name;
    public string Description;
    public int Hp;
    public bool IsSlot;
    public int UnlockLevel;
    public int UnlockCoins;
    public int ShowRate;
    public int HitCoin;
    public int KillCoin;
    public int FullPoints;
    
}
