/*
 * Starts each sample program through the repository's bash scripts and collects what it prints.
 * Harness finds the repository root and launches the scripts with DISPLAY set. Host wraps a
 * started process and gathers its stdout and stderr lines into one shared buffer as they arrive.
 * SqlStandIn runs the sqlserver script on a temporary SQLite file and also queries that file
 * directly. Display supplies an X display and closes message boxes with xdotool. Tests run one at
 * a time because several of them rewrite the same files and share the display.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Backend.Tests
{
    /// <summary>Starts the programs with the README's commands: ./run PART and ./sqlserver.</summary>
    static class Harness
    {
        public static readonly string Root = FindRoot();

        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test binary's folder until it finds Backend.slnx; at the
            // file-system root GetDirectoryName returns null, so Path.Combine then throws instead
            // of looping forever.
            while (!File.Exists(Path.Combine(dir, "Backend.slnx")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        public static string Output(string part, string file)
        {
            // Assumes the bin/Debug/net48 layout; for example ("060_TableXml", "Customers.xml")
            // gives Root/060_TableXml/bin/Debug/net48/Customers.xml.
            return Path.Combine(Root, part, "bin", "Debug", "net48", file);
        }

        public static Process Start(string script, params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("bash")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Root,
            };
            // ArgumentList passes each argument separately, so spaces in a path need no quoting.
            info.ArgumentList.Add(Path.Combine(Root, script));
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            info.Environment["DISPLAY"] = Display.Name;
            return Process.Start(info);
        }

        /// <summary>Runs a program to its end with the given input; returns stdout and stderr.</summary>
        public static string Run(string part, string input = "\n\n", params string[] args)
        {
            using (Host host = new Host(part, args))
                return host.Stop(input);
        }
    }

    /// <summary>A running program whose output is collected while it runs.</summary>
    sealed class Host : IDisposable
    {
        readonly Process process;
        readonly StringBuilder output = new StringBuilder();

        public Host(string part, params string[] args) : this(Harness.Start("run", Prepend(part, args)))
        {
        }

        public static Host Script(string script, params string[] args)
        {
            return new Host(Harness.Start(script, args));
        }

        Host(Process started)
        {
            process = started;
            // e.Data is null when a stream closes, and Append skips that case. Both handlers write
            // to one builder from reader threads, which is why Append takes a lock.
            process.OutputDataReceived += (s, e) => Append(e.Data);
            process.ErrorDataReceived += (s, e) => Append(e.Data);
            // The asynchronous reads drain both pipes while the program runs, so it never blocks
            // on a full stdout or stderr.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        void Append(string line)
        {
            if (line != null)
                lock (output)
                    output.AppendLine(line);
        }

        static string[] Prepend(string first, string[] rest)
        {
            string[] all = new string[rest.Length + 1];
            all[0] = first;
            rest.CopyTo(all, 1);
            return all;
        }

        public string Text
        {
            get { lock (output) return output.ToString(); }
        }

        public void WaitFor(string text, int seconds = 60)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // Polls the whole collected text every 100 ms, so the searched text may appear
            // anywhere, even inside a longer line. On timeout, the assertion fails and shows
            // everything printed so far.
            while (!Text.Contains(text))
            {
                Assert.True(DateTime.Now < end, "Timed out waiting for \"" + text + "\" in:\n" + Text);
                Thread.Sleep(100);
            }
        }

        public void Send(string input)
        {
            process.StandardInput.Write(input);
            process.StandardInput.Flush();
        }

        /// <summary>Sends the input, closes standard input and waits for the end.</summary>
        public string Stop(string input = "\n\n")
        {
            try
            {
                Send(input);
                // Closing stdin gives the program end-of-file on later reads. If the pipe is
                // already gone, the IOException is ignored so that the exit is still awaited.
                process.StandardInput.Close();
            }
            catch (IOException)
            {
            }
            // Allows two minutes before failing with the output so far. The second WaitForExit,
            // with no timeout, also waits for the asynchronous readers to reach end of stream, so
            // Text is complete.
            Assert.True(process.WaitForExit(120000), "Did not end:\n" + Text);
            process.WaitForExit();
            ExitCode = process.ExitCode;
            return Text;
        }

        public int ExitCode { get; private set; }

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, so the program started by bash also stops
            // when a test fails before Stop.
            if (!process.HasExited)
                process.Kill(true);
            process.Dispose();
        }
    }

    /// <summary>The SQL Server stand-in on a fresh database file, started with ./sqlserver.</summary>
    sealed class SqlStandIn : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives each test its own database file.
        /// </summary>
        public readonly string Database = Path.Combine(Path.GetTempPath(), "SampleDB-" + Guid.NewGuid().ToString("N") + ".db");
        readonly Host server;

        public SqlStandIn()
        {
            server = Host.Script("sqlserver", Database);
            server.WaitFor("listening");
        }

        public string Log
        {
            get { return server.Text; }
        }

        public object Scalar(string sql)
        {
            // With pooling off, disposing the connection closes the file, which lets Dispose
            // delete it later.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }

        public void Dispose()
        {
            // The server is stopped first so that it no longer holds the file when the file is
            // deleted.
            server.Dispose();
            File.Delete(Database);
        }
    }

    /// <summary>An X display for message boxes: DISPLAY if set, else an Xvfb started here.</summary>
    static class Display
    {
        public static readonly string Name = Start();

        static string Start()
        {
            string existing = Environment.GetEnvironmentVariable("DISPLAY");
            if (!string.IsNullOrEmpty(existing))
                return existing;
            Process.Start(new ProcessStartInfo("Xvfb", ":97 -screen 0 1024x768x24") { RedirectStandardError = true });
            Thread.Sleep(1000);
            return ":97";
        }

        /// <summary>Finds the window with this title and presses Enter on it.</summary>
        public static void Dismiss(string title)
        {
            // search --sync waits until a matching window exists, and the first output line is the
            // first match. The 30-second timeout in Xdotool bounds that wait; if it expires, the
            // empty result fails the next assertion.
            string window = Xdotool("search", "--sync", "--name", title).Trim().Split('\n')[0];
            Assert.NotEqual("", window);
            Thread.Sleep(500);
            Xdotool("windowfocus", window);
            Xdotool("key", "Return");
        }

        static string Xdotool(params string[] args)
        {
            // Standard output is read to its end before WaitForExit, so a full pipe cannot stall
            // xdotool.
            ProcessStartInfo info = new ProcessStartInfo("timeout") { RedirectStandardOutput = true };
            info.ArgumentList.Add("30");
            info.ArgumentList.Add("xdotool");
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            info.Environment["DISPLAY"] = Name;
            using (Process process = Process.Start(info))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }
    }
}
