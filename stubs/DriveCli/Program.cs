// Stands in for the drive vendor's command-line tool that the program runs to export SMART data
// (QuaveLin.UI's CLIExportService): "DriveCli.exe -SMART [-intelssd SERIAL] -output json|csv|txt".
// It reads the drives through ManagedTDK and writes the SMART attributes of the drive with that
// serial number (of every drive with SMART when none is given) to standard output.
// Exit codes: 0 done, 1 bad command, 2 no drive with that serial, 3 SMART not supported or failed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Interfaces;

namespace DriveCli
{
    internal static class Program
    {
        static readonly string[] Columns = { "Attribute", "Description", "Raw", "Normalized", "Threshold", "Clean" };

        static int Main(string[] args)
        {
            bool smartCommand = false;
            string serial = null, output = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].Equals("-SMART", StringComparison.OrdinalIgnoreCase))
                    smartCommand = true;
                else if (args[i].Equals("-intelssd", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                    serial = args[++i];
                else if (args[i].Equals("-output", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                    output = args[++i].ToLowerInvariant();
                else
                    return Fail(1, $"Unknown argument '{args[i]}'.");
            }
            if (!smartCommand || !new[] { "json", "csv", "txt" }.Contains(output))
                return Fail(1, "Usage: DriveCli -SMART [-intelssd SERIAL] -output json|csv|txt");

            var manager = new ManagedTDK.DeviceManager();
            manager.Scan();
            // Disks and RAID volumes, each followed by its RAID members (partitions are left out).
            var drives = manager.GetDevices().SelectMany(d => new[] { d }.Concat(d.Members.Where(m => m.RAIDMember))).ToList();
            if (serial != null)
            {
                drives = drives.Where(d => d.SerialNumber == serial).Take(1).ToList();
                if (drives.Count == 0)
                    return Fail(2, $"No drive has the serial number '{serial}'.");
            }

            var read = new List<(IDevice drive, List<SmartInformationItem> items)>();
            foreach (var drive in drives)
            {
                var smart = new ManagedTDK.Smart((ManagedTDK.Device)drive, false);
                if (!smart.CanEnable)
                {
                    if (serial != null)
                        return Fail(3, $"SMART is not supported by drive '{drive.SerialNumber}'.");
                    continue;
                }
                smart.execute();
                if (smart.Status.Category != ManagedTDK.TDKStatusCodes.NoErrors.Category || smart.Status.Code != ManagedTDK.TDKStatusCodes.NoErrors.Code)
                    return Fail(3, $"Reading SMART of drive '{drive.SerialNumber}' failed: {smart.Status.Message}");
                read.Add((drive, smart.SmartInformationItems));
            }
            if (read.Count == 0)
                return Fail(3, "No drive supports SMART.");

            Console.Write(output == "json" ? Json(read) : output == "csv" ? Csv(read) : Text(read));
            return 0;
        }

        static int Fail(int code, string message)
        {
            Console.Error.WriteLine(message);
            return code;
        }

        static string[] Row(SmartInformationItem item)
        {
            return new[] { item.Attribute, item.Description, item.Raw, item.Normalized, (item as ATASmartInformationItem)?.Threshold, item.Clean };
        }

        /// <summary>
        /// An array of drives, each with its model, serial number and attributes; Threshold only for ATA attributes.
        /// </summary>
        static string Json(List<(IDevice drive, List<SmartInformationItem> items)> read)
        {
            var sb = new StringBuilder("[");
            foreach (var (drive, items) in read)
            {
                sb.Append(sb.Length > 1 ? "," : "").Append($"\n  {{\n    \"ModelNumber\": {Quote(drive.ModelNumber)},\n    \"SerialNumber\": {Quote(drive.SerialNumber)},\n    \"SMART\": [");
                sb.Append(string.Join(",", items.Select(item =>
                {
                    var row = Row(item);
                    return "\n      { " + string.Join(", ", Columns.Select((c, i) => (c, v: row[i])).Where(f => f.v != null).Select(f => $"{Quote(f.c)}: {Quote(f.v)}")) + " }";
                })));
                sb.Append("\n    ]\n  }");
            }
            return sb.Append("\n]\n").ToString();
        }

        static string Quote(string value)
        {
            if (value == null)
                return "null";
            var sb = new StringBuilder("\"");
            foreach (var c in value)
                sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? "\\u" + ((int)c).ToString("x4", CultureInfo.InvariantCulture) : c.ToString());
            return sb.Append('"').ToString();
        }

        /// <summary>
        /// One line per attribute, led by the drive's serial number.
        /// </summary>
        static string Csv(List<(IDevice drive, List<SmartInformationItem> items)> read)
        {
            var lines = new List<string> { "SerialNumber," + string.Join(",", Columns) };
            foreach (var (drive, items) in read)
                lines.AddRange(items.Select(item => string.Join(",", new[] { drive.SerialNumber }.Concat(Row(item)).Select(CsvField))));
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        static string CsvField(string value)
        {
            value = value ?? "";
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Per drive a heading and a table of its attributes in aligned columns.
        /// </summary>
        static string Text(List<(IDevice drive, List<SmartInformationItem> items)> read)
        {
            var sb = new StringBuilder();
            foreach (var (drive, items) in read)
            {
                var rows = new[] { Columns }.Concat(items.Select(Row)).ToList();
                var widths = Columns.Select((c, i) => rows.Max(r => (r[i] ?? "").Length)).ToArray();
                sb.AppendLine($"Drive: {drive.ModelNumber} (serial number {drive.SerialNumber})");
                foreach (var row in rows)
                    sb.AppendLine(string.Join("  ", row.Select((v, i) => (v ?? "").PadRight(widths[i]))).TrimEnd());
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
