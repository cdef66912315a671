/*
 * Draws random whole-number attribute values within a range fixed at construction; Random.Next
 * excludes the upper bound, so a range of 10 to 20 yields 10 through 19, stored as byte or float.
 */
using System;
using Server.Sql;

namespace ToolDB.Utils
{
	public class AttributeGenerator
	{
		private float _minValue;
		private float _maxValue;

		public AttributeGenerator(float? minValue, float? maxValue)
		{
			if (minValue > maxValue)
				throw new Exception("Invalid Value for characteristic's generation!");
			this._minValue = (float)minValue;
			this._maxValue = (float)maxValue;

		}

		public void GenerateValue(Random rand, ref byte? value)
		{
			value = (byte?)rand.Next((int)this._minValue, (int)this._maxValue);
		}

		public void GenerateValue(Random rand, ref float? value)
		{
			value = (float?)rand.Next((int)this._minValue, (int)this._maxValue);
		}
	}
}
