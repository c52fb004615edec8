/*
 * Steps a nullable tile-type, extra-type or background-type value forward or back through its
 * enum's values, wrapping at either end, and maps those values to art loaded from Resources. Each
 * stepping method scans Enum.GetValues for the current value and returns its neighbour; a null
 * input returns a fixed start value instead. The sprite and texture lookups lowercase the value's
 * name, return null for the Empty or None value, and fall back to the asset named by defaultSprite
 * when no asset has that name.
 */
using System;
using UnityEngine;

namespace DemBuilder
{
    public static class Helper
    {
        /// <summary>
        /// Asset name tried under Sprites/Tiles/ when the lowercased enum name has no asset there.
        /// </summary>
        private const string defaultSprite = "default";

        /// <summary>
        /// Returns the value after currentType in Enum.GetValues order, which is sorted by
        /// underlying value rather than by declaration order; the last value wraps to the first, so
        /// with values A, B, C passing C gives A. A null input gives Empty, and a value outside the
        /// defined ones gives Void.
        /// </summary>
        public static BlueprintManager.TileType GetNextType(BlueprintManager.TileType? currentType)
        {
            if (currentType == null)
            {
                return BlueprintManager.TileType.Empty;
            }

            // Enum.GetValues builds a new array on every call, so each step pays for the
            // reflection.
            Array array = Enum.GetValues(typeof(BlueprintManager.TileType));
            for (int i = 0; i < array.Length; i++)
            {
                if ((BlueprintManager.TileType)array.GetValue(i) == currentType)
                {
                    // On the last index the step wraps to index 0 instead of reading past the
                    // array.
                    if (array.Length == (i + 1))
                    {
                        return (BlueprintManager.TileType)array.GetValue(0);
                    }
                    else
                    {
                        return (BlueprintManager.TileType)array.GetValue(i + 1);
                    }
                }
            }

            // Reached only when currentType matches no defined value, such as an out-of-range
            // cast.
            return BlueprintManager.TileType.Void;
        }

        /// <summary>
        /// Mirrors GetNextType by scanning from the end and returning the preceding value; the
        /// first value wraps to the last, so with A, B, C passing A gives C.
        /// </summary>
        public static BlueprintManager.TileType GetPrevType(BlueprintManager.TileType? currentType)
        {
            if (currentType == null)
            {
                return BlueprintManager.TileType.Empty;
            }

            Array array = Enum.GetValues(typeof(BlueprintManager.TileType));
            for (int i = array.Length - 1; i >= 0; i--)
            {
                if ((BlueprintManager.TileType)array.GetValue(i) == currentType)
                {
                    // i - 1 is -1 only when i is 0, the first value, so the step wraps to the last
                    // index.
                    if (((i - 1) == -1))
                    {
                        return (BlueprintManager.TileType)array.GetValue(array.Length - 1);
                    }
                    else
                    {
                        return (BlueprintManager.TileType)array.GetValue(i - 1);
                    }
                }
            }

            return BlueprintManager.TileType.Void;
        }

        /// <summary>
        /// Same forward wraparound as GetNextType, over TileExtraType; both a null input and an
        /// undefined value give None.
        /// </summary>
        public static TileExtraType GetNextExtraType(TileExtraType? currentType)
        {
            if (currentType == null)
            {
                return TileExtraType.None;
            }

            Array array = Enum.GetValues(typeof(TileExtraType));
            for (int i = 0; i < array.Length; i++)
            {
                if ((TileExtraType)array.GetValue(i) == currentType)
                {
                    if (array.Length == (i + 1))
                    {
                        return (TileExtraType)array.GetValue(0);
                    }
                    else
                    {
                        return (TileExtraType)array.GetValue(i + 1);
                    }
                }
            }

            return TileExtraType.None;
        }

        /// <summary>
        /// Same backward wraparound as GetPrevType, over TileExtraType; null and undefined values
        /// give None.
        /// </summary>
        public static TileExtraType GetPrevExtraType(TileExtraType? currentType)
        {
            if (currentType == null)
            {
                return TileExtraType.None;
            }

            Array array = Enum.GetValues(typeof(TileExtraType));
            for (int i = array.Length - 1; i >= 0; i--)
            {
                if ((TileExtraType)array.GetValue(i) == currentType)
                {
                    if (((i - 1) == -1))
                    {
                        return (TileExtraType)array.GetValue(array.Length - 1);
                    }
                    else
                    {
                        return (TileExtraType)array.GetValue(i - 1);
                    }
                }
            }

            return TileExtraType.None;
        }

