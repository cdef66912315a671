/*
 * List of enum frames kept in run-length form. Compress and TryAdd keep only entries whose value
 * differs from the previous one, and Uncompress expands the list back to one entry per frame by
 * repeating each entry up to the next stored Index. The list serializes as an Int32 count followed
 * by each entry's own data, which for subclasses such as PlayerStateKey includes their extra
 * fields.
 */
#region Using directives

using System;
using System.IO;
using System.Collections.Generic;
using CustomBinarySerializer;

#endregion

namespace SLReplay
{
    [System.Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class EnumFrameList<T> : List<T> where T : EnumFrame, ICustomBinarySerializable, new()
    {
        #region Methods

        /// <summary>
        /// Compress the list
        /// </summary>
        public void Compress()
        {
            // On parcourt le tableau à l'envers
            for (int index = Count - 1; index > 0; index--)
            {
                // The loop walks backwards so RemoveAt only shifts entries already visited.
                // Example: values A,A,B,B,A at Index 0..4 become A@0, B@2, A@4. The first entry is
                // never removed.
                T currentObject = this[index];
                T PrevObject = this[index - 1];

                // Si on a le même enumValue que le précédent on le supprime (pour l'instant ! last KeyFrame reste dans le tableau)
                if (currentObject.EnumValue == PrevObject.EnumValue)
                    RemoveAt(index);
            }
        }

        /// <summary>
        /// Needs at least one entry when totalCount is above 1, since this[0] is read. Inserted
        /// entries are the same object as the entry before them, so they carry its Index. Trace
        /// with A@0, B@2, A@4 and totalCount 6: one A is inserted before B, one B before the last
        /// A, then one A at the end, giving six entries.
        /// </summary>
        public void Uncompress(int totalCount)
        {
            int currentIndex = 1;
            int missingDeltaIndex = 0;
            int enumIndex = 0;
            T newFrame = default(T);
            T prevFrame = default(T);

            while (currentIndex < totalCount)
            {
                if (currentIndex < Count)
                {
                    newFrame = this[currentIndex];
                    enumIndex = newFrame.Index;
                    prevFrame = this[currentIndex - 1];
                    missingDeltaIndex = enumIndex - prevFrame.Index;
                    for (int i = 0; i < missingDeltaIndex - 1; ++i)
                    {
                        Insert(currentIndex, prevFrame);    // On garde la meme enumValue que la derniere ! 
                        currentIndex++;
                    };
                    currentIndex++;
                }
                else // On est a la fin
                {
                    prevFrame = this[currentIndex - 1];
                    missingDeltaIndex = totalCount - currentIndex;

                    for (int i = 0; i < missingDeltaIndex; ++i)
                    {
                        Insert(currentIndex, prevFrame);
                        currentIndex++;
                    };
                }
            }
        }   
     
        /// <summary>
        /// Appends only when the value differs from the last entry, which keeps the list compressed
        /// while it is built. The first item is always added.
        /// </summary>
        public void TryAdd(T item)
        {
            if (Count == 0)
            {
                Add(item);
                return;
            }

            T lastFrame = this[Count - 1];

            if (lastFrame.EnumValue != item.EnumValue)
                Add(item);
        }
        #endregion
        #region Serializable
        /// <summary>
        /// Serialize the EnumFrameList
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(Count);
            foreach (T enumFrame in this)
            {
                enumFrame.WriteDataTo(_Writer);
            }
        }

        /// <summary>
        /// Deserialize the EnumFrameList
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public void SetDataFrom(BinaryReader _Reader)
        {
            // Appends to whatever the list already holds. new T() gives each entry its own
            // subclass's SetDataFrom.
            int enumFramesCount = _Reader.ReadInt32();
            for (int i = 0; i < enumFramesCount; ++i)
            {
                T enumFrame = new T();
                enumFrame.SetDataFrom(_Reader);
                Add(enumFrame);
            }
        }
        #endregion
    }
}
