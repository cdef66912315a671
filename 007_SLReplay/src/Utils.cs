/*
 * Static helpers that store a list in a binary stream as an Int32 count followed by each element.
 * They read it back by clearing the target list and then reading that many elements.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using CustomBinarySerializer;

namespace SLReplay
{
    public class Utils
    {
        public static void WriteListTo<T>(List<T> list, BinaryWriter writer) where T : ICustomBinarySerializable
        {
            writer.Write(list.Count);
            foreach (T i_loop_value in list)
            {
                i_loop_value.WriteDataTo(writer);
            }
        }

        /// <summary>
        /// T needs a parameterless constructor because each element is created empty and then
        /// filled by its own SetDataFrom. A count of zero or less leaves the list empty.
        /// </summary>
        public static void ReadListFrom<T>(List<T> list, BinaryReader reader) where T : ICustomBinarySerializable, new()
        {
            list.Clear();
            int nb_element = reader.ReadInt32();
            for (int i = 0; i < nb_element; ++i)
            {
                T new_element = new T();
                new_element.SetDataFrom(reader);
                list.Add(new_element);
            }
        }

        public static void WriteStringList(List<string> list, BinaryWriter writer)
        {
            // Each string uses BinaryWriter's length-prefixed format, which ReadString in
            // ReadStringListFrom reads back.
            writer.Write(list.Count);
            foreach (string s_loop_value in list)
            {
                writer.Write(s_loop_value);
            }
        }

        public static void ReadStringListFrom(List<string> list, BinaryReader reader)
        {
            list.Clear();
            int nb_element = reader.ReadInt32();
            for (int i = 0; i < nb_element; ++i)
            {
                string s = reader.ReadString();
                list.Add(s);
            }
        }       
    }
}
