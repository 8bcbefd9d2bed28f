using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MTStdDataExchange.Entity;

namespace GarsaVik
{
    /// <summary>
    /// Outcome of checking a scale's reply. OK, Success and Normal are one value, the one a
    /// default VerifyResult has.
    /// </summary>
    internal enum VerifyResult
    {
        OK = 0,
        Success = OK,
        Normal = OK,
        /// <summary>
        /// The scale answered with the converter's end-of-data code (FinishChar).
        /// </summary>
        Finished,
        /// <summary>
        /// No ACK, no frame, a short record or an error code from the scale.
        /// </summary>
        Error
    }

    /// <summary>
    /// State a converter carries from one request of a command to the next.
    /// </summary>
    internal class TransferDataParams<T>
    {
        public bool Finished;
        public T NextData;
        public T RecvData;
        public List<T> BuffList = new List<T>();
        /// <summary>
        /// Most records one update frame may carry.
        /// </summary>
        public int MaxDataCount = 8;
        /// <summary>
        /// Response code (Control &amp; 0xF000, as a signed 16-bit value) that ends a read.
        /// </summary>
        public int FinishChar;
        /// <summary>
        /// Least payload length a reply must carry.
        /// </summary>
        public int DataLength;
        public int CurrentPart;
        public int DayOffset;
    }

    /// <summary>
    /// Base of the converters between an entity and a scale model's records. It builds the frames
    /// (ScaleData_Command_Header, payload, CRC) and checks the replies.
    /// </summary>
    internal abstract class AbstractConvertScaleData<T> where T : MTStdData
    {
        private const byte STX = 0x02;
        private const byte ACK = 0x66;
        private const int HeaderSize = 15;

        protected AbstractConvertScaleData(MTStdScaleInfo scaleInfo, MTStdCommand command)
        {
            ScaleInfo = scaleInfo;
            Command = command;
        }

        protected MTStdScaleInfo ScaleInfo { get; private set; }

        protected MTStdCommand Command { get; private set; }

        /// <summary>
        /// The record (or read request) the scale gets for an entity.
        /// </summary>
        public abstract byte[] ConvertData(T data, ref TransferDataParams<T> transferParam);

        /// <summary>
        /// The entity in a reply to a read; the model reads nothing by default.
        /// </summary>
        public virtual T ConvertData(byte[] scaledata, int size, ref TransferDataParams<T> transferParam)
        {
            throw new NotSupportedException(GetType().Name + " does not read");
        }

        /// <summary>
        /// The delete request for one entity; null where the model deletes nothing.
        /// </summary>
        public virtual byte[] Delete(T data, int from, int to)
        {
            return null;
        }

        /// <summary>
        /// The request that clears the table; null where the model cannot clear it.
        /// </summary>
        public virtual byte[] DeleteAll()
        {
            return null;
        }

        /// <summary>
        /// Checks the reply to an update frame. False on an error or end-of-data reply.
        /// </summary>
        public virtual bool WriteConvertData(byte[] scaledata, int size, ref T recvData, ref TransferDataParams<T> transferParam)
        {
            byte[] buffer;
            VerifyResult result = VerifyData(scaledata, size, out buffer, ref transferParam);
            transferParam.Finished = result == VerifyResult.Finished;
            return result == VerifyResult.OK;
        }

        /// <summary>
        /// Frames a payload of count records: header, payload, CRC-16 of everything after the
        /// start byte (high byte first).
        /// </summary>
        public bool AssemblyData(byte[] data, ushort count, ushort control, ushort command, out byte[] sData)
        {
            sData = null;
            if (data == null || data.Length > ushort.MaxValue - 8)
            {
                return false;
            }

            ScaleData_Command_Header header = new ScaleData_Command_Header();
            header.Start = STX;
            header.TotalLength = (ushort)(HeaderSize - 7 + data.Length);
            header.PageNum = count;
            header.PageLength = (ushort)(count > 0 ? data.Length / count : data.Length);
            header.cmdrsp = 0;
            header.Command = command;
            header.Control = control;

            sData = new byte[HeaderSize + data.Length + 2];
            IntPtr ptr = Marshal.AllocHGlobal(HeaderSize);
            try
            {
                Marshal.StructureToPtr(header, ptr, false);
                Marshal.Copy(ptr, sData, 0, HeaderSize);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            data.CopyTo(sData, HeaderSize);

            ushort crc = Utility.CalcCRC16(sData, 1, sData.Length - 2);
            sData[sData.Length - 2] = (byte)(crc >> 8);
            sData[sData.Length - 1] = (byte)crc;
            return true;
        }

        /// <summary>
        /// Control word of a request: 1 write, 2 read, 3 delete, 4 clear the table.
        /// </summary>
        public ushort GetControl(ControlTypeEnum control)
        {
            switch (control)
            {
                case ControlTypeEnum.UpdateData:
                case ControlTypeEnum.ReplaceData:
                    return 0x0001;
                case ControlTypeEnum.DeleteData:
                    return 0x0003;
                case ControlTypeEnum.DeleteAll:
                case ControlTypeEnum.Clear:
                    return 0x0004;
                default:
                    return 0x0002;
            }
        }

        /// <summary>
        /// Takes a record read from the scale as the one to save.
        /// </summary>
        public bool DataProcess(T data, ref TransferDataParams<T> transferParam)
        {
            transferParam.RecvData = data;
            return data != null;
        }

        /// <summary>
        /// The delete requests that remove a record once it has been read and saved.
        /// </summary>
        public List<byte[]> PrepareDeleteData(T data)
        {
            List<byte[]> list = new List<byte[]>();
            byte[] request = Delete(data, 0, 0);
            if (request != null)
            {
                list.Add(request);
            }
            return list;
        }

        /// <summary>
        /// Checks a reply: the ACK, then a frame whose Control word carries the response code in
        /// its high nibble. buffer gets the frame's payload.
        /// </summary>
        protected VerifyResult VerifyData(byte[] scaledata, int size, out byte[] buffer, ref TransferDataParams<T> transferParam)
        {
            buffer = new byte[0];
            if (scaledata == null || size <= 0 || size > scaledata.Length || scaledata[0] != ACK)
            {
                return VerifyResult.Error;
            }

            int shift = Array.IndexOf(scaledata, STX, 0, size);
            if (shift < 0 || size - shift < HeaderSize)
            {
                return VerifyResult.Error;
            }

            ushort control = BitConverter.ToUInt16(scaledata, shift + 10);
            int response = (short)(control & (int)ResponseEnum.MASK_CTRL_RESPONSE);
            if (response != (int)ResponseEnum.OK)
            {
                return response == transferParam.FinishChar ? VerifyResult.Finished : VerifyResult.Error;
            }

            int length = BitConverter.ToUInt16(scaledata, shift + 1) - (HeaderSize - 7);
            if (length < transferParam.DataLength || shift + HeaderSize + length > size)
            {
                return VerifyResult.Error;
            }

            buffer = new byte[length];
            Array.Copy(scaledata, shift + HeaderSize, buffer, 0, length);
            return VerifyResult.OK;
        }
    }
}
