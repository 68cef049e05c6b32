using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;


namespace CFDi_a_PDF
{
    /// <summary>
    /// Startup kills leftover processes, starts the service, waits for its port, shows the window,
    /// then kills the processes again.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            int i;

            // ** Primero mato el proceso de apache en caso de que haya quedado algo bloqueado.
            try {
                // GetProcessesByName takes the name without the ".exe" extension.
                Process[] p = Process.GetProcessesByName("apache");
                foreach (var p2 in p) {
                    try { p2.Kill(); } catch (Exception) { }
                }
            }
            catch (Exception) {
            }

            // ** Segundo mato el proceso SSS. En este caso es el ejecutable del web service
            try {
                Process[] p = Process.GetProcessesByName("sss");
                foreach (var p2 in p) {
                    try { p2.Kill(); } catch (Exception) { }
                }
            }
            catch (Exception) {
            }

             // ** Inicio el proceso del web service.
            System.IO.Directory.SetCurrentDirectory("serv");
            try {
                // The relative executable name is resolved against the "serv" directory set just
                // above.
                ProcessStartInfo pi = new ProcessStartInfo("sss.exe");
                pi.WorkingDirectory = System.IO.Directory.GetCurrentDirectory();
                System.Diagnostics.Process.Start(pi);
            }
            catch (System.Exception ex) {
                  System.Windows.Forms.MessageBox.Show(ex.Message);
                   System.Windows.Forms.Application.Exit();
                   return;
            }
            // Espero a que el web service empieze a corres intento 10 veces y espero 333ms por intento
            for (i = 0; i < 10; i++) {
                TcpClient tcp = new TcpClient();  

                try {
                    // Each failed attempt waits 333 ms, so at most 10 tries give about 3.3 seconds
                    // before the window is shown anyway.
                    tcp.Connect("127.0.0.1", 555);   
                    // Setting i past the limit ends the loop on the first successful connection,
                    // so no further waits happen.
                    i = 99999;
                }
                catch (System.Exception) {
                    Thread.Sleep(333);
                }
                tcp.Close();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run blocks until the main window closes, so the cleanup below only runs at exit.
            Application.Run(new Form1());


            // Mato de nuevo los procesos antes de salir para que no siga corriendo.
            try {
                Process[] p = Process.GetProcessesByName("apache");
                foreach (var p2 in p) {
                    try { p2.Kill(); } catch (Exception) { }
                }
            }
            catch (Exception ) {
            }

            try {
                Process[] p = Process.GetProcessesByName("sss");
                foreach (var p2 in p) {
                    try { p2.Kill(); } catch (Exception) { }
                }
            }
            catch (Exception ) {
            }
        }
    }
}
