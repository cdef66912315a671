/*
 * Base class that gives replay types round trips to files and byte arrays through
 * CustomBinaryFormatter. The concrete type is registered before each serialize or deserialize
 * call. GetFromFile prints and swallows deserialization failures and returns default(T), while
 * GetFromByteArray lets exceptions propagate.
 */
using System;
using System.Linq;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
	[System.Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public abstract class SerializedObject
	{
        public void ToFile(String filePath)
        {
            var formatter = new CustomBinaryFormatter();
            // Registers the runtime type so a derived instance is handled by its own serializer.
            formatter.Register(this.GetType());
            
            // FileMode.Create overwrites any existing file at the path.
            using (Stream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                formatter.Serialize(stream, this);
            }
        }

		public byte[] ToByteArray()
		{
            var formatter = new CustomBinaryFormatter();
            formatter.Register(this.GetType());
			using (MemoryStream outstream = new MemoryStream())
			{
				formatter.Serialize(outstream, this);
				outstream.Seek(0, SeekOrigin.Begin);
                return outstream.ToArray();
			}
		}
        
		public static T GetFromByteArray<T>(byte[] b)
		{
            CustomBinaryFormatter formatter = new CustomBinaryFormatter();
            formatter.Register(typeof(T));
			MemoryStream inStream = new MemoryStream(b);
			return (T)formatter.Deserialize(inStream);
		}
        
        public static T GetFromFile<T>(String filename)
		{
			// Stays default(T), null for reference types, when deserialization fails; an
			// unopenable file throws from the constructor before the try.
			T returnValue = default(T);

			FileStream inStreamCompressed = new FileStream(filename, FileMode.Open);				
			try 
			{
                var formatter = new CustomBinaryFormatter();
                formatter.Register(typeof(T));

				returnValue = (T)formatter.Deserialize(inStreamCompressed);
			}
			catch (Exception e) {
				Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
			}
			finally 
			{
				inStreamCompressed.Close();
			}

			return returnValue;
        }
	}
}
