/*
 * Carries one item's type, id and an amount that can be added to.
 */
using System;
using LitJson;
using UnityEngine;

public class DecomposeItemData 
{
    public int Type;
    public int ItemId;
    public int Amount;
    public DecomposeItemData() { }
    /// <summary>
    /// Adds onto the current Amount; a negative argument lowers it.
    /// </summary>
    public void AddAmout(int amount) { Amount += amount; }
}
