/*
 * Holds cultivation progress, of which only Level and CurrentExp are saved. Restore rebuilds
 * UpgradeExp and Speed from the GameData level table and multiplies Speed by SpeedBuff when its
 * base value is nonzero.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
	/// <summary>
	/// 修为。
	/// </summary>
	[Serializable]
	public class Exp : IRestorable
	{
		[Savable]
		public Number CurrentExp;

		[Savable]
		public int Level;

		/// <summary>
		/// 速度。
		/// </summary>
		public Number Speed;

		/// <summary>
		/// 升级修为。
		/// </summary>
		public Number UpgradeExp;

		/// <summary>
		/// 速度加成。
		/// </summary>
		public Number SpeedBuff;

		/// <summary>
		/// 加成区域技能描述。
		/// </summary>
		public string SpeedBuffString;

		public Exp() : this(1, 0, 0) { }

		public Exp(int level, double currentExp, double maxExp)
		{
			Level = level;
			CurrentExp = new Number(currentExp);
			UpgradeExp = new Number(maxExp);
			SpeedBuff = new Number();
		}

		public void Restore()
		{
			List<LevelData> levels = GameData.Instance.Levels;

			// Level is 1-based here, so level 1 reads levels[0], and a Level outside 1 to the
			// table's count throws on indexing.
			UpgradeExp = levels[Level - 1].UpgradeExp.Clone();
			Speed = new Number(levels[Level - 1].ExpSpeed);
			if (SpeedBuff.BaseValue != 0)
			{
				Speed *= SpeedBuff;
			}
		}
	}
}
