/*
 * Runs a minimal SMTP responder on the loopback address, port 25, so tests can send mail and then
 * read back what the client wrote. The constructor starts the listener and a background thread
 * running Serve, which handles one connection at a time and appends every received line to a
 * shared buffer. Received reads that buffer under the same lock. Dispose stops the listener, and
 * that ends Serve through its catch blocks.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TFSQueryExplorer.Tests
{
    /// <summary>
    /// A mail server on this machine's port 25 for the tests: it accepts every mail and keeps the
    /// whole conversation that the client wrote.
    /// </summary>
    public class SmtpServer : IDisposable
    {
        /// <summary>
        /// Bound only to loopback, so only clients on this machine can connect; Start in the
        /// constructor throws if another process already holds port 25.
        /// </summary>
        private TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
        /// <summary>
        /// Holds every line from every connection in arrival order; it is shared with the Serve
        /// thread, so all access goes through lock(received).
        /// </summary>
        private StringBuilder received = new StringBuilder();
        private Thread thread;

        public SmtpServer()
        {
            listener.Start();
            thread = new Thread(new ThreadStart(Serve));
            // A background thread does not keep the test process alive after the tests end.
            thread.IsBackground = true;
            thread.Start();
        }

        public string Received()
        {
            lock (received)
                return received.ToString();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        StreamReader reader = new StreamReader(client.GetStream());
                        StreamWriter writer = new StreamWriter(client.GetStream());
                        writer.AutoFlush = true;
                        // The greeting goes out before anything is read, since an SMTP client
                        // waits for it before sending commands.
                        writer.Write("220 localhost\r\n");
                        bool data = false;
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            // Each line is recorded before the reply is chosen, so commands,
                            // headers, body and the closing dot all appear; ReadLine strips the
                            // line ending, so each is stored with a bare \n.
                            lock (received)
                                received.Append(line).Append("\n");
                            // In data mode every line except a lone dot is body text, so even a
                            // line starting with QUIT is only recorded.
                            if (data)
                            {
                                if (line == ".")
                                {
                                    data = false;
                                    writer.Write("250 OK\r\n");
                                }
                            }
                            else if (line.StartsWith("DATA"))
                            {
                                data = true;
                                writer.Write("354 Go ahead\r\n");
                            }
                            else if (line.StartsWith("QUIT"))
                            {
                                writer.Write("221 Bye\r\n");
                                // Leaving the read loop disposes the client, and the outer loop
                                // goes back to accept the next connection.
                                break;
                            }
                            else
                            {
                                writer.Write("250 OK\r\n");
                            }
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Dispose()
        {
            // Stopping the listener makes the blocked AcceptTcpClient in Serve throw, and its
            // catch blocks swallow that to end the thread.
            listener.Stop();
        }
    }
}
