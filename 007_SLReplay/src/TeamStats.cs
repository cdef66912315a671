/*
 * Pairs the local and visitor PlayerStats and serializes them back to back, local first. Init,
 * Release and SetDataFrom forward to both, and reading relies on the same local-then-visitor order
 * that WriteDataTo uses.
 */
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
public class TeamStats : SerializedObject, ICustomBinarySerializable
{
	public TeamStats()
	{
		LocalStatList = new PlayerStats();
		VisitorStatList = new PlayerStats();
	}

	public PlayerStats LocalStatList
	{
		get;
		set;
	}

	public PlayerStats VisitorStatList
	{
		get;
		set;
	}

	public void Init()
	{
		LocalStatList.Init();
		VisitorStatList.Init();
	}

	public void Release()
	{
		LocalStatList.Release();
		VisitorStatList.Release();
	}

	public void WriteDataTo(BinaryWriter _Writer)
	{
		LocalStatList.WriteDataTo(_Writer);
		VisitorStatList.WriteDataTo(_Writer);
	}

	public void SetDataFrom(BinaryReader _Reader)
	{
		Release();
		LocalStatList.SetDataFrom(_Reader);
		VisitorStatList.SetDataFrom(_Reader);
	}
}
}
