/*
 * Wraps one shared Random instance with integer and float helpers; each ranged overload either
 * scales a value from [0, 1) or shifts a zero-based draw by its minimum.
 */
using System;

namespace Vortex.Utils
{
	public static class RandomUtils
	{
		public static int NextInt(int maxValue)
		{
			return m_Random.Next(maxValue);
		}
		
		public static int NextInt(int minValue, int maxValue)
		{
			// The upper bound is exclusive: NextInt(3, 7) returns 3 + Next(4), so a value from 3
			// to 6.
			return minValue + NextInt(maxValue - minValue);
		}
		
		public static float NextFloat()
		{
			return (float)m_Random.NextDouble();
		}
		
		public static float NextFloat(float maxValue)
		{
			return maxValue * NextFloat();
		}
		
		public static float NextFloat(float minValue, float maxValue)
		{
			return minValue + NextFloat(maxValue - minValue);
		}
		
		public static float NextDouble()
		{
			return (float)m_Random.NextDouble();
		}
		
		public static float NextDouble(float maxValue)
		{
			return maxValue * NextDouble();
		}
		
		public static float NextDouble(float minValue, float maxValue)
		{
			return minValue + NextDouble(maxValue - minValue);
		}
		
		private static Random m_Random = new Random();
	}
}
