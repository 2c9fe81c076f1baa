using GameLibrary.OnLine.Time.Addons.Config;
using System.Net;

namespace GameLibrary.OnLine.Time
{
    /// <summary>
    /// Container de informações de servidores.
    /// </summary>
    public sealed class ServerData
    {
        /// <summary>
        /// Endereço de URL para comunicar com o servidor.
        /// </summary>
        public string URL { get; private set; }

        public IPEndPoint IpEndPoint { get; private set; }

        public ServerData(string _url, byte[] _ip)
        {
            URL = _url;
            // An address shorter than four bytes is resolved through DNS from the URL, and the
            // first address returned is used.
            if (_ip == null || _ip.Length < 4) // Ip mudou.
            {
                IPAddress[] address = Dns.GetHostEntry(_url).AddressList;
                _ip = address[0].GetAddressBytes();
            }

            // 123 is the default port. The ServerCFG constructor replaces it with the configured
            // port.
            IpEndPoint = new IPEndPoint(new IPAddress(_ip), 123);
        }

        public ServerData(ServerCFG _cfg) : this(_cfg.URL, _cfg.IpData) { IpEndPoint = new IPEndPoint(IpEndPoint.Address, _cfg.Port); }
    }
}
