/*
 * Turns the engine's Command into the setup's settings. Display, restart and relation are copied
 * as given. The rest of the command line is split by Split and read switch by switch, and Value or
 * OptionalValue move the shared index past a switch's value so the loop does not read it again.
 * When no action switch is given, the engine's launch action is used instead. An unknown argument,
 * a second action switch or a missing value is logged and ends in a Win32Exception.
 */
namespace Bootstrapper.Core
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Intel;
    using Intel.Deployment.Package;

    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using Win32Exception = System.ComponentModel.Win32Exception;

    /// <summary>
    ///     Display, restart and relation come from the engine's command; the setup application's own
    ///     switches come from the command line the engine left for it:
    ///     -extract [dir], -extract_inf [dir], -extract_mup [dir], -about, -lcid id, -installfolder dir,
    ///     -forcedowngrade (case-insensitive). Name=Value arguments are the engine's variables and are
    ///     skipped; anything else is an invalid command line (error 1639).
    /// </summary>
    public class CommandSettings : ICommandSettings
    {
        public CommandSettings(Command command)
        {
            this.Display = command.Display;
            this.Restart = command.Restart;
            this.Relation = command.Relation;

            // Command.GetCommandLineArgs() splits through shell32, so the line is split here.
#pragma warning disable 618
            var args = Split(command.CommandLine);
#pragma warning restore 618
            // Null means no action switch has been seen yet, which is how SetAction detects a
            // second one.
            BundleAction? action = null;

            for (var i = 0; i < args.Count; i++)
            {
                var arg = args[i];

                // Switches match ignoring case, but their values keep the case they were given in.
                switch (arg.ToLowerInvariant())
                {
                    case "-extract":
                        SetAction(ref action, BundleAction.Extract);
                        // With "-extract C:\out", ExtractPath is C:\out and i moves past it. With
                        // "-extract -about", ExtractPath stays null and the next pass reads
                        // -about.
                        this.ExtractPath = OptionalValue(args, ref i);
                        break;
                    case "-extract_inf":
                        SetAction(ref action, BundleAction.Extract_Inf);
                        this.ExtractPath = OptionalValue(args, ref i);
                        break;
                    case "-extract_mup":
                        SetAction(ref action, BundleAction.Extract_Mup);
                        this.ExtractPath = OptionalValue(args, ref i);
                        break;
                    case "-about":
                        SetAction(ref action, BundleAction.About);
                        break;
                    case "-lcid":
                        this.LCID = Value(args, ref i);
                        break;
                    case "-installfolder":
                        this.InstallFolder = Value(args, ref i);
                        break;
                    case "-forcedowngrade":
                        this.ForceDowngrade = true;
                        break;
                    default:
                        // An engine variable needs an '=' after its first character and no leading
                        // '-'. For example, "Var=1" is skipped, while "=1" and "-x=1" both fall
                        // through to the error.
                        if (arg.IndexOf('=') > 0 && !arg.StartsWith("-"))
                        {
                            break;
                        }

                        Log.WriteException($"Invalid command-line argument: {arg}");
                        throw new Win32Exception(Win32Error.InvalidCommandLine);
                }
            }

            if (action == null)
            {
                try
                {
                    // The mapping is used only when no action switch was given. A
                    // NotImplementedException from it becomes the invalid command-line error.
                    action = command.Action.ToBundleAction();
                }
                catch (NotImplementedException e)
                {
                    Log.WriteException(e);
                    throw new Win32Exception(Win32Error.InvalidCommandLine);
                }

                // The engine's /layout <dir> is the Extract action into that folder.
                if (command.Action == LaunchAction.Layout)
                {
                    this.ExtractPath = command.LayoutDirectory;
                }
            }

            // Action is never null here, because it was set either by a switch or by the mapping
            // above.
            this.BundleAction = action.Value;
        }

        public Display Display { get; }

        public Restart Restart { get; }

        public string LCID { get; }

        public BundleAction BundleAction { get; }

        public string InstallFolder { get; }

        public string ExtractPath { get; }

        public RelationType Relation { get; }

        public bool ForceDowngrade { get; }

        private static void SetAction(ref BundleAction? action, BundleAction value)
        {
            // Only one action switch may be given.
            if (action != null)
            {
                Log.WriteException($"More than one action on the command line: {action}, {value}");
                throw new Win32Exception(Win32Error.InvalidCommandLine);
            }

            action = value;
        }

        private static string Value(List<string> args, ref int i)
        {
            var value = OptionalValue(args, ref i);

            if (value == null)
            {
                // OptionalValue left i unchanged, so args[i] is still the switch that lacks its
                // value.
                Log.WriteException($"Missing value for: {args[i]}");
                throw new Win32Exception(Win32Error.InvalidCommandLine);
            }

            return value;
        }

        /// <summary>
        ///     The argument after a switch is its value unless it is another switch.
        /// </summary>
        private static string OptionalValue(List<string> args, ref int i)
        {
            // The index advances only when a value is taken. A value that itself starts with '-'
            // can never be passed this way.
            return i + 1 < args.Count && !args[i + 1].StartsWith("-") ? args[++i] : null;
        }

        /// <summary>
        ///     Splits at white space outside double quotes; the quotes are removed.
        /// </summary>
        private static List<string> Split(string commandLine)
        {
            var args = new List<string>();
            var arg = new StringBuilder();
            var quoted = false;
            var started = false;

            // A null command line gives an empty list.
            foreach (var c in commandLine ?? string.Empty)
            {
                if (c == '"')
                {
                    // Quotes toggle grouping and are dropped, but they mark an argument as
                    // started, so "" gives an empty argument. For example, a "b c" d gives [a, b
                    // c, d], and x"y z" gives [xy z].
                    quoted = !quoted;
                    started = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    // Runs of white space between arguments produce no empty entries.
                    if (started)
                    {
                        args.Add(arg.ToString());
                        arg.Clear();
                        started = false;
                    }
                }
                else
                {
                    arg.Append(c);
                    started = true;
                }
            }

            // Adds the last argument, which has no white space after it to end it.
            if (started)
            {
                args.Add(arg.ToString());
            }

            return args;
        }
    }
}
