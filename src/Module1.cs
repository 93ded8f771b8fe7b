internal partial class Module1
{
    /// <summary>
    /// Opens a fresh adapter set on each call, runs discovery, sets the bus speed of AdapterUsed to
    /// the zero value of BusSpeed, then reads bytes2read bytes starting at register reg of device
    /// addr. Only result.Bytes[0] is returned, so any further bytes read are dropped. In the
    /// default unchecked context the byte casts pass only the low 8 bits of addr and reg to the
    /// bus.
    /// </summary>
    internal static int ReadReg(int addr, int reg, int bytes2read)
    {
        using (global::TIDP.SAA.TIBusAdapters adapters = new global::TIDP.SAA.TIBusAdapters())
        {
            adapters.Discover();
            adapters.Set_Bus_Speed(AdapterUsed, default(global::TIDP.SAA.SMBusAdapter.BusSpeed));
            global::TIDP.SAA.IReadBlockResult result = adapters.I2C_Read(AdapterUsed, (byte)addr, (byte)reg, bytes2read);
            return result.Bytes[0];
        }
    }

    /// <summary>
    /// Does the same per-call discovery and bus-speed setup as ReadReg, then writes bytes2write at
    /// register reg. Returns 1 when the adapter reports success and 0 otherwise. Every bq setter
    /// below passes this value straight back and returns -1 on its own for rejected input, so
    /// callers see -1, 0 or 1.
    /// </summary>
    internal static int WriteReg(int addr, int reg, byte[] bytes2write)
    {
        using (global::TIDP.SAA.TIBusAdapters adapters = new global::TIDP.SAA.TIBusAdapters())
        {
            adapters.Discover();
            adapters.Set_Bus_Speed(AdapterUsed, default(global::TIDP.SAA.SMBusAdapter.BusSpeed));
            global::TIDP.SAA.IAdapterResult result = adapters.I2C_Write(AdapterUsed, (byte)addr, (byte)reg, bytes2write);
            return result.Success ? 1 : 0;
        }
    }

    /// <summary>
    /// Each bq setter follows one pattern: reject bad input with -1 before touching the cache or
    /// the bus, clear its field in the cached RegNNVal with an AND mask, OR in the new code, then
    /// write the whole cached byte to register NN at address 107. Since the full byte is sent, the
    /// other fields in that register take whatever the cache holds. Here mask 127 clears bit 7 and
    /// enable lands there.
    /// </summary>
    internal static int bqEnHIZ(int enable)
    {
        if (enable != 1 && enable != 0)
        {
            return -1;
        }

        Reg00Val = Reg00Val & 127u;
        Reg00Val = (uint)(enable << 7) | Reg00Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg00Val;
        return WriteReg(107, 0, data);
    }

    internal static int bqSetVINDPM(int vdpm)
    {
        if (vdpm < 3880 || vdpm > 5080)
        {
            return -1;
        }

        // Integer division rounds down between steps: 4360 gives 480/80 = 6, and 4400 also gives
        // 6. The code spans 0..15 and is shifted into bits 3-6.
        int code = (vdpm - 3880) / 80;
        // 135 is 1000 0111, so it clears bits 3-6 while keeping bit 7 from bqEnHIZ and bits 0-2
        // from bqSetIINDPM.
        Reg00Val = Reg00Val & 135u;
        Reg00Val = (uint)(code << 3) | Reg00Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg00Val;
        return WriteReg(107, 0, data);
    }

    internal static int bqSetIINDPM(int code)
    {
        if (code < 0 || code > 7)
        {
            return -1;
        }

        // 248 clears bits 0-2, which then take the code 0..7 directly.
        Reg00Val = Reg00Val & 248u;
        Reg00Val = (uint)code | Reg00Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg00Val;
        return WriteReg(107, 0, data);
    }

    /// <summary>
    /// Sets bit 7 of register 1 with no input check and keeps the other cached bits of Reg01Val.
    /// </summary>
    internal static int bqRstREG()
    {
        Reg01Val = Reg01Val & 127u;
        Reg01Val = 128u | Reg01Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg01Val;
        return WriteReg(107, 1, data);
    }

    internal static int bqRstWatchDog()
    {
        // 191 clears bit 6, then 64 sets it.
        Reg01Val = Reg01Val & 191u;
        Reg01Val = 64u | Reg01Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg01Val;
        return WriteReg(107, 1, data);
    }

    internal static int bqSetCHGCONFIG(int code)
    {
        if (code < 0 || code > 2)
        {
            return -1;
        }

        // 207 clears bits 4-5, which the code 0..2 fills, so the pattern 3 is never written.
        Reg01Val = Reg01Val & 207u;
        Reg01Val = (uint)(code << 4) | Reg01Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg01Val;
        return WriteReg(107, 1, data);
    }

    internal static int bqSetSYSMIN(int vlimit)
    {
        if (vlimit < 3000 || vlimit > 3700)
        {
            return -1;
        }

        // 3500 gives 5, which is shifted left once to 10. Mask 241 clears bits 1-3 for codes 0..7.
        int code = (vlimit - 3000) / 100;
        Reg01Val = Reg01Val & 241u;
        Reg01Val = (uint)(code << 1) | Reg01Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg01Val;
        return WriteReg(107, 1, data);
    }

    internal static int bqSetOTGILIM(int code)
    {
        if (code != 0 && code != 1)
        {
            return -1;
        }

        // Bit 0 of register 1, with every other cached bit kept.
        Reg01Val = Reg01Val & 254u;
        Reg01Val = (uint)code | Reg01Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg01Val;
        return WriteReg(107, 1, data);
    }

    internal static int bqSetFASTCHRG(int ichg)
    {
        if (ichg < 500 || ichg > 4532)
        {
            return -1;
        }

        // The code spans 0..63 in bits 2-7, and mask 3 keeps bits 0-1. For example, 1000 gives
        // 500/64 = 7, written as 28.
        int code = (ichg - 500) / 64;
        Reg02Val = Reg02Val & 3u;
        Reg02Val = (uint)(code << 2) | Reg02Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg02Val;
        return WriteReg(107, 2, data);
    }

    internal static int bqSetPRECHRG(int iprechg)
    {
        if (iprechg < 128 || iprechg > 2048)
        {
            return -1;
        }

        // PRECHRG and TERMCHRG share register 3. This one takes the upper nibble while mask 15
        // keeps the lower one, and 2048 gives 1920/128 = 15.
        int code = (iprechg - 128) / 128;
        Reg03Val = Reg03Val & 15u;
        Reg03Val = (uint)(code << 4) | Reg03Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg03Val;
        return WriteReg(107, 3, data);
    }

    internal static int bqSetTERMCHRG(int iterm)
    {
        if (iterm < 128 || iterm > 2048)
        {
            return -1;
        }

        // Takes the lower nibble while mask 240 keeps the PRECHRG bits. For example, 384 gives
        // 256/128 = 2.
        int code = (iterm - 128) / 128;
        Reg03Val = Reg03Val & 240u;
        Reg03Val = (uint)code | Reg03Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg03Val;
        return WriteReg(107, 3, data);
    }

    internal static int bqSetChgVoltage(int vreg)
    {
        if (vreg < 3504 || vreg > 4512)
        {
            return -1;
        }

        // 4208 gives 704/16 = 44, shifted to 176 in bits 2-7. The top value 4512 gives 63, the
        // largest that fits.
        int code = (vreg - 3504) / 16;
        Reg04Val = Reg04Val & 3u;
        Reg04Val = (uint)(code << 2) | Reg04Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg04Val;
        return WriteReg(107, 4, data);
    }

    internal static int bqSetBATLOWV(int setting)
    {
        if (setting != 0 && setting != 1)
        {
            return -1;
        }

        // 253 clears only bit 1, leaving the voltage code in bits 2-7 and RECHRG in bit 0.
        Reg04Val = Reg04Val & 253u;
        Reg04Val = (uint)(setting << 1) | Reg04Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg04Val;
        return WriteReg(107, 4, data);
    }

    internal static int bqSetRECHRG(int setting)
    {
        if (setting != 0 && setting != 1)
        {
            return -1;
        }

        // 254 clears bit 0, which setting then fills.
        Reg04Val = Reg04Val & 254u;
        Reg04Val = (uint)setting | Reg04Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg04Val;
        return WriteReg(107, 4, data);
    }

    internal static int bqEnTERM(int enable)
    {
        if (enable != 1 && enable != 0)
        {
            return -1;
        }

        // Register 5 holds five fields: bit 7 here, bit 6 in bqTERMSTAT, bits 4-5 in
        // bqSetWatchDog, bit 3 in bqEnTIMER and bits 1-2 in bqSetFastChgTimer. Bit 0 passes
        // through every one of their masks unchanged.
        Reg05Val = Reg05Val & 127u;
        Reg05Val = (uint)(enable << 7) | Reg05Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg05Val;
        return WriteReg(107, 5, data);
    }

    internal static int bqTERMSTAT(int enable)
    {
        if (enable != 0 && enable != 1)
        {
            return -1;
        }

        Reg05Val = Reg05Val & 191u;
        Reg05Val = (uint)(enable << 6) | Reg05Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg05Val;
        return WriteReg(107, 5, data);
    }

    internal static int bqSetWatchDog(int code)
    {
        if (code < 0 || code > 3)
        {
            return -1;
        }

        // 207 clears bits 4-5 for codes 0..3.
        Reg05Val = Reg05Val & 207u;
        Reg05Val = (uint)(code << 4) | Reg05Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg05Val;
        return WriteReg(107, 5, data);
    }

    internal static int bqEnTIMER(int enable)
    {
        if (enable != 1 && enable != 0)
        {
            return -1;
        }

        Reg05Val = Reg05Val & 247u;
        Reg05Val = (uint)(enable << 3) | Reg05Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg05Val;
        return WriteReg(107, 5, data);
    }

    internal static int bqSetFastChgTimer(int code)
    {
        if (code < 0 || code > 3)
        {
            return -1;
        }

        // 249 is 1111 1001, so it clears bits 1-2 for codes 0..3.
        Reg05Val = Reg05Val & 249u;
        Reg05Val = (uint)(code << 1) | Reg05Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg05Val;
        return WriteReg(107, 5, data);
    }

    internal static int bqSetBATCOMP(int resistor)
    {
        if (resistor < 0 || resistor > 70)
        {
            return -1;
        }

        // For example, 35 gives 3, written as 96 in bits 5-7, while mask 31 keeps bits 0-4.
        int code = resistor / 10;
        Reg06Val = Reg06Val & 31u;
        Reg06Val = (uint)(code << 5) | Reg06Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg06Val;
        return WriteReg(107, 6, data);
    }

    internal static int bqSetVCLAMP(int vclamp)
    {
        if (vclamp < 0 || vclamp > 112)
        {
            return -1;
        }

        // 112 gives 7, written as 28 in bits 2-4. Mask 227 clears those bits and keeps bits 0-1
        // for bqSetTREG and bits 5-7 for bqSetBATCOMP.
        int code = vclamp / 16;
        Reg06Val = Reg06Val & 227u;
        Reg06Val = (uint)(code << 2) | Reg06Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg06Val;
        return WriteReg(107, 6, data);
    }

    internal static int bqSetTREG(int code)
    {
        if (code < 0 || code > 3)
        {
            return -1;
        }

        // 252 clears bits 0-1, which take the code directly.
        Reg06Val = Reg06Val & 252u;
        Reg06Val = (uint)code | Reg06Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg06Val;
        return WriteReg(107, 6, data);
    }

    internal static int bqEnDPDM(int enable)
    {
        if (enable != 1 && enable != 0)
        {
            return -1;
        }

        // Register 7 fields are bit 7 here, bit 6 in bqEnTMR2X and bit 5 in bqOffBATFET. The other
        // cached bits pass through unchanged.
        Reg07Val = Reg07Val & 127u;
        Reg07Val = (uint)(enable << 7) | Reg07Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg07Val;
        return WriteReg(107, 7, data);
    }

    internal static int bqEnTMR2X(int enable)
    {
        if (enable != 1 && enable != 0)
        {
            return -1;
        }

        Reg07Val = Reg07Val & 191u;
        Reg07Val = (uint)(enable << 6) | Reg07Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg07Val;
        return WriteReg(107, 7, data);
    }

    internal static int bqOffBATFET(int enable)
    {
        if (enable != 1 && enable != 0)
        {
            return -1;
        }

        // 223 clears only bit 5, so passing 1 sets it and 0 leaves it cleared.
        Reg07Val = Reg07Val & 223u;
        Reg07Val = (uint)(enable << 5) | Reg07Val;
        byte[] data = new byte[1];
        data[0] = (byte)Reg07Val;
        return WriteReg(107, 7, data);
    }
}
