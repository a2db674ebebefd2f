/*
 * Maps a Level to an RGB string; it does not inherit BaseData.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class ColorData
    {
        public int Level;
        public string RGB;
    }
}
