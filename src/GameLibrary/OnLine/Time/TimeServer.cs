using System;
using System.Collections;

namespace GameLibrary.OnLine.Time
{
    /// <summary>
    /// Contrato de ServerData que recebe o tempo de um servidor para comparar com o relógio do device.
    /// </summary>
    public abstract class TimeServer
    {
        /// <summary>
        /// Coleta as informações de data e horario de um servidor, atraves do callback que devolve
        /// os dados concluidos da coroutine.
        /// </summary>
        public abstract IEnumerator QueryServerTimeCoroutine(Action<DateTime> _callback);

        /// <summary>
        /// Subclasses read the endpoint from this field, for example the NTP server's IpEndPoint.
        /// </summary>
        protected ServerData m_serverData;

        /// <summary>
        /// Construtor do objeto de configuração de Servidor.
        /// </summary>
        protected TimeServer(ServerData _serverData)
        {
            // Stored as given. A null value fails only when a subclass reads it.
            m_serverData = _serverData;
        }
    }
}
