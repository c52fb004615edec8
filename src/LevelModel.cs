/*
 * Holds a generated level as serializable data: grid size, foreground tiles, background water
 * tiles, the water rectangle's start and end cells, a flag for adding water, and the exit
 * direction. The constructor creates both tile lists, so callers can add to them without null
 * checks.
 */
using LevelGenerator;
using System;
using System.Collections.Generic;

[Serializable]
public class LevelModel
{
    public int ArrayX { get; set; }
    public int ArrayY { get; set; }

    public List<TileModel> Tiles { get; set; }
    public List<TileModel> BackgroundWater { get; set; }

    public int WaterStartX { get; set; }
    public int WaterStartY { get; set; }
    public int WaterEndX { get; set; }
    public int WaterEndY { get; set; }
    public bool AddWater { get; set; }

    public TileManager.ExitSpawnOptions.Direction ExitDirection { get; set; }

    public LevelModel()
    {
        this.Tiles = new List<TileModel>();
        this.BackgroundWater = new List<TileModel>();
        this.ArrayX = 0;
        this.ArrayY = 0;
        this.AddWater = false;
    }
}