        /// <summary>
        /// Forward wraparound over TileBackgroundType; null and undefined values give None.
        /// </summary>
        public static TileBackgroundType GetNextBackgroundType(TileBackgroundType? currentType)
        {
            if (currentType == null)
            {
                return TileBackgroundType.None;
            }

            Array array = Enum.GetValues(typeof(TileBackgroundType));
            for (int i = 0; i < array.Length; i++)
            {
                if ((TileBackgroundType)array.GetValue(i) == currentType)
                {
                    if (array.Length == (i + 1))
                    {
                        return (TileBackgroundType)array.GetValue(0);
                    }
                    else
                    {
                        return (TileBackgroundType)array.GetValue(i + 1);
                    }
                }
            }

            return TileBackgroundType.None;
        }

        /// <summary>
        /// Backward wraparound over TileBackgroundType; null and undefined values give None.
        /// </summary>
        public static TileBackgroundType GetPrevBackgroundType(TileBackgroundType? currentType)
        {
            if (currentType == null)
            {
                return TileBackgroundType.None;
            }

            Array array = Enum.GetValues(typeof(TileBackgroundType));
            for (int i = array.Length - 1; i >= 0; i--)
            {
                if ((TileBackgroundType)array.GetValue(i) == currentType)
                {
                    if (((i - 1) == -1))
                    {
                        return (TileBackgroundType)array.GetValue(array.Length - 1);
                    }
                    else
                    {
                        return (TileBackgroundType)array.GetValue(i - 1);
                    }
                }
            }

            return TileBackgroundType.None;
        }

        /// <summary>
        /// Empty has no art and yields null; any other value loads the sprite named by its
        /// lowercased enum name. Renaming an enum member therefore needs a matching asset name, or
        /// the default sprite shows instead.
        /// </summary>
        public static Sprite GetTypeSprite(BlueprintManager.TileType type)
        {
            if (type == BlueprintManager.TileType.Empty)
            {
                return null;
            }

            return GetSpriteByName(type.ToString().ToLower());
        }

        /// <summary>
        /// None yields null; other values load by lowercased name, with the default fallback.
        /// </summary>
        public static Sprite GetExtraTypeSprite(TileExtraType type)
        {
            if (type == TileExtraType.None)
            {
                return null;
            }

            return GetSpriteByName(type.ToString().ToLower());
        }

        /// <summary>
        /// None yields null; other values load by lowercased name, with the default fallback.
        /// </summary>
        public static Sprite GetBackgroundTypeSprite(TileBackgroundType type)
        {
            if (type == TileBackgroundType.None)
            {
                return null;
            }

            return GetSpriteByName(type.ToString().ToLower());
        }

        /// <summary>
        /// Texture counterpart of GetTypeSprite: Empty gives null, and other values load by
        /// lowercased name with the default fallback.
        /// </summary>
        public static Texture GetTypeTexture(BlueprintManager.TileType type)
        {
            if (type == BlueprintManager.TileType.Empty)
            {
                return null;
            }

            return GetTextureByName(type.ToString().ToLower());
        }

        /// <summary>
        /// None gives null; other values load a texture by lowercased name.
        /// </summary>
        public static Texture GetExtraTypeTexture(TileExtraType type)
        {
            if (type == TileExtraType.None)
            {
                return null;
            }

            return GetTextureByName(type.ToString().ToLower());
        }

        /// <summary>
        /// Resources.Load returns null for a missing path, which triggers the default texture; if
        /// that asset is missing too, the result is null.
        /// </summary>
        private static Texture GetTextureByName(string name)
        {
            string filePath = "Sprites/Tiles/";
            Texture texture = Resources.Load<Texture>(filePath + name);

            if (texture == null)
            {
                texture = Resources.Load<Texture>(filePath + defaultSprite);
            }

            return texture;
        }

        /// <summary>
        /// Same lookup as GetTextureByName, for sprites: the named asset first, then the default
        /// one, else null.
        /// </summary>
        private static Sprite GetSpriteByName(string name)
        {
            string filePath = "Sprites/Tiles/";
            Sprite sprite = Resources.Load<Sprite>(filePath + name);

            if (sprite == null)
            {
                sprite = Resources.Load<Sprite>(filePath + defaultSprite);
            }

            return sprite;
        }
    }
}
