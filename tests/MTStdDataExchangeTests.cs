using System;
using System.IO;
using System.Linq;
using MTStdDataExchange.DataExport;
using MTStdDataExchange.DataImport;
using MTStdDataExchange.Entity;
using Xunit;

namespace Tests
{
    public class MTStdDataExchangeTests : IDisposable
    {
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "stddata-" + Guid.NewGuid())).FullName;

        public void Dispose() { Directory.Delete(dir, true); }

        // Every public property of each item, as text, so lists compare field by field.
        private static string[] Fields<T>(T[] items)
        {
            return items.Select(i => string.Join("|", typeof(T).GetProperties().Select(p => p.Name + "=" + p.GetValue(i)))).ToArray();
        }

        [Fact]
        public void ScaleListReadsBackWithEveryField()
        {
            var scales = new[] {
                new MTStdScaleInfo { ScaleID = 7, DeviceID = "7", ScaleName = "Counter", Enabled = false, NetworkIPAddress = "127.0.0.1", NetworkPort = 3001,
                    ServerIPAddr = "127.0.0.2", ServerPort = 5000, ScaleCommType = CommandTypeEnum.Internet, ScaleType = ScaleTypeEnum.bTwin, CODName = "std" },
                new MTStdScaleInfo { ScaleID = 8, DeviceID = "8", ScaleName = "", ScaleType = ScaleTypeEnum.RL00_X600 } };
            string file = Path.Combine(dir, "ScaleList.xml");
            MTCommonDataExport.ScaleInfoExport(file, scales);
            var back = MTCommonDataImport.ScaleInfoImport(file);
            Assert.Equal(Fields(scales), Fields(back));
            Assert.Equal("", back[1].ScaleName);
        }

        [Fact]
        public void CommandListReadsBackWithEveryField()
        {
            var commands = new[] {
                new MTStdCommand { CommandID = "c1", CommandText = "MT_CMD_A012", Control = ControlTypeEnum.ReplaceData, MTDataGuid = "g1", IsClearData = true, IsMergeData = true, DecimalDigits = 2 },
                new MTStdCommand { CommandText = "MT_CMD_A039", Control = ControlTypeEnum.ScaleClose } };
            string file = Path.Combine(dir, "1.xml");
            MTCommonDataExport.CommandDataExport(file, commands);
            Assert.Equal(Fields(commands), Fields(MTCommonDataImport.CommandImport(file)));
        }

        [Fact]
        public void CommandDataReadsBackAsItsEntities()
        {
            var data = new MT_CMD_Data<MT_CMD_A012> { Items = new[] { new MT_CMD_A012 { VendorNo = 1, VendorName = "Hofer" }, new MT_CMD_A012 { VendorNo = 2 } } };
            string file = Path.Combine(dir, "g.xml");
            Assert.Equal(0, MTStdDataExport.Export("MT_CMD_A012", file, data));
            var back = (MT_CMD_Data<MT_CMD_A012>)MTStdDataImport.DataImport("MT_CMD_A012", file, typeof(MT_CMD_Data<MT_CMD_A012>));
            Assert.Equal(Fields(data.Items), Fields(back.Items));
            Assert.NotEqual(0, MTStdDataExport.Export("MT_CMD_A012", Path.Combine(dir, "no", "g.xml"), data));
        }

        [Fact]
        public void ImportOfMissingFileThrows()
        {
            Assert.ThrowsAny<IOException>(() => MTCommonDataImport.ScaleInfoImport(Path.Combine(dir, "none.xml")));
            Assert.ThrowsAny<IOException>(() => MTStdDataImport.DataImport("MT_CMD_A012", Path.Combine(dir, "none.xml"), typeof(MT_CMD_Data<MT_CMD_A012>)));
        }
    }
}
