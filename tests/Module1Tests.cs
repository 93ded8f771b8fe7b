/// <summary>
/// Drives Module1 through the in-memory stub adapter, both by calling its methods directly and by
/// feeding command lines to Main through redirected console streams. Device registers persist
/// across tests, so most tests first call Reset, which fills registers 0 to 7 and runs Main on
/// empty input to reload Module1's shadow fields. Each register test then applies several settings
/// and checks the byte read back over the bus, and the last test checks the range limits of the
/// listed setters.
/// </summary>
public class Module1Tests
{
    private static string Run(string input)
    {
        // SetIn and SetOut replace process-wide streams and are not restored, so later console use
        // keeps these.
        global::System.IO.StringWriter output = new global::System.IO.StringWriter();
        global::System.Console.SetIn(new global::System.IO.StringReader(input));
        global::System.Console.SetOut(output);
        Module1.Main();
        return output.ToString();
    }

    private static void Reset(byte value)
    {
        // One WriteReg call starting at register 0 fills registers 0 to 7 with the same value; the
        // empty Run then makes Main reload the shadows.
        byte[] bytes = new byte[8];
        global::System.Array.Fill(bytes, value);
        Module1.WriteReg(107, 0, bytes);
        Run(string.Empty);
    }

    [global::Xunit.Fact]
    public void StartLoadsShadowsAndRunsTypedCommands()
    {
        Reset(0);
        // 135 is written straight to the device; the Run below picks it up in the shadow because
        // Main reads the registers before any command.
        Module1.WriteReg(107, 0, new byte[] { 135 });
        // Output pairs with input: 4360 gives 1, 9999 gives -1, and register 0 then reads 183,
        // which is 135 plus 48 with every bit of 135 still set; the blank line prints nothing;
        // NoSuch and Main are unknown, Main because it returns void; the four lines between fail
        // argument parsing: no word, x, a surplus 2, and no bytes for WriteReg.
        string output = Run("bqSetVINDPM 4360\nbqSetVINDPM 9999\nReadReg 107 0 1\nWriteReg 107 8 5\nReadReg 107 8 1\n\nNoSuch 1\nbqSetIINDPM\nbqSetIINDPM x\nbqSetIINDPM 1 2\nWriteReg 107 8\nMain\n");
        global::Xunit.Assert.Equal("1\n-1\n183\n1\n5\nUnknown function: NoSuch\nExpected: bqSetIINDPM code\nExpected: bqSetIINDPM code\nExpected: bqSetIINDPM code\nExpected: WriteReg addr reg bytes2write\nUnknown function: Main\n", output.Replace("\r\n", "\n"));
    }

    [global::Xunit.Fact]
    public void ReadRegReturnsFirstByteRead()
    {
        // Register 9 lies outside the shadowed range, so no Reset is needed.
        Module1.WriteReg(107, 9, new byte[] { 12, 34 });
        // Reading two bytes still returns only the first, 12.
        global::Xunit.Assert.Equal(12, Module1.ReadReg(107, 9, 2));
    }

    [global::Xunit.Fact]
    public void WriteRegReportsSuccess()
    {
        // A successful write returns 1, as the WriteReg line in the first test's output also
        // shows.
        global::Xunit.Assert.Equal(1, Module1.WriteReg(107, 8, new byte[] { 77 }));
        global::Xunit.Assert.Equal(77, Module1.ReadReg(107, 8, 1));
    }

    [global::Xunit.Fact]
    public void InputSourceControlSetsReg00()
    {
        Reset(0);
        global::Xunit.Assert.Equal(1, Module1.bqEnHIZ(1));
        Module1.bqSetVINDPM(4360);
        Module1.bqSetIINDPM(5);
        // 181 with the HIZ call on; clearing it below leaves 53, exactly 128 less, so the other
        // two settings are kept.
        global::Xunit.Assert.Equal(181, Module1.ReadReg(107, 0, 1));
        Module1.bqEnHIZ(0);
        global::Xunit.Assert.Equal(53, Module1.ReadReg(107, 0, 1));
    }

    [global::Xunit.Fact]
    public void PowerOnConfigurationSetsReg01()
    {
        Reset(0);
        Module1.bqSetCHGCONFIG(1);
        Module1.bqSetSYSMIN(3500);
        Module1.bqSetOTGILIM(1);
        global::Xunit.Assert.Equal(27, Module1.ReadReg(107, 1, 1));
        Module1.bqRstWatchDog();
        global::Xunit.Assert.Equal(1, Module1.bqRstREG());
        // 219 is 27 plus 64 and 128: the two reset calls add bits while the three earlier settings
        // remain.
        global::Xunit.Assert.Equal(219, Module1.ReadReg(107, 1, 1));
    }

