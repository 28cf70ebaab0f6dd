/*
 * Extracts sprite rectangles, pixels-per-unit and texture wrap mode from YAML text by scanning it
 * line by line for fixed key prefixes instead of parsing the YAML structure. Each method splits
 * the text into non-empty lines on carriage returns and line feeds, then reads the value after a
 * matching key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Pages.ResourcesLoader
{
    [Serializable]
    public class SpriteInfo
    {
        public string Name;
        public Rect Rect;
        public float Size;
    }

    public class YAMLParser
    {
        private const string spritesArrayParseRule = "[]";

        private const string spritesNameRule = "- name: ";
        private const string spritesParseRule = "sprites:";
        private const string spritesSize = "spritePixelsToUnits: ";

        /// <summary>
        /// A match needs two spaces before the key, so a line like pivot: {x: 0.5, y: 0.5} does not
        /// match.
        /// </summary>
        private const string xParseRule = "  x: ";
        private const string yParseRule = "  y: ";

        private const string widthParseRule = "  width: ";
        private const string heightParseRule = "  height: ";

        private const string wrapModeParseRule = "    wrapMode: ";

        /// <summary>
        /// Reads fields only after a sprites: line, taking name, x, y, width and height. Height
        /// completes the current SpriteInfo and starts a new one, so an entry missing height is
        /// never added. An inline empty array, sprites: [], returns null, while text with no
        /// sprites: line returns an empty list.
        /// </summary>
        public static List<SpriteInfo> ParseSpritesRect(string yamlText)
        {
            List<SpriteInfo> spriteInfoList = new List<SpriteInfo>();

            var parseSprites = false;

            SpriteInfo spriteInfo = new SpriteInfo();

            string[] lines = yamlText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                if (parseSprites)
                {
                    if (line.Contains(spritesSize))
                    {
                        // Split treats the key as a set of characters, not a substring, and
                        // removes every one of them; the digits survive, so spritePixelsToUnits:
                        // 100 yields 100, converted with the current culture. The size lands on
                        // whichever SpriteInfo is being built at that moment.
                        string[] parts = line.Split(spritesSize.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        spriteInfo.Size = Convert.ToSingle(parts[0]);
                        Debug.Log(spriteInfo.Size);
                        continue;
                    }

                    if (line.Contains(spritesNameRule))
                    {
                        int i = line.IndexOf(spritesNameRule);
                        // Takes the rest of the line after the key, so a line - name: icon_0 gives
                        // the name icon_0.
                        spriteInfo.Name = line.Substring(i + spritesNameRule.Length, line.Length - spritesNameRule.Length - i);
                        continue;
                    }

                    if (line.Contains(xParseRule))
                    {
                        string[] parts = line.Split(xParseRule.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // Coordinates are parsed as integers, so a fractional value such as 12.5
                        // makes Convert.ToInt32 throw a FormatException.
                        spriteInfo.Rect.x = Convert.ToInt32(parts[0]);
                        continue;
                    }

                    if (line.Contains(yParseRule))
                    {
                        string[] parts = line.Split(yParseRule.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        spriteInfo.Rect.y = Convert.ToInt32(parts[0]);
                        continue;
                    }

                    if (line.Contains(widthParseRule))
                    {
                        string[] parts = line.Split(widthParseRule.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        spriteInfo.Rect.width = Convert.ToInt32(parts[0]);
                        continue;
                    }

                    if (line.Contains(heightParseRule))
                    {
                        string[] parts = line.Split(heightParseRule.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        spriteInfo.Rect.height = Convert.ToInt32(parts[0]);
                        spriteInfoList.Add(spriteInfo);
                        spriteInfo = new SpriteInfo();
                        continue;
                    }

                }

                // This check also runs while sprites are being read, for lines that matched no
                // field key.
                if (line.Contains(spritesParseRule))
                {
                    if (line.Contains(spritesArrayParseRule))
                    {
                        return null;
                    }
                    parseSprites = true;
                }
            }
            return spriteInfoList;
        }

        /// <summary>
        /// Uses the first wrapMode line. A value of 0 gives Repeat and any other number gives
        /// Clamp; a missing or unparsable value makes TryParse leave 0 and so also gives Repeat.
        /// </summary>
        public static TextureWrapMode ParseWrapMode(string yamlText)
        {
            string wrapModeRaw = string.Empty;
            string[] lines = yamlText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                if (line.Contains(wrapModeParseRule))
                {
                    // Removing the key's characters leaves only the digits, so a line wrapMode: 1
                    // yields 1.
                    string[] parts = line.Split(wrapModeParseRule.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    wrapModeRaw = parts[0];
                    break;
                }
            }

            int wrapModeInt;
            int.TryParse(wrapModeRaw, out wrapModeInt);

            switch (wrapModeInt)
            {
                case 0:
                    return TextureWrapMode.Repeat;
                case 1:
                    return TextureWrapMode.Clamp;
            }
            return TextureWrapMode.Clamp;
        }

        /// <summary>
        /// Returns the first spritePixelsToUnits value; if no line has the key, Convert.ToSingle
        /// gets an empty string and throws a FormatException.
        /// </summary>
        public static float ParseSpriteSize(string yamlText)
        {
            string sizeRaw = string.Empty;
            string[] lines = yamlText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                if (line.Contains(spritesSize))
                {
                    string[] parts = line.Split(spritesSize.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    sizeRaw = parts[0];
                    break;
                }
            }

            return Convert.ToSingle(sizeRaw);
        }
    }
}
