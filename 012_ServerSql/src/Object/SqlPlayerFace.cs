using System;

namespace Server.Sql.Object
{
    /// <summary>
    /// A player's face: the picture and the face-generator parameters it was made from.
    /// </summary>
    [Serializable]
    public partial class SqlPlayerFace : SqlObject
    {
        public ulong? IdPlayer { get; set; }
        public byte[] FaceImage { get; set; }
        public byte[] FaceParameters { get; set; }
    }
}
