/*
 * Attaches arbitrary objects to WPF elements by keeping them in one static dictionary under a
 * fresh GUID string and writing that GUID into the element's Tag. GetTagObject finds the object
 * again by turning Tag into a string. Setting a new object first removes the entry keyed by the
 * old Tag text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

public static class ObjectTagger
{
    private static Dictionary<string, object> tagCollection = new Dictionary<string, object>();

    public static string SetTagObject(this FrameworkElement ele, object tag)
    {
        try
        {
            if (ele.Tag != null)
            {
                string s = ele.Tag.ToString();
                if (tagCollection.ContainsKey(s))
                    tagCollection.Remove(ele.Tag.ToString());
            }
            if (tag == null)
                return "";

            string id = Guid.NewGuid().ToString();
            tagCollection.Add(id, tag);
            ele.Tag = id;
            return id;
        }
        catch(Exception e)
        {
            throw (new Exception(e.ToString()));
        }
    }

    public static object GetTagObject(this FrameworkElement ele)
    {
        try
        {
            if (ele.Tag != null && tagCollection.ContainsKey(ele.Tag.ToString()))
                return tagCollection[ele.Tag.ToString()];

            return null;
        }
        catch (Exception e)
        {
            throw (new Exception(e.ToString()));
        }
    }
}

public class ObjectTag
{
    public string LocalizedStringID { get; set; }
    public string OtherTagParam { get; set; }
    public ObjectTag()
    {
    }
}

public class ListTag
{
    public ObservableCollection<string> stringList;
    public ListTag()
    {
        stringList = new ObservableCollection<string>();
    }
}
