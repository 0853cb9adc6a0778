// The part of the host program that calls the module's functions: it builds the tree items and the
// application info from the command line, calls a function by class and method name and prints the result.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using IXRIRIO.CoreObjects;
using IXRIRIO.Host;
using IXRIRIO.Trovis3730_TV4;

namespace IXRIRIO.Example
{
    internal static class CProgram
    {
        private const string USAGE = "usage: example [--language L] [--userlevel N] Class.method item...  (item: text[@unit][#default])\n"
            + "       example kv travel type dnUnit dn seatBore kvsUnit kvs discType soundDecrease valveType";

        /// <summary>
        /// Exit codes: 0 when the call or lookup ran (a negative loader code also exits with 0), 1
        /// when the called function threw, 2 for wrong usage.
        /// </summary>
        private static int Main(string[] a_args)
        {
            CApplicationInfo info = new CApplicationInfo { language = "en", applicationTitle = "Example host" };
            COperatingMode operatingMode = new COperatingMode();
            // The operating mode is stored before the options are read, so a later --userlevel
            // changes the same object the function gets through
            // getAdditionalValue("OperatingMode").
            info.setAdditionalValue("OperatingMode", operatingMode);

            int nArg = 0;
            // Options are taken in pairs while the argument starts with "--" and a value follows
            // it; unknown options are skipped with their value. For example, "--userlevel 3 X.y a"
            // stops with nArg at 2.
            for (; nArg + 1 < a_args.Length && a_args[nArg].StartsWith("--"); nArg += 2)
            {
                if (a_args[nArg] == "--language")
                    info.language = a_args[nArg + 1];
                else if (a_args[nArg] == "--userlevel")
                    operatingMode.userLevel = int.Parse(a_args[nArg + 1], CultureInfo.InvariantCulture);
            }
            // "kv" as the first non-option argument switches to the table lookup with the
            // remaining arguments.
            if (nArg < a_args.Length && a_args[nArg] == "kv")
                return lookUpKvCharacteristic(a_args.Skip(nArg + 1).ToArray());

            string[] parts = nArg < a_args.Length ? a_args[nArg].Split('.') : new string[0];
            // Only "Class.method" with exactly one dot is looked up, and only in
            // IXRIRIO.Trovis3730_TV4 of the assembly holding CConvert; any other shape leaves type
            // null.
            Type type = parts.Length == 2 ? typeof(CConvert).Assembly.GetType("IXRIRIO.Trovis3730_TV4." + parts[0]) : null;
            MethodInfo method = type == null ? null : type.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Static);
            if (method == null)
            {
                Console.Error.WriteLine(USAGE);
                return 2;
            }

            List<ITreeItem> items = new List<ITreeItem>();
            // Every argument after the method name becomes one tree item, in order.
            for (nArg++; nArg < a_args.Length; nArg++)
                items.Add(parseItem(a_args[nArg]));

            object result;
            try
            {
                // Functions with three parameters get a new, empty delayed operation list as the
                // third.
                object[] callArgs = method.GetParameters().Length == 3
                    ? new object[] { items, info, new List<IDelayedOperation>() }
                    : new object[] { items, info };
                result = method.Invoke(null, callArgs);
            }
            catch (TargetInvocationException ex)
            {
                // Invoke wraps any exception the function throws, so the inner exception carries
                // the function's own message.
                Console.WriteLine(ex.InnerException.Message);
                return 1;
            }

            // A TConvertInResult shows its text and icon index; any other result is printed with
            // ToString, and null is printed as "null".
            TConvertInResult convertResult = result as TConvertInResult;
            if (convertResult != null)
                Console.WriteLine("result: " + convertResult.text + " (icon " + convertResult.iconIndex + ")");
            else
                Console.WriteLine("result: " + (result ?? "null"));
            // Items are printed after the call because the function may have written values and
            // flags into them; flags are shown only when a bit is set.
            for (int i = 0; i < items.Count; i++)
            {
                TParameterFlags flags = items[i].parameterFlags;
                Console.WriteLine("[" + i + "] " + items[i].Value + (flags != 0 ? " (" + flags + ")" : ""));
            }
            return 0;
        }

        /// <summary>
        /// The Kv characteristic of the module's table that fits the valve: its ID and twelve points, or the
        /// negative code of the loader.
        /// </summary>
        private static int lookUpKvCharacteristic(string[] a_args)
        {
            // Exactly ten numbers are needed, in the order of the second usage line.
            if (a_args.Length != 10)
            {
                Console.Error.WriteLine(USAGE);
                return 2;
            }
            // All ten are parsed as invariant-culture doubles; the unit and type values are then
            // cast to int, dropping any fraction (2.7 becomes 2).
            double[] values = a_args.Select(arg => double.Parse(arg, CultureInfo.InvariantCulture)).ToArray();
            CKvCharacteristicParameter parameter = new CKvCharacteristicParameter
            {
                fTravel = values[0],
                fTypeDesignation = values[1],
                nNominalRangeUnit = (int)values[2],
                fNominalRangeValue = values[3],
                fSeatBore = values[4],
                nKvsUnit = (int)values[5],
                fKvsValue = values[6],
                nDiscType = (int)values[7],
                nSoundDecrease = (int)values[8],
                nValveType = (int)values[9]
            };

            CKvCharacteristicLoader loader = new CKvCharacteristicLoader();
            // The table is loaded from the loader assembly's folder before
            // calculateCharacteristicData fills the parameter's ID and points.
            loader.loadKvCharacteristic(Path.GetDirectoryName(typeof(CKvCharacteristicLoader).Assembly.Location));
            loader.calculateCharacteristicData(parameter);

            // A negative ID is a code from the loader and is printed in place of the points.
            if (parameter.nKvCharacteristicID < 0)
            {
                Console.WriteLine("code: " + parameter.nKvCharacteristicID);
                return 0;
            }
            Console.WriteLine("ID: " + parameter.nKvCharacteristicID);
            Console.WriteLine("points: " + string.Join(" ", parameter.CharacteristicData.Select(point => point.ToString(CultureInfo.InvariantCulture))));
            return 0;
        }

        /// <summary>
        /// "text", with "@unit" for the unit and "#default" for the default value after it.
        /// </summary>
        private static CTreeItem parseItem(string a_strArg)
        {
            // The lookahead split keeps each '@' or '#' at the start of its part, so
            // "flow@m3/h#10" gives "flow", "@m3/h" and "#10".
            string[] parts = Regex.Split(a_strArg, "(?=[@#])");
            CTreeItem item = new CTreeItem { Value = parts[0] };
            for (int i = 1; i < parts.Length; i++)
            {
                // Any part not starting with '@' is a '#' part; a later part of the same kind
                // overwrites an earlier one.
                if (parts[i][0] == '@')
                    item.unit = parts[i].Substring(1);
                else
                    item.defaultValue = parts[i].Substring(1);
            }
            return item;
        }
    }
}
