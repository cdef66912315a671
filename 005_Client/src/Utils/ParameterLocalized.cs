/*
 * Wraps a value, usually an enum member, with a localized display text and an optional tooltip for
 * combo boxes; the list type fills itself with the consecutive members of an enum. Two wrappers
 * are equal when their values are equal, so an item built anew matches one already in a list.
 */
using Client.Utils.Abstract;
using System;
using System.Collections.ObjectModel;

namespace Client.Utils
{
   public class ParameterLocalized : AbstractNotityPropertyChanged
   {
      public LocalizedString Display { get; set; }
      public LocalizedString ToolTip { get; set; }
      public Object Value { get; set; }

      /// <summary>
      /// The display text is looked up with the value's ToString as its key, which for an enum
      /// member is its name.
      /// </summary>
      public ParameterLocalized(Object value)
      {
         this.Value = value;
         this.Display = new LocalizedString(value.ToString());
      }

      /// <summary>
      /// Same as the one-argument form, plus a tooltip read from the given key.
      /// </summary>
      public ParameterLocalized(Object value, String toolTipKey)
      {
         this.Value = value;
         this.Display = new LocalizedString(value.ToString());
         this.ToolTip = new LocalizedString(toolTipKey);
      }

      /// <summary>
      /// Compares only the wrapped values; display and tooltip play no part.
      /// </summary>
      public override bool Equals(Object obj)
      {
         if (!(obj is ParameterLocalized))
         {
            return false;
         }

         ParameterLocalized parameterLocalized = (ParameterLocalized)obj;
         bool equals = this.Value.Equals(parameterLocalized.Value);
         return equals;
      }

      /// <summary>
      /// Consistent with Equals: the hash of the value, or 0 when there is no value.
      /// </summary>
      public override int GetHashCode()
      {
         if (this.Value == null)
         {
            return 0;
         }
         return this.Value.GetHashCode();
      }
   }

   /// <summary>
   /// Used for Combo Box binding
   /// </summary>
   public class ParameterLocalizedList<T> : ObservableCollection<ParameterLocalized>
   {
      public ParameterLocalizedList()
         : base()
      {
      }

      public void Fill()
      {
         this.FillFrom(0);
      }

      /// <summary>
      /// Adds members from firstItem upward until the first integer that is not defined; for an
      /// enum defining 0, 1, 2 and 4, FillFrom(0) adds 0, 1 and 2 and stops at 3.
      /// </summary>
      public void FillFrom(Int32 firstItem)
      {
         Type type = typeof(T);

         if (type == null)
         {
            throw new ArgumentException("Cannot load the type: " + type.ToString());
         }

         // Passing a non-enum type argument fails here, before anything is added.
         if (type.IsEnum == false)
         {
            throw new ArgumentException( type.ToString() + "is not a Enum type ");
         }

         while(Enum.IsDefined(type, firstItem))
         {
            this.Add(new ParameterLocalized(Enum.ToObject(type, firstItem)));
            firstItem++;
         }
      }

      /// <summary>
      /// Works like FillFrom, but exceptItem is skipped and the walk goes on past it; for members 0
      /// to 3 with exceptItem 1 it adds 0, 2 and 3.
      /// </summary>
      public void FillFromExcept(Int32 firstItem, Int32 exceptItem )
      {
         Type type = typeof(T);

         if (type == null)
         {
            throw new ArgumentException("Cannot load the type: " + type.ToString());
         }

         if (type.IsEnum == false)
         {
            throw new ArgumentException( type.ToString() + "is not a Enum type ");
         }

         while (Enum.IsDefined(type, firstItem))
         {
            if (firstItem != exceptItem)
            {
               this.Add(new ParameterLocalized(Enum.ToObject(type, firstItem)));
            }
            firstItem++;
         }
      }

   }
}
