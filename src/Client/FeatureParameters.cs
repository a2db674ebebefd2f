/*
 * Bundles buff feature data, a callback type string, a short action code and level data, with no
 * behaviour of its own.
 */
using System.Collections.Generic;
using DorraTec.Data;

namespace DorraTec.Client
{   
    public class FeatureParameters
    {
        public List<BuffFeatureData> BuffFeatureData;
        public string ActionCallbackType;
        public short ActionType;
        public List<BaseData> LevelData;
    }
}
