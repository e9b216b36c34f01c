using System;

namespace MVP
{
    /// <summary>
    /// The game server's address and ports, from the settings GALNETIX_SERVER_HOST,
    /// GALNETIX_TCP_PORT and GALNETIX_HTTP_PORT; by default the server on this machine.
    /// </summary>
    public static class ServerAddressSetting
    {
        public static string Host
        {
            get { return Read("GALNETIX_SERVER_HOST") ?? "127.0.0.1"; }
        }

        public static ushort TcpPort
        {
            get { return ReadPort("GALNETIX_TCP_PORT", 8012); }
        }

        public static ushort HttpPort
        {
            get { return ReadPort("GALNETIX_HTTP_PORT", 8018); }
        }

        static string Read(string name)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        static ushort ReadPort(string name, ushort fallback)
        {
            ushort port;
            return ushort.TryParse(Read(name), out port) ? port : fallback;
        }
    }
}
