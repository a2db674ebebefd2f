/*
 * Base record with no-buff and full-buff description texts and a display-count flag.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class FeatureData : BaseData
    {
        public string NoBuffDescription;
        public string FullBuffDescription;
        public bool DisplayCount;
    }
}
