/*
 * Fills a base value and a potential value from two independent ranges, drawing the base first
 * from the shared Random, then sets value equal to the base; the potential does not affect value.
 */
using System;

namespace ToolDB.Utils
{
	public class AttributePotentialGenerator
	{
		private AttributeGenerator _baseValueGen;
		private AttributeGenerator _potentialValueGen;

		public AttributePotentialGenerator(float? minValue, float? maxValue, float? minPotentialValue, float? maxPotentialValue)
		{
			this._baseValueGen = new AttributeGenerator(minValue, maxValue);
			this._potentialValueGen = new AttributeGenerator(minPotentialValue, maxPotentialValue);
		}

		public void GenerateValue(Random rand, ref float? value, ref float? baseValue, ref float? PotentialValue)
		{
			this._baseValueGen.GenerateValue(rand, ref baseValue);
			this._potentialValueGen.GenerateValue(rand, ref PotentialValue);
			value = baseValue;
		}

	}
}
