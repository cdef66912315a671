/*
 * Holds the ordered list of events recorded for one play and writes or reads it as a count
 * followed by each event in turn. It also totals score values per player. That total is built from
 * the list on first read and then cached, so events added afterwards do not change it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SLReplay
{
	[Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public class ActionList : CustomBinarySerializer.ICustomBinarySerializable
	{
		public List<ReplayAction> _Container
		{
			get;
			set;
		}
		public List<ReplayAction> GetContainer()
		{
			return _Container;
		}

		public ActionList()
		{
			_Container = new List<ReplayAction>();
		}

		public void Release()
		{
			_Container.Clear();
		}

		public void Add(ReplayAction action)
		{
			_Container.Add(action);
		}

		/// <summary>
		/// Filled lazily by ScoreByPlayerId and null until then; Release and SetDataFrom leave it
		/// as it is.
		/// </summary>
		private Dictionary<uint, ushort> _ScoreByPlayerId;
		public Dictionary<uint, ushort> ScoreByPlayerId
		{
			get
			{
				if (_ScoreByPlayerId == null)
				{
					_ScoreByPlayerId = new Dictionary<uint, ushort>();
					foreach (ReplayAction a in _Container)
					{
						if (a.Type == ReplayActionType.ScoreAction)
						{
							// Depends on every event whose Type is ScoreAction being a ScoreAction
							// instance; otherwise s is null and the lookup below throws.
							ScoreAction s = a as ScoreAction;
							if (_ScoreByPlayerId.ContainsKey(s.PlayerID))
							{
								// Sums are kept per player in ushort, e.g. two score events of 6
								// and 1 for player 7 leave 7 → 7.
								_ScoreByPlayerId[s.PlayerID] += s.ScoreValue;
							}
							else
							{
								_ScoreByPlayerId.Add(s.PlayerID, s.ScoreValue);
							}
						}
					}
				}
				return _ScoreByPlayerId;
			}
		}

        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(this._Container.Count);
            foreach (ReplayAction _Event in this._Container)
            {
                _Event.WriteDataTo(_Writer);
            }
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            // Clearing first makes reading replace the list rather than append to it.
            this.Release();
            int nb = _Reader.ReadInt32();
            for (int i = 0; i < nb; i++)
            {
                // The factory builds each event from the stream and must consume exactly the bytes
                // that event's WriteDataTo produced, or every later read is misaligned.
                ReplayAction _Event = ReplayEventFacory.GetReplayFrom(_Reader);
                this._Container.Add(_Event);
            }
        }

		public override string ToString()
		{
            string value = string.Empty;
            foreach (var _Event in this._Container)
            {
                // Each event is followed by ", ", so the result has a trailing separator and is
                // empty for an empty list.
                value += _Event.ToString() + ", ";
            }

            return value;
		}
	}
}
