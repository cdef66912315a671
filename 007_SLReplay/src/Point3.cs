/*
 * Plain 3D coordinate held as three public, mutable single-precision floats.
 */
using SLReplay;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using CustomBinarySerializer;

namespace SLReplay
{
	public struct Point3
	{
		public float X;
		public float Y;
		public float Z;
	};
}
