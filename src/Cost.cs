/*
 * Holds a price as ten resource amounts and checks it against a Player's stock. PlayerCanAfford,
 * HandlePayment and GetNumberOfCosts each read all ten fields. GetValue and SetValue map an
 * Enums.Resource value to the field of the same name, so code can read or change one amount by
 * resource type. Resource types with no field here read as 0, and writes to them are ignored.
 */
using System;
using UnityEngine;

[Serializable]
public class Cost
{
    public int Wood;
    public int Stone;
    public int Copper;
    public int Iron;
    public int Leather;
    public int Tin;
    public int Coal;
    public int Steel;
    public int Bronze;
    public int Key;

    internal bool PlayerCanAfford( Player player )
    {
        // True only if every amount is covered. A price of zero in a resource always passes for a
        // non-negative stock.
        return
        player.ResourceWood >= Wood &&
        player.ResourceStone >= Stone &&
        player.ResourceCopper >= Copper &&
        player.ResourceIron >= Iron &&
        player.ResourceLeather >= Leather &&
        player.ResourceTin >= Tin &&
        player.ResourceCoal >= Coal &&
        player.ResourceSteel >= Steel &&
        player.ResourceBronze >= Bronze &&
        player.ResourceKey >= Key;
    }

    /// <summary>
    /// Subtracts each non-zero amount by passing its negative to the matching AddResource method.
    /// It does no affordability check of its own.
    /// </summary>
    internal void HandlePayment( Player player )
    {
        if ( Wood != 0 )
        {
            player.AddResourceWood( -Wood );
        }

        if ( Stone != 0 )
        {
            player.AddResourceStone( -Stone );
        }

        if ( Copper != 0 )
        {
            player.AddResourceCopper( -Copper );
        }

        if ( Iron != 0 )
        {
            player.AddResourceIron( -Iron );
        }

        if ( Leather != 0 )
        {
            player.AddResourceLeather( -Leather );
        }

        if ( Tin != 0 )
        {
            player.AddResourceTin( -Tin );
        }

        if ( Coal != 0 )
        {
            player.AddResourceCoal( -Coal );
        }

        if ( Steel != 0 )
        {
            player.AddResourceSteel( -Steel );
        }

        if ( Bronze != 0 )
        {
            player.AddResourceBronze( -Bronze );
        }

        if ( Key != 0 )
        {
            player.AddResourceKey( -Key );
        }
    }

    /// <summary>
    /// Counts how many resources have a positive amount. For example, Wood 3 and Key 1 with the
    /// rest 0 gives 2. Zero or negative amounts are not counted.
    /// </summary>
    internal int GetNumberOfCosts()
    {
        return 0
            + ( Wood > 0 ? 1 : 0 )
            + ( Stone > 0 ? 1 : 0 )
            + ( Copper > 0 ? 1 : 0 )
            + ( Iron > 0 ? 1 : 0 )
            + ( Leather > 0 ? 1 : 0 )
            + ( Tin > 0 ? 1 : 0 )
            + ( Coal > 0 ? 1 : 0 )
            + ( Steel > 0 ? 1 : 0 )
            + ( Bronze > 0 ? 1 : 0 )
            + ( Key > 0 ? 1 : 0 );
    }

    internal int GetValue( Enums.Resource type )
    {
        if ( type == Enums.Resource.Bronze )
        {
            return Bronze;
        }
        else if ( type == Enums.Resource.Coal )
        {
            return Coal;
        }
        else if ( type == Enums.Resource.Copper )
        {
            return Copper;
        }
        else if ( type == Enums.Resource.Iron )
        {
            return Iron;
        }
        else if ( type == Enums.Resource.Key )
        {
            return Key;
        }
        else if ( type == Enums.Resource.Leather )
        {
            return Leather;
        }
        else if ( type == Enums.Resource.Steel )
        {
            return Steel;
        }
        else if ( type == Enums.Resource.Stone )
        {
            return Stone;
        }
        else if ( type == Enums.Resource.Tin )
        {
            return Tin;
        }
        else if ( type == Enums.Resource.Wood )
        {
            return Wood;
        }
        // Reached for None, Crystal, Health and the body, weapon and shield health or damage
        // types, none of which has a field here.
        return 0;
    }

    /// <summary>
    /// Uses the same mapping as GetValue. Types without a field fall through every branch and
    /// change nothing.
    /// </summary>
    internal void SetValue( Enums.Resource type, int value )
    {
        if ( type == Enums.Resource.Bronze )
        {
            Bronze = value;
        }
        else if ( type == Enums.Resource.Coal )
        {
            Coal = value;
        }
        else if ( type == Enums.Resource.Copper )
        {
            Copper = value;
        }
        else if ( type == Enums.Resource.Iron )
        {
            Iron = value;
        }
        else if ( type == Enums.Resource.Key )
        {
            Key = value;
        }
        else if ( type == Enums.Resource.Leather )
        {
            Leather = value;
        }
        else if ( type == Enums.Resource.Steel )
        {
            Steel = value;
        }
        else if ( type == Enums.Resource.Stone )
        {
            Stone = value;
        }
        else if ( type == Enums.Resource.Tin )
        {
            Tin = value;
        }
        else if ( type == Enums.Resource.Wood )
        {
             Wood = value;
        }
    }
}
