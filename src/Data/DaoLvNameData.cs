/*
 * Base record holding a list of int-keyed name strings, empty by default.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
    [Serializable]
    public class DaoLvNameData : BaseData
    {
        public List<KVIntString> Names = new List<KVIntString>();
    }
}
