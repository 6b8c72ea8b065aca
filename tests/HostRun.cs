// Test helper: runs the example host in-process, as the program joins itself, on a fresh data
// folder, with its console output captured; an exception the engine caught fails the test.
using System;
using System.IO;
using OpenCoop.Example;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OpenCoop.Tests
{
    public sealed class HostRun : IDisposable
    {
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter previousOut;
        private int mark;

        public Host Host { get; }
        public string DataFolder { get; }

        private HostRun(string dataFolder, string[] options)
        {
            DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("opencoop-").FullName;
            previousOut = Console.Out;
            Console.SetOut(output);
            string[] args = new string[options.Length + 2];
            options.CopyTo(args, 0);
            args[options.Length] = "--data";
            args[options.Length + 1] = DataFolder;
            Host = Host.Start(args);
        }

        /// <summary>Starts the host with these options on a new data folder.</summary>
        public static HostRun Start(params string[] options) => new HostRun(null, options);

        /// <summary>Starts the host again on a data folder an earlier run used.</summary>
        public static HostRun StartIn(string dataFolder, params string[] options) => new HostRun(dataFolder, options);

        /// <summary>Everything printed since the run started.</summary>
        public string Output => output.ToString();

        /// <summary>Runs the commands as typed into the host and returns what they printed.</summary>
        public string Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Host.Run(command);
            }
            string all = output.ToString();
            string printed = all.Substring(mark);
            mark = all.Length;
            return printed;
        }

        public string Screen() => Run("screen");

        /// <summary>Calls the PlayFab service as another client would, lets it answer, and fails on an error.</summary>
        public T Ask<T>(Action<Action<T>, Action<PlayFabError>> call)
        {
            T result = default;
            PlayFabError error = null;
            call(r => result = r, e => error = e);
            Run("wait 0.1");
            Assert.True(error == null, error?.GenerateErrorReport());
            return result;
        }

        /// <summary>Another player: the account with this custom ID (made if new), logged in with its own context.</summary>
        public PlayFabAuthenticationContext Login(string customId) =>
            Ask<LoginResult>((ok, fail) => PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
                {
                    CustomId = customId, CreateAccount = true, AuthenticationContext = new PlayFabAuthenticationContext()
                }, ok, fail)).AuthenticationContext;

        public void Dispose()
        {
            Host.Stop();
            Console.SetOut(previousOut);
            Assert.True(EngineLoop.Exceptions.Count == 0, "the engine caught: " + string.Join("\n", EngineLoop.Exceptions));
        }
    }
}
