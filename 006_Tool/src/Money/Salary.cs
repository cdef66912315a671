/*
 * Works out a player's yearly salary from how their average ranks against the other players of the
 * same position, league and world. A caller passes in the comparison group or null, and with null
 * the group is loaded through SqlQuery. Per-position caps and thresholds set in the constructor
 * turn that rank into money, and a final adjustment depends on the player's Year.
 */
using System;
using System.Collections.Generic;

using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Table;
using Tool.Player;

namespace Tool.Money
{
	public class Salary
	{
		static Salary _instance = null;
		/// <summary>
		/// Lazily creates the single instance on first access.
		/// </summary>
		public static Salary Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new Salary();
				}

				return _instance;
			}
		}

		private Salary ()
		{
			// Each position has a cap in millions, and the excess above its threshold in
			// _percentJob earns up to that cap.
			_maxSalary = new Dictionary<Player_Type, double>();
			_maxSalary.Add(Player_Type.QB, 15.4);
			_maxSalary.Add(Player_Type.HB, 10.4);
			_maxSalary.Add(Player_Type.FB, 2.4);
			_maxSalary.Add(Player_Type.WR, 8.9);
			_maxSalary.Add(Player_Type.C, 5.5);
			_maxSalary.Add(Player_Type.TE, 7.8);
			_maxSalary.Add(Player_Type.G, 8.7);
			_maxSalary.Add(Player_Type.T, 7.9);
			_maxSalary.Add(Player_Type.DT, 2.4);
			_maxSalary.Add(Player_Type.NT, 2.2);
			_maxSalary.Add(Player_Type.DE, 9.6);
			_maxSalary.Add(Player_Type.OLB, 14.2);
			_maxSalary.Add(Player_Type.MLB, 14.2);
			_maxSalary.Add(Player_Type.CB, 10.6);
			_maxSalary.Add(Player_Type.FS, 10.6);
			_maxSalary.Add(Player_Type.SS, 9.8);
			_maxSalary.Add(Player_Type.K, 6.3);
			_maxSalary.Add(Player_Type.P, 5.1);
			_percentJob = new Dictionary<Player_Type, double>();
			_percentJob.Add(Player_Type.QB, 0.47);
			_percentJob.Add(Player_Type.HB, 0.49);
			_percentJob.Add(Player_Type.FB, 0.59);
			_percentJob.Add(Player_Type.WR, 0.41);
			_percentJob.Add(Player_Type.C, 0.54);
			_percentJob.Add(Player_Type.TE, 0.83);
			_percentJob.Add(Player_Type.G, 0.66);
			_percentJob.Add(Player_Type.T, 0.74);
			_percentJob.Add(Player_Type.DT, 0.71);
			_percentJob.Add(Player_Type.NT, 0.31);
			_percentJob.Add(Player_Type.DE, 0.41);
			_percentJob.Add(Player_Type.OLB, 0.45);
			_percentJob.Add(Player_Type.MLB, 0.45);
			_percentJob.Add(Player_Type.CB, 0.35);
			_percentJob.Add(Player_Type.FS, 0.35);
			_percentJob.Add(Player_Type.SS, 0.43);
			_percentJob.Add(Player_Type.K, 0.43);
			_percentJob.Add(Player_Type.P, 0.37);
		}

		Dictionary<Player_Type, double> _maxSalary;
		Dictionary<Player_Type, double> _percentJob;

		/// <summary>
		/// Maps 0..1 onto 0..1 on a log curve, so most of the pay comes near the top. For example,
		/// 0 gives 0, 0.5 gives about 0.198, and anything at or above 0.97 clamps to 1.
		/// </summary>
		double GetCurveValue(double value)
		{
			value = 1.0 - value;
			value = Math.Max(value, 0.03);
			value = Math.Log(value) / Math.Log(0.03);

			return value;
		}

		public uint GetSalary<T>(List<T> sqlPlayerList, SqlPlayer sqlPlayerSource, uint season, SqlHandler sqlHandler) where T : SqlPlayer
		{
			if (sqlPlayerList == null)
			{
				SqlFilterPlayer sqlFilter = new SqlFilterPlayer ();
				sqlFilter.IdPlayerType = sqlPlayerSource.IdPlayerType;
				sqlFilter.League = sqlPlayerSource.TypeLeague;
				sqlFilter.IdWorld = (uint)sqlPlayerSource.IdWorld.Value;

				SqlDictionaryPlayer sqlDictionaryProxy = (SqlDictionaryPlayer)SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(sqlFilter, sqlHandler);
				sqlPlayerList = sqlDictionaryProxy.DataList as List<T>;
			}

			int cont = 0;
			// Only strictly lower averages count, so the source player never counts against itself
			// if it is in the list.
			foreach (var sqlPlayer in sqlPlayerList)
			{
				if (Average.GetAverage(sqlPlayer) < Average.GetAverage(sqlPlayerSource))
				{
					cont++;
				}
			}

			double percentHigherAverage = (double)cont / (double)sqlPlayerList.Count;
			double salaryBase = 0;
			if (percentHigherAverage > _percentJob [sqlPlayerSource.IdPlayerType.Value])
			{
				// Rescales the share above the threshold to 0..1. For a QB at 0.735 this is
				// (0.735-0.47)/0.53 = 0.5, which curves to 0.198, giving (15.4*0.198+1)*1e6, about
				// 4.04 million.
				double percentBase = (percentHigherAverage - _percentJob [sqlPlayerSource.IdPlayerType.Value]) / (1 - _percentJob [sqlPlayerSource.IdPlayerType.Value]);
				// Aplicamos curva
				percentBase = GetCurveValue (percentBase);

				salaryBase = (_maxSalary [sqlPlayerSource.IdPlayerType.Value] * percentBase + 1) * 1000000;
			} 
			else
			{
				// At or below the threshold, pay runs linearly from 300,000 up to 1,000,000.
				salaryBase = 300000 + 700000 * percentHigherAverage;
			}
			
			
			// Each Year below 10 adds 1% and each above subtracts 1%, so Year 8 gives 1.02 times
			// the base.
			return (uint)(salaryBase * (1 + (10 - sqlPlayerSource.Year) / 100.0));
		}
	}
}
