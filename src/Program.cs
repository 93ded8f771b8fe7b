internal partial class Module1
{
    /// <summary>
    /// Shadow copies of registers 0 to 7 of the device at I2C address 107, filled by Main at
    /// startup; the tests call Main with empty input to refresh them after writing the device
    /// directly.
    /// </summary>
    internal static int AdapterUsed = 0;
    internal static uint Reg00Val;
    internal static uint Reg01Val;
    internal static uint Reg02Val;
    internal static uint Reg03Val;
    internal static uint Reg04Val;
    internal static uint Reg05Val;
    internal static uint Reg06Val;
    internal static uint Reg07Val;

    internal static void Main()
    {
        // This snapshot is taken before the first command line is read, so a value written to the
        // device later reaches these fields only through code that sets them or through another
        // call of Main.
        Reg00Val = (uint)ReadReg(107, 0, 1);
        Reg01Val = (uint)ReadReg(107, 1, 1);
        Reg02Val = (uint)ReadReg(107, 2, 1);
        Reg03Val = (uint)ReadReg(107, 3, 1);
        Reg04Val = (uint)ReadReg(107, 4, 1);
        Reg05Val = (uint)ReadReg(107, 5, 1);
        Reg06Val = (uint)ReadReg(107, 6, 1);
        Reg07Val = (uint)ReadReg(107, 7, 1);
        string line;
        // Runs until standard input ends; each line is one command, a function name followed by
        // whitespace-separated numbers, and the function's int result is printed.
        while ((line = global::System.Console.ReadLine()) != null)
        {
            // A null separator array splits on any whitespace, and dropping empty entries makes
            // blank or space-only lines give no words.
            string[] words = line.Split((char[])null, global::System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }

            // Lookup is by exact, case-sensitive name among the static non-public methods of
            // Module1; requiring an int result rejects Main and Arguments, so typing Main reports
            // an unknown function rather than recursing.
            global::System.Reflection.MethodInfo method = typeof(Module1).GetMethod(words[0], global::System.Reflection.BindingFlags.Static | global::System.Reflection.BindingFlags.NonPublic);
            if (method == null || method.ReturnType != typeof(int))
            {
                global::System.Console.WriteLine("Unknown function: " + words[0]);
                continue;
            }

            global::System.Reflection.ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = Arguments(parameters, words);
            if (arguments == null)
            {
                // The usage line lists the parameter names, e.g. WriteReg with too few words
                // prints Expected: WriteReg addr reg bytes2write.
                string usage = words[0];
                foreach (global::System.Reflection.ParameterInfo parameter in parameters)
                {
                    usage += " " + parameter.Name;
                }

                global::System.Console.WriteLine("Expected: " + usage);
                continue;
            }

            // The static method is invoked with a null target, and its boxed int result is
            // printed.
            global::System.Console.WriteLine(method.Invoke(null, arguments));
        }
    }

    /// <summary>
    /// Maps the words after the command name onto the parameters in order, returning null on any
    /// mismatch so that Main prints usage.
    /// </summary>
    internal static object[] Arguments(global::System.Reflection.ParameterInfo[] parameters, string[] words)
    {
        object[] arguments = new object[parameters.Length];
        int next = 1;
        for (int i = 0; i < parameters.Length; i++)
        {
            // Too few words end here, e.g. WriteReg 107 8 has no word left for its byte parameter.
            if (next >= words.Length)
            {
                return null;
            }

            // A byte[] parameter takes every remaining word, each parsed as 0 to 255; e.g.
            // WriteReg 107 8 5 6 gives addr 107, reg 8 and bytes {5, 6}.
            if (parameters[i].ParameterType == typeof(byte[]))
            {
                byte[] bytes = new byte[words.Length - next];
                for (int j = 0; j < bytes.Length; j++)
                {
                    if (!byte.TryParse(words[next++], out bytes[j]))
                    {
                        return null;
                    }
                }

                arguments[i] = bytes;
            }
            else
            {
                int value;
                if (!int.TryParse(words[next++], out value))
                {
                    return null;
                }

                arguments[i] = value;
            }
        }

        // Leftover words also fail, so bqSetIINDPM 1 2 prints usage instead of ignoring the 2.
        return next == words.Length ? arguments : null;
    }
}
