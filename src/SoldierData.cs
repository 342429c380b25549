/*
 * Holds one soldier type's stats (id, damage per second, attack interval, cost, title and unlock
 * level) as plain fields, read and written through paired get and set methods that do no checks.
 */
using UnityEngine;

public class SoldierData {

    public SoldiersManager.SOLDIER_ID UniqueId;
    /// <summary>
    /// Each stat keeps its default (zero, or null for title) until its setter runs.
    /// </summary>
    private int DPS;
    private float TIME_PER_ATTACK;
    private int cost;
    private string title;
    private int unlockAtLevel;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public SoldiersManager.SOLDIER_ID GetId(){
        return UniqueId;
    }

    public void SetId(SoldiersManager.SOLDIER_ID id)
    {
        UniqueId = id;
    }

    public void SetDPS(int dps)
    {
        DPS = dps;
    }

    public int GetDPS()
    {
        return DPS;
    }

    public void SetTIME_PER_ATTACK(float timePerAttack)
    {
        TIME_PER_ATTACK = timePerAttack;
    }

    public float GetTIME_PER_ATTACK()
    {
        return TIME_PER_ATTACK;
    }

    public void SetUnlockAtLevel(int unlockLevel)
    {
        unlockAtLevel = unlockLevel;
    }

    public int GetUnlockAtLevel()
    {
        return unlockAtLevel;
    }

    public string GetTitle()
    {
        return title;
    }

    /// <summary>
    /// Stores the value as given; null is accepted, and GetTitle then returns null.
    /// </summary>
    public void SetTitle(string title1)
    {
        title =title1;
    }

    public void SetCost(int cost1)
    {
        cost = cost1;
    }

    public int GetCost()
    {
        return cost;
    }
}
