using System;
using System.Threading;
using ControllerServiceInterop;

namespace AgentController
{
    static class Program
    {
        /// <summary>
        /// Runs the controller of the home CrmiIniFactory finds until Enter, end of input or Ctrl+C.
        /// </summary>
        static void Main()
        {
            Controller controller = new Controller(CrmiIniFactory.Create());
            controller.Start();
            Console.WriteLine("The controller runs; Enter stops it.");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
            stop.WaitOne();
            controller.Stop();
        }
    }
}
