// Stand-in for TI's TIDP.SAA USB-to-I2C adapter library and the adapter and charger behind it: each I2C device's registers are kept in memory.
namespace TIDP.SAA
{
    public interface IAdapterResult
    {
        bool Success { get; }
    }

    public interface IReadBlockResult
    {
        byte[] Bytes { get; }
    }

    public static class SMBusAdapter
    {
        public enum BusSpeed
        {
        }
    }

    internal class AdapterResult : IAdapterResult, IReadBlockResult
    {
        public bool Success { get; set; }

        public byte[] Bytes { get; set; }
    }

    public class TIBusAdapters : global::System.IDisposable
    {
        /// <summary>
        /// Static, so register contents are shared by every TIBusAdapters instance and outlive each
        /// test; no adapter is contacted, and reads and writes report success every time.
        /// </summary>
        private static readonly global::System.Collections.Generic.Dictionary<byte, byte[]> Devices = new global::System.Collections.Generic.Dictionary<byte, byte[]>();

        public void Discover()
        {
        }

        public void Set_Bus_Speed(int adapter, SMBusAdapter.BusSpeed speed)
        {
        }

        public IReadBlockResult I2C_Read(int adapter, byte address, byte register, int count)
        {
            byte[] registers = Registers(address);
            byte[] bytes = new byte[count];
            for (int i = 0; i < count; i++)
            {
                bytes[i] = registers[(byte)(register + i)];
            }

            return new AdapterResult { Success = true, Bytes = bytes };
        }

        public IAdapterResult I2C_Write(int adapter, byte address, byte register, byte[] data)
        {
            byte[] registers = Registers(address);
            for (int i = 0; i < data.Length; i++)
            {
                registers[(byte)(register + i)] = data[i];
            }

            return new AdapterResult { Success = true };
        }

        public void Dispose()
        {
        }

        private static byte[] Registers(byte address)
        {
            if (!Devices.ContainsKey(address))
            {
                Devices[address] = new byte[256];
            }

            return Devices[address];
        }
    }
}
