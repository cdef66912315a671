/*
 * Holds one TablePlayerRotation row as nullable auto-properties: the player id, two byte rotation
 * values, and yard, attempt and position type enums, each null until set.
 */
using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// When a player is rotated out (TablePlayerRotation).
    /// </summary>
    [Serializable]
    public partial class SqlPlayerRotation : SqlObject
    {
        public ulong? IdPlayer { get; set; }
        public byte? RotateReplace { get; set; }
        public byte? RotateRest { get; set; }
        public TypeYardToCover? TypeYard { get; set; }
        public TypeAttempt? TypeAttempt { get; set; }
        public TypePosition? TypePosition { get; set; }
    }
}
