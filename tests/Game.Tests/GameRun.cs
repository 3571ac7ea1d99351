using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Game.Tests
{
    /// <summary>
    /// Runs the built game as a player would: a fresh folder, the host's commands on standard input,
    /// and what it printed and saved back.
    /// </summary>
    public sealed class GameRun
    {
        /// <summary>
        /// Each run gets its own new folder, and the game runs there, so its PlayerPrefs.json is
        /// never shared with another test.
        /// </summary>
        public string Dir { get; } = Directory.CreateTempSubdirectory("idlecar").FullName;
        public string Lang = "en_US.UTF-8";
        public string Output { get; private set; } = "";

        /// <summary>Plays the commands (one per line) and returns what the game printed.</summary>
        public string Play(string commands)
        {
            // The assembly path is quoted so a folder with spaces still reaches dotnet as one
            // argument.
            var psi = new ProcessStartInfo("dotnet", "\"" + typeof(GameController).Assembly.Location + "\"")
            {
                WorkingDirectory = Dir,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // Lang is a public field, so a test can start the game under another locale.
            psi.Environment["LANG"] = Lang;
            using var p = Process.Start(psi);
            // Both streams are drained before anything is written, so a full output pipe cannot
            // stall the game while this waits for it to exit.
            var err = p.StandardError.ReadToEndAsync();
            var outp = p.StandardOutput.ReadToEndAsync();
            // The appended quit ends the session. Closing input next means the game never waits
            // for more.
            p.StandardInput.Write(commands.Replace("; ", "\n") + "\nquit\n");
            p.StandardInput.Close();
            // After 240 s the whole process tree is killed, and the commands become the exception
            // message.
            if (!p.WaitForExit(240000)) { p.Kill(true); throw new TimeoutException(commands); }
            // Error text goes after standard output, so Shown and Position search it too.
            Output = outp.Result + err.Result;
            return Output;
        }

        /// <summary>The save the game left: PlayerPrefs.json's key, or "" when it is absent.</summary>
        public string Pref(string key)
        {
            string path = Path.Combine(Dir, "PlayerPrefs.json");
            if (!File.Exists(path)) return "";
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            return doc.RootElement.TryGetProperty(key, out var v) ? v.ToString() : "";
        }

        /// <summary>The save's UserData.</summary>
        public JsonNode User() => JsonNode.Parse(Pref("UserData"));

        /// <summary>The saved money, in thousandths.</summary>
        public long Money() => long.Parse((string)User()["_currentMoney"]);

        /// <summary>Changes the save's UserData.</summary>
        public void EditUser(Action<JsonNode> edit)
        {
            var user = User();
            edit(user);
            SetPref("UserData", user.ToJsonString());
        }

        /// <summary>Changes one key of the save (as the device clock or an older save would).</summary>
        public void SetPref(string key, string value)
        {
            string path = Path.Combine(Dir, "PlayerPrefs.json");
            var prefs = JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(File.ReadAllText(path));
            prefs[key] = value;
            File.WriteAllText(path, JsonSerializer.Serialize(prefs));
        }

        /// <summary>A shown amount ("$1.94K") in thousandths.</summary>
        public static long Dollars(string shown) => (long)(double.Parse(shown.TrimStart('$').TrimEnd('K'), System.Globalization.CultureInfo.InvariantCulture)
            * (shown.EndsWith("K") ? 1_000_000 : 1000));

        /// <summary>The position `find` printed last for PATH ("" when not found).</summary>
        public string Position(string path) =>
            Output.Split('\n').Where(l => l.StartsWith(path + " (")).Select(l => l.Substring(path.Length).Trim()).LastOrDefault() ?? "";

        /// <summary>The text shown at PATH by the last `show` lines of the output ("" when absent).</summary>
        public string Shown(string path)
        {
            string found = "";
            // Only the last match is kept, so a later `show` of the same path wins. A trailing \r
            // is trimmed.
            foreach (var line in Output.Split('\n'))
                if (line.StartsWith(path + " = ")) found = line.Substring(path.Length + 3).TrimEnd('\r');
            return found;
        }
    }
}
