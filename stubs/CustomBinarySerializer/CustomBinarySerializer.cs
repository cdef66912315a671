// Stand-in for the outside CustomBinarySerializer library (not served by NuGet), written from its
// callers in 007_SLReplay (SerializedObject and the replay classes; 011 and 012 reach it only through
// SerializedObject.ToByteArray). Only the members they call: the ICustomBinarySerializable
// contract over System.IO.BinaryWriter/BinaryReader, the marker attribute, and a formatter that
// writes a registered type's tag then the object's own data, and reads them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace CustomBinarySerializer
{
    /// <summary>An object that writes and reads its own fields in a fixed binary order.</summary>
    public interface ICustomBinarySerializable
    {
        void WriteDataTo(BinaryWriter _Writer);
        void SetDataFrom(BinaryReader _Reader);
    }

    /// <summary>Marks a type as saved through CustomBinaryFormatter.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class SerializableAttribute : Attribute
    {
    }

    /// <summary>
    /// Writes an Int32 tag (the type's place in the registration order), then the object's data;
    /// reads the tag, makes an instance of that registered type and lets it read its data.
    /// </summary>
    public class CustomBinaryFormatter
    {
        private readonly List<Type> _types = new List<Type>();

        public void Register(Type type)
        {
            if (!_types.Contains(type))
            {
                _types.Add(type);
            }
        }

        public void Serialize(Stream stream, object graph)
        {
            int tag = graph == null ? -1 : _types.IndexOf(graph.GetType());
            if (tag < 0)
            {
                throw new SerializationException("Type not registered: " + (graph == null ? "null" : graph.GetType().FullName));
            }
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(tag);
            ((ICustomBinarySerializable)graph).WriteDataTo(writer);
            writer.Flush();
        }

        public object Deserialize(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            int tag = reader.ReadInt32();
            if (tag < 0 || tag >= _types.Count)
            {
                throw new SerializationException("Unknown type tag " + tag);
            }
            ICustomBinarySerializable result = (ICustomBinarySerializable)Activator.CreateInstance(_types[tag]);
            result.SetDataFrom(reader);
            return result;
        }
    }
}
