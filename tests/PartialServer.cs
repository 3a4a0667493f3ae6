/*
 * Listens on a loopback port chosen by the system and serves one connection at a time on a
 * background thread. Each request is read up to its headers and its Content-Length body, and its
 * path is looked up in the replies given: a match gets an HTTP 200 JSON answer, any other path
 * gets its connection closed with nothing sent. Disposing stops the listener, which ends the
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SoftPosNoRel.Tests
{
    /// <summary>
    /// A server on a free local port that answers the paths given with their JSON and closes the
    /// connection without a reply on any other path, as a Ccard server that goes down halfway
    /// through a job.
    /// </summary>
    internal sealed class PartialServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; the chosen one is read back into Url.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        internal readonly string Url;

        internal PartialServer(IDictionary<string, string> replies)
        {
            listener.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            NetworkStream stream = client.GetStream();
                            var request = new List<byte>();
                            string head;
                            // Reads byte by byte until the blank line that ends the headers, so
                            // the body is never read as part of the head.
                            while (!(head = Encoding.ASCII.GetString(request.ToArray())).EndsWith("\r\n\r\n"))
                                request.Add((byte)stream.ReadByte());
                            int length = int.Parse(Regex.Match(head, @"Content-Length: *(\d+)", RegexOptions.IgnoreCase).Groups[1].Value);
                            // The body is read and dropped; only the path decides the reply.
                            for (int i = 0; i < length; i++)
                                stream.ReadByte();
                            string reply;
                            // The path is the second word of the request line, e.g. "POST
                            // /security/ping HTTP/1.1" gives "/security/ping"; an unknown path
                            // skips the reply, and the using block still closes the connection.
                            if (!replies.TryGetValue(head.Split(' ')[1], out reply))
                                continue;
                            byte[] body = Encoding.UTF8.GetBytes(reply);
                            // The Content-Length header tells the client where the JSON body ends.
                            byte[] status = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\n\r\n");
                            stream.Write(status, 0, status.Length);
                            stream.Write(body, 0, body.Length);
                        }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Stopping the listener makes the blocked AcceptTcpClient throw, which the catch turns
            // into the end of the thread.
            listener.Stop();
        }
    }
}
