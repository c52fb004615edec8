using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
    static Item MakeItem(int maxHealth, int maxDamage, int reductionStep)
    {
        var item = new GameObject("Sword").AddComponent<Item>();
        Set(item, "type", ItemType.Weapon);
        Set(item, "uniqueID", "sword");
        Set(item, "maxHealth", maxHealth);
        Set(item, "maxDamage", maxDamage);
        Set(item, "reductionStep", reductionStep);
        item.Setup();
        return item;
    }

    [Fact]
    public void DamageFallsWithWearAndRepairRestoresIt()
    {
        Item item = MakeItem(10, 7, 3);
        Assert.Equal(7, item.Damage);
        item.SetHealth(4);
        Assert.Equal(7 - 6 / 3, item.Damage);
        Assert.Equal(3, item.GetDamageWithShieldReduction(2));
        Assert.Equal(0, item.GetDamageWithShieldReduction(9));
        item.Repair();
        Assert.Equal(10, item.Health);
        Assert.Equal(1, item.TimesRepaired);
        Assert.Equal(7, item.Damage);
    }
}
