/*
 * Holds one side's statistics as a list of categories, plus three indexes that point at the
 * passing, running and receiving entries of that list, with -1 meaning absent. The Passing,
 * Receiving and Running properties resolve those indexes. QB, BestReceiver and BestRunner take the
 * first line of each, returning null when the category or its lines are missing. Serialization
 * writes the three indexes and then the list; reading clears the object before filling it in the
 * same order.
 */
using System.Collections.Generic;
using System.IO;

namespace SLReplay
{
public class PlayerStats : SerializedObject, CustomBinarySerializer.ICustomBinarySerializable
{
	public PlayerStats()
	{
		// -1 marks a role with no category; the lookup properties test for exactly this value.
		PassingIndex = -1;
		RunningIndex = -1;
		ReceivingIndex = -1;

        StatCategoryList = new List<StatCategory>();
	}

	public void InitForDesign()
	{
		// Sample data: indexes 0..2 point into the four fake categories added below.
		PassingIndex = 0;
		RunningIndex = 1;
		ReceivingIndex = 2;
		for (int i = 0; i < 4; i++ )
		{
			StatCategory cat = new StatCategory();
			cat.InitForDesign();
			StatCategoryList.Add(cat);
		}
	}

	public void Init()
	{
		PassingIndex = -1;
		RunningIndex = -1;
		ReceivingIndex = -1;

        StatCategoryList.Clear();
	}

	public void Release()
	{
		PassingIndex = -1;
		RunningIndex = -1;
		ReceivingIndex = -1;

        StatCategoryList.Clear();
	}


    #region Datas
    public List<StatCategory> StatCategoryList
    {
        get;
        set;
    }
    #endregion

    #region Succeptibility

    public int PassingIndex
    {
        get;
        set;
    }

    public StatCategory Passing
    {
        get
        {
            // Any value other than -1 is used directly as a list index, so it must be within the
            // list's range.
            if (PassingIndex != -1)
                return StatCategoryList[PassingIndex];
            else
                return null;
        }
    }

    /// <summary>
    /// Helper, the Best Qb is the Best Passer
    /// </summary>
    public StatCategoryLine QB
    {
        get
        {
            if (Passing == null)
                return null;
            if (Passing.StatLines.Count == 0)
                return null;
            // Relies on the first line being the top passer.
            return Passing.StatLines[0];
        }
    }

    public int ReceivingIndex
    {
        get;
        set;
    }
    public StatCategory Receiving
    {
        get
        {
            if (ReceivingIndex != -1)
                return StatCategoryList[ReceivingIndex];
            else
                return null;
        }
    }

    /// <summary>
    /// Helper, the Best wr is the Best Receiver
    /// </summary>
    public StatCategoryLine BestReceiver
    {
        get
        {
            if (Receiving == null)
                return null;
            if (Receiving.StatLines.Count == 0)
                return null;
            return Receiving.StatLines[0];
        }
    }

    public string QbAndReceiver
    {
        get
        {
            // Null parts concatenate as empty strings, so with no receiver this yields the QB text
            // followed by ", ".
            return QB + ", " + BestReceiver;
        }
    }

    public int RunningIndex
    {
        get;
        set;
    }

    public StatCategory Running
    {
        get
        {
            if (RunningIndex != -1)
                return StatCategoryList[RunningIndex];
            else
                return null;
        }
    }

    /// <summary>
    /// Helper, the Best Runner is the first line of the Running category
    /// </summary>
    public StatCategoryLine BestRunner
    {
        get
        {
            if (Running == null)
                return null;
            if (Running.StatLines.Count == 0)
                return null;
            return Running.StatLines[0];
        }
    }

    public string QbAndRunner
    {
        get
        {
            return QB + ", " + BestRunner;
        }
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Write Class State
    /// </summary>
    public void WriteDataTo(BinaryWriter _Writer)
	{
		// Writes the three indexes as 32-bit ints before the list; SetDataFrom reads them back in
		// this order.
		_Writer.Write(PassingIndex);
		_Writer.Write(RunningIndex);
		_Writer.Write(ReceivingIndex);
		Utils.WriteListTo(StatCategoryList, _Writer);

	}

	/// <summary>
	/// Change Class State
	/// </summary>
	public void SetDataFrom(BinaryReader _Reader)
	{
		// Starts from an empty list before Utils.ReadListFrom fills it.
		Release();
		PassingIndex = _Reader.ReadInt32();
		RunningIndex = _Reader.ReadInt32();
		ReceivingIndex = _Reader.ReadInt32();
		Utils.ReadListFrom(StatCategoryList, _Reader);
	}
    #endregion
}
}
