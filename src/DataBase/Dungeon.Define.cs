/*
 * Declares the row shape of a dungeon reward table, keyed by Size and Rank together.
 */
using UnityEngine;

using AlsaVik;

namespace DataBase
{
	public class DungeonReward : xDataRow
	{
		[xDataPrimaryKey]	public xDataByte		Size = 0;
		[xDataPrimaryKey]	public xDataByte		Rank = 0;
		public xDataUInt		RoundReward = 0;
		public xDataUInt		RoundCount = 0;
		public xDataUInt		RankUpReward = 0;
		public xDataUInt		RankUpCount = 0;
		public xDataUInt		AddReward = 0;
		public xDataUInt		AddCount = 0;
		public xDataUInt		Score_Normal = 0;
		public xDataUInt		Score_Move = 0;
		public xDataUInt		Score_JailS = 0;
		/// <summary>
		/// Score_JailF is the only signed score, so it can hold a negative value.
		/// </summary>
		public xDataInt		Score_JailF = 0;
		public xDataUInt		Score_Start = 0;
		public xDataUInt		Luck_Gold = 0;
		public xDataUInt		Luck_Dice = 0;
		public xDataUInt		Luck_Gem = 0;
	}
}
