using System.Collections.Generic;

namespace SLReplay
{
/// <summary>
/// A group of stat lines under one label, with one label string per column.
/// </summary>
public class StatCategory : SerializedObject, CustomBinarySerializer.ICustomBinarySerializable
{ 
	public StatCategory()
	{
		LocalizedLabelId = string.Empty;
		StatLines = new List<StatCategoryLine>();
		StatLabelList = new List<string>();
	}

	public StatCategory(string statGroupType)
	{
		LocalizedLabelId = statGroupType;

		StatLines = new List<StatCategoryLine>();
		StatLabelList = new List<string>();
	}

	/// <summary>
	/// Test data: four lines under four column labels.
	/// </summary>
	public void InitForDesign()
	{
		LocalizedLabelId = "Fake";
		StatLabelList = new List<string>() { "int", "int", "int", "int" };
		for (int i = 0; i < 4; ++i )
		{
			StatCategoryLine categoryLine = new StatCategoryLine();
			categoryLine.InitForDesign();
			StatLines.Add(categoryLine);
		}
	}

	public void Init()
	{
		LocalizedLabelId = string.Empty;
		StatLines.Clear();
		StatLabelList.Clear();
	}

	public void Release()
	{
		LocalizedLabelId = string.Empty;
		StatLines.Clear();
		StatLabelList.Clear();
	}

	#region Datas
	/// <summary>
	/// The category label for the stats
	/// </summary>
	public string LocalizedLabelId
	{
		get;
		private set;
	}

	/// <summary>
	/// stat line for this category
	/// </summary>
	public List<StatCategoryLine> StatLines
	{
		get;
		private set;
	}

	/// <summary>
	/// A list of string standing for the type of each cell colum
	/// </summary>
	public List<string> StatLabelList
	{
		get;
		private set;
	}
	#endregion


	#region serialization
	/// <summary>
	/// Write Class State
	/// </summary>
	public void WriteDataTo(System.IO.BinaryWriter _Writer)
	{
		_Writer.Write(LocalizedLabelId);
		Utils.WriteListTo(StatLines, _Writer);
		Utils.WriteStringList(StatLabelList, _Writer);
	}

	/// <summary>
	/// Change Class State
	/// </summary>
	public void SetDataFrom(System.IO.BinaryReader _Reader)
	{
		// Clears the lists first so read entries are not added to old ones.
		Release();

		LocalizedLabelId = _Reader.ReadString();
		Utils.ReadListFrom(StatLines, _Reader);
		Utils.ReadStringListFrom(StatLabelList, _Reader);		
	}
	#endregion
}
}
