/*
 * Drives the SqlLocalDB command-line tool to list, inspect, create and start LocalDB instances.
 * The static constructor first probes for the tool's path, and every public method then shells out
 * through RunApp and parses the returned text. Instance state is read back from the "State:" line
 * of the info command's output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PrineVo.Classes;
using static PrineVo.Views;
using PrineVo.Views.MessageBox;

namespace TalriRo { 

	public static class SqlLocalFactory {
		private static string V110 => "110";
		private static string V120 => "120";
		private static string V130 => "130";
		
		/// <summary>
		/// Set once by the static constructor. After probing 120, 110 and 130 in that order, it
		/// holds the last candidate even when no file exists there.
		/// </summary>
		private static string ExeLocalDBPath;

		public static Action<string> Logger;

		static SqlLocalFactory() {
			TryLookupLocalDb();
			if (!File.Exists(ExeLocalDBPath))
				TryInstall();
		}

		private static void TryLookupLocalDb() {
			var programFiles = @"C:\Program Files";
			var sqlServerPath = Path.Combine(programFiles, "Microsoft SQL Server");

			var exeLocalDBFile = Path.Combine("Tools", "Binn", "SqlLocalDB.exe");
			ExeLocalDBPath = Path.Combine(sqlServerPath, V120, exeLocalDBFile);
			if (!File.Exists(ExeLocalDBPath)) {
				Logger?.Invoke("LocalDB does not exists "+ExeLocalDBPath);
				ExeLocalDBPath = Path.Combine(sqlServerPath, V110, exeLocalDBFile);
			}

			if (!File.Exists(ExeLocalDBPath)) {
				Logger?.Invoke("LocalDB does not exists "+ExeLocalDBPath);
				ExeLocalDBPath = Path.Combine(sqlServerPath, V130, exeLocalDBFile);
			}

			Logger?.Invoke("LocalDB is "+ExeLocalDBPath);
		}

		private static void TryInstall() {
			
		}

		/// <summary>
		/// Strips embedded double quotes and wraps the rest in quotes, so a"b becomes "ab" and null
		/// becomes "".
		/// </summary>
		private static string QuoteArg(string value) {
			return "\"" + (value ?? string.Empty).Replace("\"", string.Empty) + "\"";
		}
		
		/// <summary>
		/// Reads all of standard output, then all of standard error, before waiting, and returns
		/// both joined as one string.
		/// </summary>
		private static string RunApp(string app, string args) {
			Msg.LogInfo("Run app "+app + " "+args);
			var psInfo = new ProcessStartInfo(Path.GetFileName(app), args) {
				WorkingDirectory = Path.GetDirectoryName(app),
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WindowStyle = ProcessWindowStyle.Hidden
			};

			var sqlLocalProc = Process.Start(psInfo);
			string output = sqlLocalProc.StandardOutput.ReadToEnd();
			string error = sqlLocalProc.StandardError.ReadToEnd();
			sqlLocalProc.WaitForExit();
			return output + error;
		}

		public static void LoadLocalDbInstances(Action<string> action) {
			string output = RunApp(ExeLocalDBPath, "i");

			action("Instances:\r\n");
			action(output+"\r\n");
			action("===============================================================");
			// Splitting on both CR and LF with empty entries removed yields one entry per listed
			// instance name.
			var instances = output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			var count = 0;

			foreach (var instance in instances) {
				var log = LoadInstance(instance);
				action($"{++count}.{instance}:\r\n");
				action(log);
				action("---------------------------------------------------------------");
			}
		}

		/// <summary>
		/// Each non-blank line of the "i" listing becomes a connection-style name, so MSSQLLocalDB
		/// turns into (localdb)\MSSQLLocalDB.
		/// </summary>
		public static List<string> LoadInstances() {
			string output = RunApp(ExeLocalDBPath, "i");
			var instances = new List<string>();
			var array = output.Split('\n');
			foreach (var instance in array) {
				var name = instance.Trim();
				if (name.Length == 0)
					continue;
				instances.Add(@"(localdb)\" + name);
			}
			return instances;
		}

		public static string LoadInstance(string instanceName) {
			string output = RunApp(ExeLocalDBPath, "i "+QuoteArg(instanceName));
			return output;
		}

		/// <summary>
		/// Returns true once the instance reports Running. A missing instance is created with -s,
		/// any other stopped one is started, and info is then queried up to three times before
		/// giving up.
		/// </summary>
		public static bool StartInstance(string instanceName) {
			Msg.LogInfo("Start instance "+instanceName);
			string output = RunApp(ExeLocalDBPath, "i "+QuoteArg(instanceName));
			string[] lines = output.Split('\n');
			if (!IsRunning(lines)) {
				if (output.Contains("doesn't exist")) {
					RunApp(ExeLocalDBPath, " c "+QuoteArg(instanceName)+" -s");
				} else {
					RunApp(ExeLocalDBPath, "start " + QuoteArg(instanceName));
				}
				output = RunApp(ExeLocalDBPath, "i "+QuoteArg(instanceName));
				lines = output.Split('\n');
				var count = 1;
				while (!IsRunning(lines) && count < 3) {
					output = RunApp(ExeLocalDBPath, "i "+QuoteArg(instanceName));
					lines = output.Split('\n');
					count++;
				}
			}
			Msg.LogInfo("Instance "+instanceName+". "+output);
			return IsRunning(lines);
		}

		/// <summary>
		/// Only the first "State:" line counts, and output without one reads as not running.
		/// </summary>
		private static bool IsRunning(string[] lines) {
			foreach (var line in lines) {
				if (line.StartsWith("State:")) {
					return line.Contains("Running");
				}
			}

			return false;
		}


	}

}
