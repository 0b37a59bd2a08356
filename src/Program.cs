/*
 * Shuts down a locally running process named SSM_Executor. If at least one exists, it sends the
 * ASCII text "/Release Executor" over TCP to port 7997 on the loopback address, waits three
 * seconds, then kills every process with that name. A failed send is only written to debug output
 * and does not stop the kill step.
 */
using System;

namespace KillExecutor
{
    class Program
    {
        static void Main(string[] args)
        {
            // Block gọi từ SSM Executor
            if(IsExecuteHere())
            {
                SendMsgToExecutor();  // Gửi message cho Executor

                // This pause gives the executor time to act on the message before it is forcibly
                // killed.
                System.Threading.Thread.Sleep(3000);


                // KILL EXECUTOR
                SuccessKill();
            }
        }

        /// <summary>
        /// Kiểm tra SSM Executor có đang chạy hay không
        /// </summary>
        private static bool IsExecuteHere()
        {
            try
            {
                System.Diagnostics.Process[] pName = System.Diagnostics.Process.GetProcessesByName("SSM_Executor");
                if (null == pName) return false;
                if (pName.Length == 0) return false;
                return true;                
            }
            catch
            {
                // Any error while listing processes counts as not running, so Main does nothing.
                return false;
            }
        }


        /// <summary>
        /// Returns true when nothing matched or every match was killed; if one Kill throws, the
        /// processes after it are not attempted and false is returned.
        /// </summary>
        private static bool SuccessKill()
        {
            try
            {
                System.Diagnostics.Process[] pName = System.Diagnostics.Process.GetProcessesByName("SSM_Executor");
                if (null == pName) return true;
                if (pName.Length == 0) return true;

                for (int i = 0; i < pName.Length; i++)
                {
                    pName[i].Kill();
                }
                
                return true;
            }
            catch
            {
                return false;
            }
        }


        private static void SendMsgToExecutor()
        {
            System.Net.IPEndPoint ipe = null;
            System.Net.Sockets.Socket server = null;

            try
            {
                ipe = new System.Net.IPEndPoint(System.Net.IPAddress.Parse("127.0.0.1"), 7997);
                server = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                // Throws if nothing listens on that port; the catch below logs it.
                server.Connect(ipe);

                byte[] byteGetData = System.Text.Encoding.ASCII.GetBytes("/Release Executor");
                server.Send(byteGetData);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Send MESSAGE FAIL: " + ex.Message);
                return;
            }
            finally
            {
                // Runs on both paths; server stays null if the socket could not be created.
                if (null != server)
                {
                    server.Close();
                    server.Dispose();
                    server = null;
                }
            }
        }
    }
}
