/*
 * Draws a base value through AttributeGenerator and sets value to 75 percent of it, so a base of
 * 40 gives 30.
 */
using System;
using Server.Sql;

namespace ToolDB.Utils
{
	public class AttributePartialGenerator
	{
		private AttributeGenerator _baseValueGen;

		public AttributePartialGenerator(float minValue, float maxValue)
		{
			this._baseValueGen = new AttributeGenerator(minValue, maxValue);
		}

		public void GenerateValue(Random rand, ref float? value, ref float? baseValue)
		{
			this._baseValueGen.GenerateValue(rand, ref baseValue);
			value = baseValue * 75 / 100;
		}
	}
}
