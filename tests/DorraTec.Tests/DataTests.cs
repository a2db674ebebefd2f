/*
 * Checks the shared data layer without the UI: byte round trips of the request and response
 * models, string encryption, Number arithmetic across units, and how Player sums buffs and
 * rewards. Only the last test starts the Harness, because it needs GameData. That test adds a
 * DingZhiChengHao entry to the shared GameData.Instance and clears it in finally so that no other
 * test sees it.
 */
using Xunit;
using DorraTec.Data;

namespace DorraTec.Tests
{
    public class DataTests
    {
        [Fact]
        public void RequestAndResponseModelsComeBackEqualThroughTheirBytes()
        {
            var request = new RegisterRequestModel("用户", "pass word", "道友", 1);
            var readRequest = new RegisterRequestModel();
            readRequest.FromBytes(request.ToBytes());
            Assert.Equal(("用户", "pass word", "道友", 1), (readRequest.UserName, readRequest.Password, readRequest.Name, readRequest.Gender));

            // The optional Id, ValueInt32 and ValueInt64 are all set, so the read-back model must
            // carry all three. They come back as nullable values read through .Value.
            var response = new CommonResponseModel(ResponseType.MiJingStatus) { Id = -1, ValueInt32 = 300, ValueInt64 = 1700000000000 };
            var bytes = response.ToBytes();
            // Only the first three bytes of the encoding are pinned; the rest is checked by the
            // round trip.
            Assert.Equal(new byte[] { 40, 0, 1 }, bytes[..3]);
            var readResponse = new CommonResponseModel(0);
            readResponse.FromBytes(bytes);
            Assert.Equal((-1, 300, 1700000000000L), (readResponse.Id.Value, readResponse.ValueInt32.Value, readResponse.ValueInt64.Value));

            // The round-tripped Numbers are compared with Number.Equal, and the other fields as a
            // tuple.
            var exp = new ExpResponseModel(new Number(1234.5, 2, 1), new Number(10), 99, true, true, "修炼");
            var readExp = new ExpResponseModel();
            readExp.FromBytes(exp.ToBytes());
            Assert.True(readExp.Current.Equal(exp.Current) && readExp.Delta.Equal(exp.Delta));
            Assert.Equal((99L, true, true, "修炼"), (readExp.Age, readExp.GreaterThan0, readExp.UpdateExpTime, readExp.Reason));

            var readBattle = new BattleResponseModel();
            // A battle with no members still round trips to a non-null, empty Members list.
            readBattle.FromBytes(new BattleResponseModel("对手").ToBytes());
            Assert.Equal("对手", readBattle.Rival);
            Assert.Empty(readBattle.Members);
        }

        [Fact]
        public void EncryptedStringsDecryptToTheirText()
        {
            var text = "{\"Name\":\"人界\"}";
            // Encryption must change the text, and decryption must restore it exactly, including
            // its non-ASCII characters.
            Assert.NotEqual(text, Helper.EncryptString(text));
            Assert.Equal(text, Helper.DecryptString(Helper.EncryptString(text)));
        }

        [Fact]
        public void NumbersCarryAcrossUnitsAndCompareByUnit()
        {
            // 9999 + 2 = 10001 carries into unit 1 as 1.0001, so one unit is 10000 of the unit
            // below. Subtracting 2 drops back to unit 0 with 9999, rounded to 6 places to absorb
            // floating-point error.
            var sum = new Number(9999) + new Number(2);
            Assert.Equal((1, 1.0001), (sum.UnitId, sum.BaseValue));
            var difference = sum - new Number(2);
            Assert.Equal((0, 9999.0), (difference.UnitId, System.Math.Round(difference.BaseValue, 6)));
            // The constructor's later arguments outrank the value. Number(1,1,0) exceeds 9999, and
            // a 1 in the third argument outranks 11 in the second.
            Assert.True(new Number(1, 1, 0) > new Number(9999));
            Assert.True(new Number(1, 0, 1) > new Number(9999, 11, 0));
            Assert.True(new Number(5) <= new Number(5));
            var big = new Number(5, 0, 1);
            // Subtracting a large Number from itself gives a result that compares equal to Zero
            // and still adds normally: 0 + 3 = 3.
            Assert.Equal(3.0, (big - big + new Number(3)).ToDouble());
            Assert.True(big - big >= Number.Zero && big - big <= Number.Zero);
            var units = new System.Collections.Generic.List<UnitData> { new UnitData { Name = "万" }, new UnitData { Name = "亿" } };
            // The units list is used in order. 150000000 shows as 1.5亿, and 123456 shows as
            // 12.35万, rounded to two places and wrapped in a color tag when a color is given.
            Assert.Equal("1.5亿", new Number(150000000).ToUnitString(units));
            Assert.Equal("<color=#fff>12.35万</color>", new Number(123456).ToUnitString(units, "#fff"));
        }

        [Fact]
        public void ThePlayerCountsItsCustomTitleOnlyItsActiveFruitsAndASingleReward()
        {
            Harness.Start();
            var player = new Player("道友", 1);
            player.Restore();
            // The base speed is read before the title exists so that the doubling can be measured
            // against it.
            var speed = player.Exp.Speed.ToDouble();
            GameData.Instance.DingZhiChengHaos.Add(new DingZhiChengHaoData { Id = 1, Name = "{0}", RequiredYuanLi = 1, Buff = 2, ColorId = 1 });
            try
            {
                // With YuanLi.Total at the title's RequiredYuanLi of 1, RestoreExp applies its
                // Buff of 2 and the speed doubles.
                player.YuanLi.Total = 1;
                player.RestoreExp();
                Assert.Equal(2 * speed, player.Exp.Speed.ToDouble(), 6);
            }
            finally
            {
                GameData.Instance.DingZhiChengHaos.Clear();
            }

            // DaoYuanBuff is 10 while both fruits are active and 0 once they are inactive, so
            // Restore counts only active fruits.
            player.DaoGuo.Items.Add(new DaoGuoItem { Id = 1, Quality = 1, Type = 1, Level = 1, IsActive = true });
            player.DaoGuo.Items.Add(new DaoGuoItem { Id = 2, Quality = 1, Type = 10, Level = 1, IsActive = true });
            player.DaoGuo.Restore();
            Assert.Equal(10, player.DaoGuo.DaoYuanBuff);
            player.DaoGuo.Items.ForEach(i => i.IsActive = false);
            player.DaoGuo.Restore();
            Assert.Equal(0, player.DaoGuo.DaoYuanBuff);

            // The reward string DaoXin:2 adds exactly 2 to TotalRequestedCount.
            player.ApplyRewards("DaoXin:2");
            Assert.Equal(2, player.DaoXin.TotalRequestedCount);
        }
    }
}
