/*
 * Fills one list row for a JinDi entry. StartCore finds its two Text children, reads the "jinDi"
 * value set on the UI, and looks up the matching ZhongZu and JinDi records by id. It shows
 * "ZhongZuName-JinDiName" and the available/explored levels, for example 3 and 5 as "3/5".
 */
using UnityEngine.UI;
using DorraTec.Client.UI;
using DorraTec.Data;

namespace DorraTec.Client
{
    public class MiJingItemUI : BaseUI
    {
        private Text nameText;
        private Text countText;

        private JinDiItem jinDi;
        private long shengWang;
        private Player player;

        protected override void StartCore()
        {
            this.nameText = this.GetChildComponent<Text>("TextName");
            this.countText = this.GetChildComponent<Text>("TextCount");

            jinDi = this.Get<JinDiItem>("jinDi");
            shengWang = this.Get<long>("shengWang");
            player = Global.Player;

            // Find returns null when no record matches an id, and the name line then throws
            // NullReferenceException.
            var zhongzu = GameData.Instance.ZhongZus.Find(z => z.Id == jinDi.ZhongZuId);
            var data = GameData.Instance.JinDis.Find(j => j.Id == jinDi.Id);
            nameText.text = zhongzu.Name + "-" + data.Name;
            countText.text = $"{jinDi.AvailableTiaoZhanLevel}/{jinDi.ExploredLevel}";
        }
    }
}
