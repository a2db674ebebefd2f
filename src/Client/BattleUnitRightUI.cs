/*
 * Empty class; its full type name keys the "Battle/BattleUnitRight" prefab path.
 */
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Client.UI;
using DorraTec.Data;

namespace DorraTec.Client
{
    class BattleUnitRightUI
    {
    }
}
