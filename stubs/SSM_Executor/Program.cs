// Stand-in for the SSM Executor, the host program that KillExecutor releases and kills: it listens
// on 127.0.0.1:7997, prints the text of each connection and runs until it is killed.
using System;

namespace SSM_Executor
{
    class Program
    {
        static void Main(string[] args)
        {
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 7997);
            listener.Start();
            Console.WriteLine("SSM_Executor listens on 127.0.0.1:7997");

            while (true)
            {
                using (System.Net.Sockets.TcpClient client = listener.AcceptTcpClient())
                using (System.IO.StreamReader reader = new System.IO.StreamReader(client.GetStream(), System.Text.Encoding.ASCII))
                {
                    Console.WriteLine(reader.ReadToEnd());
                }
            }
        }
    }
}
