/*
 * Turns the tile manager's result into a LevelModel and stores it with BinaryFormatter under
 * Application.persistentDataPath. Export shifts every tile by the negated minimum x and y, so the
 * smallest coordinates become 0. It sizes the level arrays from the bounding box. When water
 * generation succeeded, it shifts the water tiles and endpoints by the same offsets. LoadLevel
 * reads a file back through a binder that refuses types outside a fixed set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using UnityEngine;

namespace LevelGenerator
{
    public class LevelExporter : MonoBehaviour
    {
        #region Internal
        internal void Export(string fileName, ScenarioPlan plan, TileManager tileManager)
        {
            List<NodeTile> tiles = tileManager.Tiles;
            TileManager.ExitSpawnOptions exitOptions = tileManager.ExitOptions;

            LevelModel levelModel = new LevelModel();

            float minY = float.MaxValue;
            float minX = float.MaxValue;

            float maxX = float.MinValue;
            float maxY = float.MinValue;

            for (int i = 0; i < tiles.Count; i++)
            {
                if (tiles[i].Position.x < minX)
                {
                    minX = tiles[i].Position.x;
                }
                if (tiles[i].Position.y < minY)
                {
                    minY = tiles[i].Position.y;
                }

                if (tiles[i].Position.x > maxX)
                {
                    maxX = tiles[i].Position.x;
                }
                if (tiles[i].Position.y > maxY)
                {
                    maxY = tiles[i].Position.y;
                }
            }

            // Example: tiles spanning x −3..4 and y 2..5 get offsets 3 and −2, so stored x runs
            // 0..7 and y runs 0..3.
            float offsetX = -minX;
            float offsetY = -minY;

            //Parse tiles so they fit in arrays

            for (int i = 0; i < tiles.Count; i++)
            {
                TileModel tileModel = new TileModel();
                tileModel.X = tiles[i].Position.x + offsetX;
                tileModel.Y = tiles[i].Position.y + offsetY;
                tileModel.Type = tiles[i].Type;

                levelModel.Tiles.Add(tileModel);
            }

            // Array size is the inclusive span: for x −3..4 that is 4 − (−3) + 1 = 8 columns.
            int sizeX = (int)maxX - (int)minX + 1;
            int sizeY = (int)maxY - (int)minY + 1;

            levelModel.ArrayX = sizeX;
            levelModel.ArrayY = sizeY;
            levelModel.ExitDirection = exitOptions.ExitDirection;

            if (tileManager.SuccessfulWater)
            {
                levelModel.AddWater = true;
                List<TileModel> tilesList = new List<TileModel>();
                for (int i = 0; i < tileManager.GlobalWaterList.Count; i++)
                {
                    Vector2 tilePosSave = tileManager.GlobalWaterList[i].Position;
                    // Water uses the tile offsets rather than its own bounds, so it lines up with
                    // the tiles in the same array space.
                    float tileXSave = tilePosSave.x + offsetX;
                    float tileYSave = tilePosSave.y + offsetY;
                    tilesList.Add(new TileModel() { Type = tileManager.GlobalWaterList[i].Type, X = tileXSave, Y = tileYSave });
                }

                levelModel.BackgroundWater = tilesList;

                levelModel.WaterStartX = (int)(tileManager.WaterStartPosition.x + offsetX);
                levelModel.WaterStartY = (int)(tileManager.WaterStartPosition.y + offsetY);

                levelModel.WaterEndX = (int)(tileManager.WaterEndPosition.x + offsetX);
                levelModel.WaterEndY = (int)(tileManager.WaterEndPosition.y + offsetY);
            }

            ExportLevel(levelModel, fileName);
        }

        /// <summary>
        /// Blocks the calling thread for one second before reading. Returns null when the file is
        /// absent, or when opening or deserializing throws, including when the binder refuses a
        /// type; the error is only logged.
        /// </summary>
        public static LevelModel LoadLevel(string fileName)
        {
            Thread.Sleep(1000);
            try
            {

                if (File.Exists(Application.persistentDataPath + "/" + fileName))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new LevelBinder();
                    using (FileStream stream = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Open))
                    {
                        return (LevelModel)formatter.Deserialize(stream);
                    }
                }
            }
            catch
            {
                Debug.LogError("Level could not be loaded");
            }
            return null;
        }

        /// <summary>
        /// FileMode.Create replaces any existing file of that name. Returns false and logs on any
        /// exception, true otherwise; the binder plays no part when writing.
        /// </summary>
        public static bool ExportLevel(LevelModel level, string fileName)
        {
            try
            {
                BinaryFormatter formatter = new BinaryFormatter();
                using (FileStream stream = File.Open(Application.persistentDataPath + "/" + fileName, FileMode.Create))
                {
                    formatter.Serialize(stream, level);
                }
            }
            catch
            {
                Debug.LogError("Level could not be exported");
                return false;
            }
            return true;
        }
        #endregion

        #region Private
        /// <summary>
        /// Allows arrays and generics only when their parts are allowed. Also allows List&lt;&gt;,
        /// Nullable&lt;&gt;, primitives, enums, strings, decimal, Guid (each tile's ID), and types
        /// from LevelModel's own assembly.
        /// </summary>
        private sealed class LevelBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves a name from the stream to a Type; an unknown name or a refused type throws,
            /// and LoadLevel's catch turns that into a null result.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type not allowed in level file: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Checks recursively: arrays by element type, generics by their definition and every
            /// argument. Example: List&lt;TileModel&gt; passes if TileModel is in LevelModel's
            /// assembly, while Dictionary&lt;string, int&gt; fails on its definition even though
            /// both arguments are allowed.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition != typeof(List<>) && definition != typeof(Nullable<>) && definition.Assembly != typeof(LevelModel).Assembly)
                    {
                        return false;
                    }
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid))
                {
                    return true;
                }
                return type.Assembly == typeof(LevelModel).Assembly;
            }
        }
        #endregion
    }
}
