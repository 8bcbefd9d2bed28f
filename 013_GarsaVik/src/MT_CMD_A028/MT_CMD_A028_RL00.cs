using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MTStdDataExchange.Entity;

namespace GarsaVik.MT_CMD_A028
{
    using MTStdDataExchange.Entity;

    /// <summary>
    /// Converts traceability text records. The scale takes one record per message.
    /// </summary>
    class MT_CMD_A028_RL00 : AbstractConvertScaleData<MT_CMD_A028>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="scaleInfo">当前称重系统的通讯方式信息</param>
        /// <param name="command">服务器发送过来的命令</param>
        public MT_CMD_A028_RL00(MTStdScaleInfo scaleInfo, MTStdCommand command)
            : base(scaleInfo, command) { }

        /// <summary>
        /// 将传入的数据转换为秤台上的报文数据
        /// </summary>
        /// <param name="scaledata">服务器传过来的对象</param>
        /// <param name="transferParam">传输参数</param>
        /// <returns></returns>
        public override byte[] ConvertData(MT_CMD_A028 scaledata, ref TransferDataParams<MT_CMD_A028> transferParam)
        {
            byte[] bytes = new byte[46];

            transferParam.MaxDataCount = 1;
            if (scaledata == null)
            {
                return bytes;
            }

            // Layout: TraceNo as 16 bits at 0, TraceText up to 20 bytes at 2, TypeID up to 12
            // bytes at 22 and TypeName up to 12 bytes at 34. Shorter text leaves zeros after it;
            // longer text is cut to the bytes of its field.
            BitConverter.GetBytes((Int16)scaledata.TraceNo).CopyTo(bytes, 0);
            int length = (scaledata.TraceText.Length < 20) ? scaledata.TraceText.Length : 20;
            while (Encoding.Default.GetByteCount(scaledata.TraceText.Substring(0, length)) > 20) length--;
            Encoding.Default.GetBytes(scaledata.TraceText.Substring(0, length)).CopyTo(bytes, 2);

            length = (scaledata.TypeID.Length < 12) ? scaledata.TypeID.Length : 12;
            Encoding.Default.GetBytes(scaledata.TypeID.Substring(0, length)).CopyTo(bytes, 22);

            length = (scaledata.TypeName.Length < 12) ? scaledata.TypeName.Length : 12;
            while (Encoding.Default.GetByteCount(scaledata.TypeName.Substring(0, length)) > 12) length--;
            Encoding.Default.GetBytes(scaledata.TypeName.Substring(0, length)).CopyTo(bytes, 34);

            return bytes;
        }

        /// <summary>
        /// 生成删除指令
        /// </summary>
        /// <param name="scaledata"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public override byte[] Delete(MT_CMD_A028 scaledata, int from, int to)
        {
            // The key is at 0, the range start at 4 and the range end at 8, all in host byte
            // order.
            byte[] bytes = new byte[12];

            BitConverter.GetBytes(scaledata.TraceNo).CopyTo(bytes, 0);
            BitConverter.GetBytes(from).CopyTo(bytes, 4);
            BitConverter.GetBytes(to).CopyTo(bytes, 8);

            return bytes;
        }

        /// <summary>
        /// 生成删除指令
        /// </summary>
        /// <returns></returns>
        public override byte[] DeleteAll()
        {
            // Clearing everything is sent as twelve zero bytes.
            byte[] bytes = new byte[12];

            bytes.Initialize();

            return bytes;
        }
    }
}