    [global::Xunit.Fact]
    public void ChargeCurrentsSetReg02AndReg03()
    {
        Reset(0);
        Module1.bqSetFASTCHRG(2036);
        Module1.bqSetPRECHRG(256);
        Module1.bqSetTERMCHRG(256);
        // Register 2 reads 96 and register 3 reads 17; the next test repeats this without
        // bqSetTERMCHRG and gets 16 for register 3.
        global::Xunit.Assert.Equal(96, Module1.ReadReg(107, 2, 1));
        global::Xunit.Assert.Equal(17, Module1.ReadReg(107, 3, 1));
    }

    [global::Xunit.Fact]
    public void ChargeVoltageSetsReg04Only()
    {
        Reset(0);
        Module1.bqSetFASTCHRG(2036);
        Module1.bqSetPRECHRG(256);
        Module1.bqSetChgVoltage(4208);
        Module1.bqSetBATLOWV(1);
        Module1.bqSetRECHRG(1);
        // Registers 2 and 3 keep what the current setters wrote, so the three voltage-related
        // setters change only register 4.
        global::Xunit.Assert.Equal(96, Module1.ReadReg(107, 2, 1));
        global::Xunit.Assert.Equal(16, Module1.ReadReg(107, 3, 1));
        global::Xunit.Assert.Equal(179, Module1.ReadReg(107, 4, 1));
    }

    [global::Xunit.Fact]
    public void TerminationAndTimersSetReg05()
    {
        Reset(0);
        Module1.bqEnTERM(1);
        Module1.bqTERMSTAT(1);
        Module1.bqSetWatchDog(2);
        Module1.bqEnTIMER(1);
        Module1.bqSetFastChgTimer(3);
        // 238 combines all five settings, starting from zero after Reset.
        global::Xunit.Assert.Equal(238, Module1.ReadReg(107, 5, 1));
    }

    [global::Xunit.Fact]
    public void IrCompensationAndThermalRegulationSetReg06()
    {
        Reset(0);
        Module1.bqSetBATCOMP(30);
        Module1.bqSetVCLAMP(48);
        Module1.bqSetTREG(2);
        global::Xunit.Assert.Equal(110, Module1.ReadReg(107, 6, 1));
    }

    [global::Xunit.Fact]
    public void MiscOperationSetsReg07()
    {
        Reset(0);
        Module1.bqEnDPDM(1);
        Module1.bqEnTMR2X(1);
        Module1.bqOffBATFET(1);
        global::Xunit.Assert.Equal(224, Module1.ReadReg(107, 7, 1));
    }

    [global::Xunit.Fact]
    public void OutOfRangeReturnsMinusOneAndWritesNothing()
    {
        // Every register starts at 90, so any write made for a rejected value would show as a
        // changed byte.
        Reset(90);
        (global::System.Func<int, int> function, int low, int high, int register)[] cases =
        {
            (Module1.bqEnHIZ, 0, 1, 0), (Module1.bqSetVINDPM, 3880, 5080, 0), (Module1.bqSetIINDPM, 0, 7, 0),
            (Module1.bqSetCHGCONFIG, 0, 2, 1), (Module1.bqSetSYSMIN, 3000, 3700, 1), (Module1.bqSetOTGILIM, 0, 1, 1),
            (Module1.bqSetFASTCHRG, 500, 4532, 2), (Module1.bqSetPRECHRG, 128, 2048, 3), (Module1.bqSetTERMCHRG, 128, 2048, 3),
            (Module1.bqSetChgVoltage, 3504, 4512, 4), (Module1.bqSetBATLOWV, 0, 1, 4), (Module1.bqSetRECHRG, 0, 1, 4),
            (Module1.bqEnTERM, 0, 1, 5), (Module1.bqTERMSTAT, 0, 1, 5), (Module1.bqSetWatchDog, 0, 3, 5),
            (Module1.bqEnTIMER, 0, 1, 5), (Module1.bqSetFastChgTimer, 0, 3, 5),
            (Module1.bqSetBATCOMP, 0, 70, 6), (Module1.bqSetVCLAMP, 0, 112, 6), (Module1.bqSetTREG, 0, 3, 6),
            (Module1.bqEnDPDM, 0, 1, 7), (Module1.bqEnTMR2X, 0, 1, 7), (Module1.bqOffBATFET, 0, 1, 7),
        };
        foreach ((global::System.Func<int, int> function, int low, int high, int register) in cases)
        {
            // One below the low limit and one above the high limit must both return -1.
            global::Xunit.Assert.Equal(-1, function(low - 1));
            global::Xunit.Assert.Equal(-1, function(high + 1));
            // A register still at 90 shows the rejected calls wrote nothing.
            global::Xunit.Assert.Equal(90, Module1.ReadReg(107, register, 1));
        }

        // Accepting the limits runs in a separate pass because these calls do change registers,
        // which would spoil the 90 check for setters sharing a register.
        foreach ((global::System.Func<int, int> function, int low, int high, int register) in cases)
        {
            global::Xunit.Assert.Equal(1, function(low));
            global::Xunit.Assert.Equal(1, function(high));
        }
    }
}
