/*
 * Shared identity and text fields that most game-data record classes inherit.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class BaseData
    {
        public int Id;
        public string Name;
        public string Description;
        public string Tips;
    }
}
