/*
 * Picks a random sprite pair at setup for a corpse tile, shows the normal sprite and keeps the
 * used sprite in spriteUsed.
 */
using UnityEngine;

public class TileCorpse : TileHouse
{
    [SerializeField]
	private SpritePair[] spritePairs;

    internal override void Setup(GameSetupManager gameSetupManager, Position position, BlueprintManager.TileType tileType)
    {
        base.Setup(gameSetupManager, position, tileType);
        
        int valueToUse = Random.Range(0, spritePairs.Length);
        
        iconSprite.sprite = spritePairs[valueToUse].Normal;
        spriteUsed = spritePairs[valueToUse].Used;
    }

    [System.Serializable]
    public class SpritePair
    {
    	public Sprite Normal;
    	public Sprite Used;
    }
}
