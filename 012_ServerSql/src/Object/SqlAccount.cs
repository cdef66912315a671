/*
 * Serializable data holder for an account row, with no logic of its own; the nullable fields may
 * be left unset.
 */
using System;

namespace Server.Sql.Object
{
    [Serializable]
    public class SqlAccount : SqlObject
    {
        public string Email;
        public string Password;
        public uint? Cyans;
        public bool? ExtraSlot;
        public string Login;
        public ulong? IdSponsorship;
        public ulong? IdSponsor;
        public string Token;
        public string FacebookId;
    }
}
