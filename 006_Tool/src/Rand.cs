using System;
namespace Tool
{
	/// <summary>
	/// Esta clase sirve para instanciar random nuevos sin tener que poner el temporizador
	/// Puesto que es lento a la hora de volver a instanciarse en condiciones similares, 
	/// al ser rapido el procesador, ofreciendo siempre el mismo resultado
	/// </summary>
	public class Rand
	{
		/// <summary>
		/// Ticks are cast to int, and calls within one tick give the same sequence.
		/// </summary>
		public static Random GetNewRandom()
		{
			return new Random( (int)DateTime.Now.Ticks );
		}

		public Rand()
		{
		}
	}
}
