/*
 * Contract for objects that carry a settable string Ip and a ushort Port.
 */
using Server.Sql.Join;

namespace Server.Sql.Object {
    public interface IIpPort {
		string Ip { get; set; }
		ushort Port { get; set; }
	}
}
