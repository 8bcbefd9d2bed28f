using System;
using System.Runtime.InteropServices;
using MTStdDataExchange.Entity;

namespace GarsaVik
{
    /// <summary>
    /// The interface COM clients see of ScaleAgent (it has no class interface of its own).
    /// </summary>
    [ComVisible(true)]
    [Guid("6B1E3C52-4D8A-4F0B-9C77-2E5A1D9F3B84")]
    public interface IScaleAgent
    {
        void Stop();
        void Stop(string scaleID);
        void Run();
        void Run(bool showWindow);
        void Run(string input, string output, bool showWindow);
        void Run(bool showWindow, bool blocking);
        void Run(string input, string output, bool showWindow, bool blocking);
        bool GetResult();
    }

    /// <summary>
    /// Delegates of ScaleAgent's events; their names match IScaleAgentEventHandler's methods.
    /// </summary>
    public static class ScaleAgentEventHandler
    {
        public delegate void OnPrepareData();
        public delegate void OnTransferComplete();
        public delegate void OnTransferError(ErrorCodeEnum errorcode);
        public delegate void OnScalePrepareData(string deviceID, string command);
        public delegate void OnScaleTransferData(string deviceID, string command, Int32 total, Int32 successed, Int32 failed);
        public delegate void OnScaleTransferComplete(string deviceID, string command, Int32 total, Int32 successed, Int32 failed);
        public delegate void OnScaleTransferError(string deviceID, string command, ErrorCodeEnum errorcode);
    }

    /// <summary>
    /// Delegates of the events one command (ITransferScaleData) raises to its scale's thread.
    /// </summary>
    internal static class TransferDataEventHandler
    {
        public delegate void OnTransferData(MTStdCommand command, int total, int successed, int failed);
        public delegate void OnTransferComplete(MTStdCommand command, int total, int successed, int failed);
        public delegate void OnTransferError(MTStdCommand command, ErrorCodeEnum errorcode);
    }
}
