/*
 * Represents a pickup on the board and what it gives the player. Setup hides its icon and optional
 * plus sign until Show re-enables them. CanActivate is checked before Activate: repair pickups
 * need an item of the matching type that can be repaired, and food needs the player to be below
 * full health. Activate adds resources, repairs an item or heals, and returns false when nothing
 * applies.
 */
using System;
using static Enums;
using UnityEngine;

public class Thing : MonoBehaviour {
    public enum ThingType {
        None = 0,
        Wood = 1,
        Stone = 2,
        Copper = 3,
        Iron = 4,
        RepairWeapon = 5,
        RepairShield = 6,
        Tin = 7,
        Coal = 8,
        Steel = 9,
        Bronze = 10,
        Key = 11,
        Crystal = 12,
        RepairArmor = 13,
        Steak = 14,
        Chicken = 15,
        /// <summary>
        /// Count sits one past the last real type; Activate returns false for it as it does for
        /// None.
        /// </summary>
        Count = 16
    }

    #region Fields
    [SerializeField] private ThingType type = ThingType.None;
    [SerializeField] private int amount = 0;

    #endregion

    #region Properties
    public ThingType Type {
        get {
            return this.type;
        }
    }

    public int Amount {
        get {
            return this.amount;
        }
        set {
            this.amount = value;
        }
    }

    #endregion

    #region Methods
    #region Public
    internal void Setup() {
        this.transform.Find("Sprite").GetComponent<SpriteRenderer>().enabled = false;
        // The plus child is optional, so it is toggled only when it exists.
        Transform _plus = this.transform.Find("Plus");
        if (_plus != null) {
            _plus.GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    internal void SetIconSortingOrder(int sortOrder) {
        // The icon is drawn two sorting steps above the given order so it sits over the base it is
        // placed on.
        this.transform.Find("Sprite").GetComponent<SpriteRenderer>().sortingOrder = sortOrder + 2;
    }

    internal void Show() {
        this.transform.Find("Sprite").GetComponent<SpriteRenderer>().enabled = true;
        Transform _plus = this.transform.Find("Plus");
        if (_plus != null) {
            _plus.GetComponent<SpriteRenderer>().enabled = true;

        }
    }

    internal bool CanActivate(Player player) {
        if (this.type == ThingType.RepairWeapon && !player.CanRepairItem(ItemType.Weapon)) {
            return false;
        }

        if (this.type == ThingType.RepairShield && !player.CanRepairItem(ItemType.Shield)) {
            return false;
        }

        if (this.type == ThingType.RepairArmor && !player.CanRepairItem(ItemType.Body)) {
            return false;
        }

        if (this.type == ThingType.Steak || this.type == ThingType.Chicken) {
            if (player.IsFullHealth) {
                return false;
            }
        }

        // None, Count and all resource types pass this check, even though Activate returns false
        // for None and Count.
        return true;
    }

    internal bool Activate(Player player) {
        if (this.type == ThingType.Stone) {
            player.AddResource(Resource.Stone, this.amount, true);
        }
        else if (this.type == ThingType.Copper) {
            player.AddResource(Resource.Copper, this.amount, true);
        }
        else if (this.type == ThingType.Iron) {
            player.AddResource(Resource.Iron, this.amount, true);
        }
        else if (this.type == ThingType.Wood) {
            player.AddResource(Resource.Wood, this.amount, true);
        }
        else if (this.type == ThingType.RepairWeapon) {
            // The repair check is repeated here, so Activate refuses a repair even when
            // CanActivate was skipped.
            if (player.CanRepairItem(ItemType.Weapon)) {
                player.RepairItemPartly(ItemType.Weapon, this.amount);
            }
            else {
                return false;
            }
        }
        else if (this.type == ThingType.RepairShield) {
            if (player.CanRepairItem(ItemType.Shield)) {
                player.RepairItemPartly(ItemType.Shield, this.amount);
            }
            else {
                return false;
            }
        }
        else if (this.type == ThingType.RepairArmor) {
            if (player.CanRepairItem(ItemType.Body)) {
                player.RepairItemPartly(ItemType.Body, this.amount);
            }
            else {
                return false;
            }
        }
        else if (this.type == ThingType.Tin) {
            player.AddResource(Resource.Tin, this.amount, true);
        }
        else if (this.type == ThingType.Coal) {
            player.AddResource(Resource.Coal, this.amount, true);
        }
        else if (this.type == ThingType.Steel) {
            player.AddResource(Resource.Steel, this.amount, true);
        }
        else if (this.type == ThingType.Bronze) {
            player.AddResource(Resource.Bronze, this.amount, true);
        }
        else if (this.type == ThingType.Key) {
            player.AddResource(Resource.Key, this.amount, true);
        }
        else if (this.type == ThingType.Crystal) {
            // Crystal uses its own method instead of the shared resource call.
            player.AddResourceCrystal(this.amount, true);
        }
        else if (this.type == ThingType.Steak) {
            // Steak and Chicken heal by their amount in the same way. Unlike the resource pickups,
            // they pass false as the second argument.
            player.AddResourceHealth(this.amount, false);
        }
        else if (this.type == ThingType.Chicken) {
            player.AddResourceHealth(this.amount, false);
        }
        else {
            return false;
        }
        return true;
    }
    #endregion
    #endregion
}
