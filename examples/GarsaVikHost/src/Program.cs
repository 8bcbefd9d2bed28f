/*
 * Runs the scale agent once from the command line, printing each event it raises and turning
 * GetResult into the exit code.
 */
using System;
using GarsaVik;

namespace GarsaVikHost
{
    /// <summary>
    /// Example host of the scale agent: does what a COM client of ScaleAgent does.
    /// Usage: GarsaVikHost input\ScaleList.xml output\ScaleList.xml [showWindow]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Fewer than two paths exits with 2, kept apart from 1, which means the agent reported
            // failure.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: GarsaVikHost <input ScaleList.xml> <output ScaleList.xml> [showWindow]");
                return 2;
            }
            // The third argument goes through bool.Parse, so only true or false, in any letter
            // case, is accepted; other text throws.
            bool showWindow = args.Length > 2 && bool.Parse(args[2]);

            ScaleAgent agent = new ScaleAgent();
            agent.PrepareData += () => Console.WriteLine("PrepareData");
            agent.TransferComplete += () => Console.WriteLine("TransferComplete");
            agent.TransferError += e => Console.WriteLine("TransferError " + e);
            agent.ScalePrepareData += (d, c) => Console.WriteLine("ScalePrepareData " + d + " " + c);
            agent.ScaleTransferData += (d, c, t, s, f) => Console.WriteLine("ScaleTransferData " + d + " " + c + " " + t + " " + s + " " + f);
            agent.ScaleTransferComplete += (d, c, t, s, f) => Console.WriteLine("ScaleTransferComplete " + d + " " + c + " " + t + " " + s + " " + f);
            agent.ScaleTransferError += (d, c, e) => Console.WriteLine("ScaleTransferError " + d + " " + c + " " + e);

            agent.Run(args[0], args[1], showWindow, true);

            bool result = agent.GetResult();
            Console.WriteLine("GetResult " + result);
            return result ? 0 : 1;
        }
    }
}
